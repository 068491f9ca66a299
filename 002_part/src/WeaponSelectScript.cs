/*
 * Switches the player's weapon to weaponType when a touch is released over this object's GUI
 * texture.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class WeaponSelectScript : MonoBehaviour 
{
	private WeaponScript playerWeapon;
	public int weaponType;
	private GUITexture gui;
	
	public virtual void Start()
	{
		gui = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		playerWeapon = (WeaponScript)GameObject.FindWithTag("PlayerWeapon").GetComponent(typeof(WeaponScript));
	
	}
	
	public virtual void Update()
	{		
		for(var i = 0; i < Input.touchCount; i++)
		{
			var touch = Input.GetTouch(i);
			// Only Ended touches count, so each tap switches once on release; the break stops a
			// second touch from repeating it that frame.
			if(gui.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
			{
				playerWeapon.changeWeaponTo(weaponType);
				break;
			}
		}	
	}
	
	public virtual void Main(){}
	
}
