/*
 * Spawns a copy of the bullet rigidbody at this object's position and rotation, names it "Shot"
 * and launches it along local forward at Velocity units per second.
 */
using UnityEngine;

public class PlayerWeaponScript : UnityEngine.MonoBehaviour
{
	public Rigidbody bullet;
	public float Velocity = 25;
	float nextFire;
	
	public void Shoot ()
	{
		Rigidbody clone = null;
		clone = (Rigidbody) Instantiate(bullet, transform.position, transform.rotation);
		clone.name = "Shot";
		 
		clone.velocity = transform.TransformDirection(Vector3.forward * Velocity);
		
		Debug.Log("Was Shooten");
	}  
}
