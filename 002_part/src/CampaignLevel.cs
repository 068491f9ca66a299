/*
 * Unity component that only holds a bonusPrefab reference; Main is empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CampaignLevel : MonoBehaviour
{
	public GameObject bonusPrefab;
	
	public virtual void Main() {
	}
}
