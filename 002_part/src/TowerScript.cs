/*
 * Fires a bullet prefab every 2 seconds, starting 1 second after Start, while isShoot is true. A
 * high shot spawns a rising effect and a bullet at height 100 whose CleanUp is given a finish
 * point 2 up and 10 along world Z from the tower; a low shot spawns at the tower and flies along
 * world Z. Both mark the bullet dontDamage and record the tower as its emitter.
 */
using UnityEngine;


//
// Attached to all towers. Tower shooting cycle. A tower creates 
// a bullet flying in a desired trajectory.
//

[System.Serializable()]
public class TowerScript : MonoBehaviour {
	public GameObject bulletPrefab;
	public GameObject shotExplosion;
	public bool isHighShot;
	public bool isShoot;
	
	public TowerScript() {
		// Towers fire by default; setting this false makes each scheduled Shoot return early
		// without cancelling the repeat.
		isShoot = true;
	}
	
	
	public virtual void Start() {
		InvokeRepeating("Shoot", 1, 2);
	}
	
	
	public virtual void Shoot() {
		if ( isShoot == false)	
			return;
		GameObject tmp_clone = null;
		CleanUp clone = null; 
		if (isHighShot == true) {
			Vector3 tmpangles = new Vector3();
			tmpangles = this.transform.rotation.eulerAngles;
			// Pitch 270 turns the effect's local forward axis straight up while keeping the
			// tower's other angles.
			tmpangles.x = 270;
			GameObject exp = ( (GameObject)UnityEngine.Object.Instantiate(shotExplosion, transform.position + Vector3.forward , Quaternion.Euler(tmpangles)));
			exp.rigidbody.velocity = Vector3.forward;
			// Spawned far above the scene with no velocity; its path is left to CleanUp and the
			// finish position set below.
			tmp_clone = ( (GameObject)UnityEngine.Object.Instantiate (bulletPrefab, new Vector3(0, 100, 0), bulletPrefab.transform.rotation) );
			tmp_clone.name = "ShotHigh";
			clone = (CleanUp)tmp_clone.GetComponent ("CleanUp");
			clone.Emmiter = this.transform;
			clone.finishPosition = this.transform.position +  new Vector3 (0, 2, 10); 
			clone.dontDamage = true;
		}		
		else {
			tmp_clone = (GameObject)UnityEngine.Object.Instantiate (bulletPrefab, transform.position, transform.rotation);
			tmp_clone.name = "Shot";
			Vector3 velocity = Vector3.forward;
			// The x angle of 270 set next overrides the pitch from this backward-facing rotation.
			tmp_clone.transform.rotation = Quaternion.LookRotation(-velocity);
			Vector3 tmp_angles = tmp_clone.transform.eulerAngles;
			tmp_angles.x = 270;
			tmp_clone.transform.eulerAngles = tmp_angles;
			clone = (CleanUp)tmp_clone.GetComponent ("CleanUp");
			clone.Emmiter = this.transform;
			clone.dontDamage = true;
			float tmp_velocity = clone.bulletVelocity;
			// Speed comes from the prefab's CleanUp.bulletVelocity, and the direction is world
			// forward whatever the tower's rotation.
			tmp_clone.rigidbody.velocity = velocity * tmp_velocity;
		}
	}
	
	
}
