/*
 * Only holds inspector-assigned object references for sound events such as shots, pickups,
 * power-up expiry, teleport entry and exit, explosions, respawn, death and mission completion,
 * with no logic of its own.
 */
using UnityEngine;
using System;
[System.Serializable]
public class SoundManager : MonoBehaviour 
{
	public GameObject[] shotsSounds;
	public GameObject healthTaking;
	public GameObject armorTaking;
	public GameObject ammoTaking;
	public GameObject weaponTaking;
	public GameObject invulTaking;
	public GameObject quadTaking;
	public GameObject taranTaking;
	public GameObject invulDisappearing;
	public GameObject quadDisappearing;
	public GameObject taranDisappearing;
	public GameObject inTeleport;
	public GameObject outTeleport;
	public GameObject plasmaExplosion;
	public GameObject netPlayerConnect;
	public GameObject itemRespawn;
	public GameObject dieSound;
	public GameObject missionFinishSound;
	public GameObject dominationTakingComplete;
}
