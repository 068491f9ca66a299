/*
 * Drives one projectile from spawn to removal. Start reads the shot speed for weaponType, sets a
 * five-second lifetime and, for weapon types 3 and 5, prepares a lobbed arc. While the arc runs,
 * Update moves the shot along a parabola toward finishPosition and keeps dontTrigger set, so
 * OnTriggerEnter ignores hits until the shot lands. OnTriggerEnter then chooses the impact effect
 * from weaponType.
 */
using System;
using UnityEngine;


[Serializable]
public class NetCleanUp : MonoBehaviour
{
	 private float timer = 0;
 public float secondsLeft = 0;
 public GameObject explosionPrefab ;
 public GameObject acidExplosionPrefab ;
 public GameObject acidPoolPrefab ;
 public int weaponType = 0;
 public Transform Emmiter = null;
 public float shootAngle = 0;
 public float shootForce = 0;
 public Vector3 finishPosition = new Vector3();
 public bool dontTrigger = false;
 private float aOfHighShoot = 0;
 private float bOfHighShoot = 0;
 private float cOfHighShoot = 0;
 private float tOfHighShoot = 0;
 private Vector2 firstPointOfHightShot = new Vector2();
 public float bulletVelocity = 0; 
 public float additionalYForce = 0; 

 /// <summary>
 /// The arc height is y = -4H·t² + 4H·t + y0, which peaks at y0 + H when t = 0.5 and returns to y0
 /// at t = 1. For example, with H = 2 at t = 0.5 this gives -2 + 4 + y0 = y0 + 2.
 /// </summary>
 public virtual void Start ()
 {
	bulletVelocity = GamePlayOptions.BulletsVelocitys[weaponType];
	secondsLeft = 5;
	dontTrigger = (weaponType == 3 || weaponType == 5);
	if(dontTrigger) 
	{
	float y0 = transform.position.y;
	aOfHighShoot = -4*(weaponType != 3 ? GamePlayOptions.acidShotH :  GamePlayOptions.grenadeShotH);
	bOfHighShoot = 4*(weaponType != 3 ? GamePlayOptions.acidShotH :  GamePlayOptions.grenadeShotH);
	cOfHighShoot = y0;
	tOfHighShoot = 0;
	firstPointOfHightShot = new Vector2(transform.position.x,transform.position.z);
	}
 }
 
 public virtual void DestroyThisBullet ()
 {
	if(this.gameObject != null)
	Destroy (this.gameObject);
 }
 
 public virtual void Update ()
 {
 	timer += Time.deltaTime;
	if(dontTrigger)
	{
		// t grows by deltaTime divided by the flight duration, so a duration of 0.8 brings t to 1
		// after 0.8 seconds of frames. Only x and z follow a straight lerp; y follows the
		// parabola.
		tOfHighShoot += Time.deltaTime/(weaponType != 3 ? GamePlayOptions.acidShotDeltaTime : GamePlayOptions.grenadeShotDeltaTime);
		if(tOfHighShoot < 1)
		{
			Vector2 v2 = new Vector2(finishPosition.x,finishPosition.z);
			Vector2 v3 =  Vector2.Lerp(firstPointOfHightShot,v2,tOfHighShoot);
			transform.position = new Vector3(v3.x,(aOfHighShoot)*tOfHighShoot*tOfHighShoot + bOfHighShoot*tOfHighShoot + cOfHighShoot,v3.y);
		}
		else
		{
			// Clearing dontTrigger here lets later hits reach OnTriggerEnter. The snap to
			// finishPosition and the downward velocity of 12 make the landed shot fall into
			// whatever lies below.
			dontTrigger = false;
			transform.position = finishPosition;
			rigidbody.velocity = new Vector3(0,-12,0);
		}
	}
 	// The lifetime counts from spawn, so time spent in the arc also counts toward the five
 	// seconds.
 	if (timer > secondsLeft)
 	{
 		DestroyThisBullet ();
 		timer = 0;
 	}
 }
 
 public virtual void OnTriggerEnter(Collider hit)
 {
	// Hits on the shooter's own transform are ignored.
	if (dontTrigger || !enabled || hit.transform == Emmiter) return;
	
	// Weapon 6 has a tag list of its own and is removed without spawning any effect.
	if (weaponType == 6)
	{
		if (hit.tag == "WallsForGravi" || hit.tag == "Enemy" || hit.tag == "Player")
		{
			DestroyThisBullet ();
		}
	} else if (hit.tag == "Player" || hit.tag == "Enemy" || hit.tag == "CollidingWall")
	{
		if (weaponType == 7)
		{
			// Weapon 7 stops and passes control to plasmaAnimation. It removes only this
			// component, so the game object stays alive.
			Rigidbody myPlasmaRigidBody = (Rigidbody)gameObject.GetComponent(typeof(Rigidbody));
			myPlasmaRigidBody.velocity = Vector3.zero;
			plasmaAnimation my = (plasmaAnimation) gameObject.GetComponent(typeof(plasmaAnimation));
			my.enabled = true;
			Destroy(this);
		} else
		{
			if (weaponType == 5)
			{
				// Acid effects spawn at the aimed finishPosition, not at the current position. The
				// pool starts with isDamaging off.
				Instantiate(acidExplosionPrefab,finishPosition, acidExplosionPrefab.transform.rotation);
				GameObject newAcidPool = (GameObject)Instantiate(acidPoolPrefab,finishPosition, acidPoolPrefab.transform.rotation);
				AcidScript acidScript = (AcidScript)newAcidPool.GetComponent(typeof(AcidScript));
				acidScript.isDamaging = false;
			} else
			{
				Instantiate(explosionPrefab,transform.position, explosionPrefab.transform.rotation);
			}
			DestroyThisBullet ();
		}
	}
 }
}
