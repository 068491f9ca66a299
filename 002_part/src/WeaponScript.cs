/*
 * Manages one shooter's weapons: which weapon types it holds, their ammo, shoot intervals and aim
 * radii, and the spawning of projectiles. Weapon types are 1-based numbers and the arrays are
 * 0-based, so most lookups subtract one. Start caches network components, picks a favourite weapon
 * and calls Initialize, which fills the arrays; most other methods rely on that having run.
 * makeDecision picks a weapon for the AIObject, and Shoot runs ShootForAccel, which spends ammo
 * through checkForAmmo, drops to a lower weapon when empty, spawns bullets and, in a network game,
 * queues a ShootInformation on the parent's RigidAssign. Objects tagged "PlayerWeapon" also push
 * weapon selection and ammo levels to GameElements.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponScript : MonoBehaviour{

    /// <summary>
    /// One bullet prefab per weapon slot; each case in ShootForAccel picks the slot for its own
    /// weapon.
    /// </summary>
    public Rigidbody[] Bullets;
    public float timeoutForGun = 0.1f;
    public int bulletsInHandgun = 5;
    public float angleForHandgun = 30f;
    /// <summary>
    /// Set by makeDecision from shotMinRadius and shotMaxRadius for the weapon it settles on.
    /// </summary>
    public float currentShotMinRadius = 0f; 
    public float currentShotMaxRadius = 0f; 

    public BaseAI AIObject;

    public bool specialIsShooting = false;
    bool isChangingWeapon=false;
    /// <summary>
    /// Indexed by weapon type minus one; a value of 0 means that weapon cannot fire.
    /// </summary>
    public int[] weaponsAmmo;
    bool[] haveWeapons;
    public int[] weaponAmmoMax; 
    bool tommyIsShooting=false;
    public float[] weaponShootInterval;
    float[] shotMinRadius; 
    float[] shotMaxRadius; 
    /// <summary>
    /// 0-based slot indices stored as floats, tried in this order by makeDecision's fallback loop.
    /// </summary>
    float[] weaponPowerOrder;
    /// <summary>
    /// Current weapon as a 1-based type number.
    /// </summary>
    public int weaponType=1; 

    public int favouriteWeapon;
    public float distanceBetweenForPlazma = 5;

    public GameObject grenadeExplosion;
    public GameObject acidExplosion;

    JoystickRotate1 joystick;
    object angleForPlayerShoot;
    public Transform targetTransform;

    public bool hasQuad = false;

    float nextFire;

    RigidAssign RA;

    NetCommonDatas NCD;
    NetworkManager NM;

    // Disable Quad
    public virtual void DeactivateQuadIn(float seconds)
    {
        // Cancelling pending calls first means a new pickup restarts the timer instead of letting
        // an older, shorter one end the effect.
        CancelInvoke("RealDeactivateQuad");
        CancelInvoke("PlaySoundOfQuadDeactivate");            
        Invoke("RealDeactivateQuad", seconds);
        // The warning sound is scheduled BonusesDisapSoundLength earlier, so it finishes as the
        // effect ends.
        Invoke("PlaySoundOfQuadDeactivate", seconds-GamePlayOptions.BonusesDisapSoundLength);
    }
    public virtual void PlaySoundOfQuadDeactivate()
    {
        Instantiate(GameSingleton.SM.quadDisappearing, Vector3.zero, Quaternion.identity);
    }
    public virtual void RealDeactivateQuad()
    {
        // Offline, the effect object is hidden directly and hasQuad cleared; online, the parent's
        // BallHealthSystem is asked to switch the effect off.
        if (NetworkOptions.isNetworkGame==false)
        {
            transform.parent.Find("Body").Find("fx_devil").gameObject.active=false;
            hasQuad=false;
        }
        else
        {
           BallHealthSystem HS = (BallHealthSystem) transform.parent.gameObject.GetComponent(typeof(BallHealthSystem));
			HS.SetFitchEffect("fx_devil", false);
        }
    }

	public virtual void shootWithSpecialWeapon(int weapType)
	{
		specialIsShooting = true;
		changeWeaponTo(weapType);
		// Coroutines cannot be started on an inactive GameObject, so the AI shot is only started
		// while its object is active.
		if (AIObject.gameObject.active)
			AIObject.StartCoroutine_Auto(AIObject.Shoot());
	}
	
	public virtual bool canIShootWithInterval(float currentInterval)
	{
		// Strictly greater, so the interval must have passed in full; the array is indexed by type
		// minus one.
		return currentInterval > weaponShootInterval[weaponType-1];
	}
	
	public virtual bool checkForPlazmaShoot()
	{
		float currentTargetDist;
		bool shoot = false;
		GameObject[] targetsObjects;
		
		if (NetworkOptions.isNetworkGame == false)
		{
			if (AIObject.target != null)
			{
				foreach (Transform t in AIManager.targetsObjects)
				{
					// Positions are compared rather than references to skip both the shooter and
					// its current target.
					if(t != null && t.position != AIObject.transform.position && t.position != AIObject.target.position)
					{
						currentTargetDist = Vector3.Distance(AIObject.transform.position, t.position);
						if (currentTargetDist < distanceBetweenForPlazma)
						{
							// The nearby object becomes the new target only when it is closer than
							// the current one; either way one nearby object is enough to fire.
							if (Vector3.Distance(AIObject.transform.position, AIObject.target.position) > currentTargetDist)
								AIObject.target = t;
							shoot = true;
							break;
						}
					}
				}
			}
		}
		else
		{
			if (AIObject.target != null)
			{
				targetsObjects = NM.getTargetsObjectsForTeam(AIObject.healthComponent.teamNumber);
				foreach (GameObject t in targetsObjects)
				{
					if(t != null && t.transform.position != AIObject.transform.position && t.transform.position != AIObject.target.position)
					{
						currentTargetDist = Vector3.Distance(AIObject.transform.position, t.transform.position);
						if (currentTargetDist < distanceBetweenForPlazma)
						{
							if (Vector3.Distance(AIObject.transform.position, AIObject.target.position) > currentTargetDist)
								AIObject.target = t.transform;
							shoot = true;
							break;
						}
					}
				}
			}
			else
				Debug.Log("Error checkForPlazmaShoot() in "+AIObject.gameObject.name);
		}
		return shoot;
	}
	
	public virtual int getHighestActiveWeapon()
	{
		// Scans from the highest slot down and returns a 0-based index, or -1 when no weapon is
		// held.
		var i = haveWeapons.Length-1;
		while(i>=0)
		{
			if (haveWeapons[i] == true)
				break;
			i--;
		}
		return i;
	}
	
	public virtual bool PositionInAcidShootRing(Vector3 targetPosition)
	{
		var dist = Vector3.Distance(transform.position, targetPosition);
		// Both bounds are inclusive, so a target exactly at either radius counts as inside the
		// ring.
		return (dist <= GamePlayOptions.acidShotR) && (dist >= GamePlayOptions.acidShotr);
	}
	
	public virtual bool PositionInGrenadeShootRing(Vector3 targetPosition)
	{
		var dist = Vector3.Distance(transform.position, targetPosition);
		return (dist <= GamePlayOptions.grenadeShotR) && (dist >= GamePlayOptions.grenadeShotr);
	}
	
	public virtual void makeDecision()
	{
		if (isChangingWeapon)
			return;
		// weaponsAmmo is 0-based while weapon types are 1-based, so type 8 reads index 7. The
		// special weapons are checked in priority order plasma, acid, grenade. The last two also
		// need their own shoot interval and a target inside their ring.
		if (haveWeaponOfType(8) && weaponsAmmo[7]!= 0 && checkForPlazmaShoot())
		{
			Debug.Log("Shoot By Plazma!!!");
			shootWithSpecialWeapon(8);
		}
		else if (targetTransform != null && haveWeaponOfType(6) && weaponsAmmo[5]!= 0 && AIObject.currentIntervalBetweenShoots > weaponShootInterval[5] && PositionInAcidShootRing(targetTransform.position))
		{
			shootWithSpecialWeapon(6);
		}
		else if (targetTransform != null && haveWeaponOfType(4) && weaponsAmmo[3]!= 0 && AIObject.currentIntervalBetweenShoots > weaponShootInterval[3] && PositionInGrenadeShootRing(targetTransform.position))
		{
			shootWithSpecialWeapon(4);
		}
		else 
		{
			specialIsShooting = false;
			var weapToChange = 0;
			// Takes the first held slot with ammo; for example, if slot 6 is empty but slot 4 has
			// ammo, the loop stops at 4. If none qualifies, the last entry of the order is kept.
			for (var e = 0; e < weaponPowerOrder.Length; e++)
			{
				weapToChange = (int)weaponPowerOrder[e];
				if (haveWeapons[weapToChange] && weaponsAmmo[weapToChange] != 0)
				{
					break;
				}
			}
			currentShotMinRadius = shotMinRadius[weapToChange];
			currentShotMaxRadius = shotMaxRadius[weapToChange];
			// Returning here skips re-selecting the current weapon, which would otherwise call
			// SelectWeapon again for a player.
			if (weaponType == (weapToChange + 1))
				return;
			changeWeaponTo(weapToChange + 1);
		}
	}

	public virtual bool isAmmoMaximumForType(int weapType)
	{
		return weaponsAmmo[weapType-1] >= weaponAmmoMax[weapType-1];
	}

	public virtual void chooseFavouriteIfPossible()
	{
		if (weaponsAmmo[favouriteWeapon-1]>0)
			weaponType = favouriteWeapon;
	}
	public virtual int getWeaponType()
	{
		return weaponType;
	}

	public virtual float getAmmoPercent(int weapType)
	{
		// Multiplying by 1.0f forces float division; for example 30 of 120 gives 0.25 instead of
		// integer 0.
		return 1.0f*weaponsAmmo[weapType-1]/weaponAmmoMax[weapType-1];
	}

	public virtual bool haveWeaponOfType(int weapType)
	{
		// The null check lets this be called before CommonInitialize has created the array.
		return haveWeapons!=null && haveWeapons[weapType-1];
	}

	public virtual void activateWeaponGuiOfType(int weapType)
	{
		if (gameObject.tag == "PlayerWeapon")
			changeWeaponTo(weapType);
	}

	public virtual void setHavingWeaponOfType(int weapType)
	{
		// Takes a 1-based type; a player weapon also switches to the newly gained weapon.
		haveWeapons[weapType-1] = true;
		activateWeaponGuiOfType(weapType);
	}

	public virtual void changeWeaponTo(int newWeapon)
	{
		weaponType = newWeapon;
		if (gameObject.tag == "PlayerWeapon")
			GameElements.@object.SelectWeapon(weaponType - 1);
	}
	
	public virtual void CommonInitialize()
	{
		// Only slot 0 starts held, with 10000 ammo; every other slot starts unheld and empty.
		haveWeapons = new bool[] {false , false, false, false, false, false, false, false};
		int i;
		for(i=0;i<haveWeapons.Length;i++)
			haveWeapons[i] = false;
		haveWeapons[0] = true;
		weaponsAmmo = new int[] {10000,0,0,0,0,0,0,0};
		for(i=1;i<weaponsAmmo.Length;i++)
		    weaponsAmmo[i] = 0;

		weaponAmmoMax = GamePlayOptions.WeaponsAmmoMax;
		shotMinRadius = new float[] {0,0,0,0,0,0,0,0};
		for(i=0;i<shotMinRadius.Length;i++)
			shotMinRadius[i] = 0;
		// Only slots 3, 4 and 5 get a minimum radius; grenade and acid use the same rings checked
		// by PositionInGrenadeShootRing and PositionInAcidShootRing.
		shotMinRadius[4] = GamePlayOptions.RadiusForWeapons;
		shotMinRadius[3] = GamePlayOptions.grenadeShotr;
		shotMinRadius[5] = GamePlayOptions.acidShotr;
		shotMaxRadius = new float[] {0,0,0,0,0,0,0,0};
		shotMaxRadius[0] = GamePlayOptions.RadiusForWeapons*2;
		shotMaxRadius[1] = GamePlayOptions.RadiusForWeapons*2;
		shotMaxRadius[2] = GamePlayOptions.RadiusForWeapons*1.5f;
		shotMaxRadius[3] = GamePlayOptions.grenadeShotR;
		shotMaxRadius[4] = GamePlayOptions.RadiusForWeapons*3;
		shotMaxRadius[5] = GamePlayOptions.acidShotR;
		shotMaxRadius[6] = GamePlayOptions.RadiusForWeapons*3;
		shotMaxRadius[7] = GamePlayOptions.RadiusForWeapons*100;

		currentShotMaxRadius = shotMaxRadius[0];
		currentShotMinRadius = shotMinRadius[0];

		// Fallback order for makeDecision as 0-based slots; the special weapons in slots 3, 5 and
		// 7 are handled by its earlier branches.
		weaponPowerOrder = new float[] {6, 4, 2, 1, 0};
		weaponShootInterval = GamePlayOptions.WeaponsShootDelay;
		tommyIsShooting = false;
	}
	public virtual void InitializePlayer()
	{
	}
	public virtual void InitializeBot()
	{
	}

	public virtual void Rebirth()
	{
		// Pending quad timers are cancelled before the immediate deactivation so they cannot fire
		// after respawn.
		CancelInvoke("RealDeactivateQuad");
		CancelInvoke("PlaySoundOfQuadDeactivate");
		RealDeactivateQuad();
		int i;
		// Both loops start at 1, so slot 0 stays held and keeps its ammo across respawns.
		for(i=1;i<haveWeapons.Length;i++)
			haveWeapons[i] = false;
		for(i=1;i<weaponsAmmo.Length;i++)
		    weaponsAmmo[i] = 0;
		changeWeaponTo((int)weaponTypes.Tommy);
		if (gameObject.tag == "PlayerWeapon")
			GameElements.@object.Reset();
	}
	
	public virtual void Initialize()
	{
		Component wgui_PC;
		CommonInitialize();
		if (gameObject.tag == "PlayerWeapon")
		{
			wgui_PC=null;
			wgui_PC = GameObject.Find("WeaponsGUI").GetComponent(typeof(WeaponsGUI));
			InitializePlayer();
		}
		else
		{
			InitializeBot();
			wgui_PC=null;
			wgui_PC=null;
		}
		changeWeaponTo(1);
	}

	public virtual void Start()
	{
if (NetworkOptions.isNetworkGame && gameObject.tag == "PlayerWeapon")
{
	joystick = GameSingleton.NetPRC.rotateJoystick;
	NetworkViewID viewId = transform.parent.gameObject.networkView.viewID;
}
		RA = (RigidAssign) transform.parent.gameObject.GetComponent(typeof(RigidAssign));
		if (NetworkOptions.isNetworkGame)
		{
			this.NCD = (NetCommonDatas) FindObjectOfType(typeof(NetCommonDatas));
			this.NM = (NetworkManager) FindObjectOfType(typeof(NetworkManager));
		}
		// The int overload of Random.Range excludes its upper bound, hence the +1 to include
		// GrenadeLauncher.
		favouriteWeapon = Random.Range((int)weaponTypes.TommyGun, (int)weaponTypes.GrenadeLauncher+1); 
		Initialize();	
	}

	public virtual void makeOneSimpleShootInDirection(Vector3 shootDirection, Rigidbody _bullet)
	{
		Rigidbody newBullet;
		newBullet = null;
		// The bullet's velocity is the direction times its CleanUp.bulletVelocity, so the
		// direction passed in should be unit length.
		newBullet = (Rigidbody) Instantiate(_bullet, transform.position, transform.rotation);						
		newBullet.name = "Shot";
		// The bullet faces away from its travel direction and then has its X angle forced to 270.
		newBullet.transform.rotation = Quaternion.LookRotation(-shootDirection);
		Vector3 bulletAngles = newBullet.transform.eulerAngles;
		bulletAngles.x = 270;
		newBullet.transform.eulerAngles = bulletAngles;
		CleanUp cleanScript = null;
		cleanScript = newBullet.GetComponent("CleanUp") as CleanUp;
		// Emmiter and emmiterHasQuad record who fired and whether the quad bonus was active at the
		// moment of the shot.
		cleanScript.Emmiter = transform.parent;
		cleanScript.emmiterHasQuad = hasQuad;
		float bulletVel = cleanScript.bulletVelocity;
		newBullet.velocity = shootDirection * bulletVel;

// Handgun shots are skipped here because the Handgun case records one entry for the whole volley.
if (NetworkOptions.isNetworkGame && weaponType != (int)weaponTypes.Handgun)
{
	if (NCD == null)
		this.NCD = (NetCommonDatas) FindObjectOfType(typeof(NetCommonDatas));
	string targetID = null;
	// Bots report their AI target; players report the joystick's current target; with no target
	// the ID is "unassigned".
	if (gameObject.tag == "EnemyWeapon")
	{
		if (AIObject.target != null)
			targetID = AIObject.target.gameObject.networkView.viewID.ToString();
		else
			targetID = "unassigned";
	}
	else
		targetID = joystick.currentTarget!=null ? joystick.currentTarget.networkView.viewID.ToString() : "unassigned";
	RA.addNewShoot(new ShootInformation(targetID, weaponType-1));
}
	}

	public virtual void makeOneHighShootBy(Rigidbody _bullet, Vector3 targetPosition)
	{
		Rigidbody newBullet;
		GameObject explosion;
		Vector3 localRotation;
		
		// Only AcidShotGun uses the acid muzzle effect; every other caller gets the grenade one.
		if (weaponType == (int)weaponTypes.AcidShotGun)
			explosion = acidExplosion;
		else
			explosion = grenadeExplosion;

		localRotation = transform.rotation.eulerAngles;
		localRotation.x = 270;
		GameObject simpleExplosion = (GameObject) Instantiate(explosion, transform.position, Quaternion.Euler(localRotation));
		CharacterController ctrl = (CharacterController) transform.parent.gameObject.GetComponent(typeof(CharacterController));
		// The muzzle effect takes the shooter's CharacterController velocity so it moves along
		// with the shooter.
		simpleExplosion.rigidbody.velocity = ctrl.velocity;

		newBullet = null;
		newBullet = (Rigidbody) Instantiate(_bullet, transform.position + new Vector3(0.0f, 0.5f, 0.0f), _bullet.transform.rotation);						
		newBullet.name = "ShotHigh";
		newBullet.transform.rotation = Quaternion.LookRotation(targetPosition-transform.position);
		Vector3 bulletAngles = newBullet.transform.eulerAngles;
		bulletAngles.x = 270;
		newBullet.transform.eulerAngles = bulletAngles;
		CleanUp cleanScript = null;
		cleanScript = newBullet.GetComponent("CleanUp") as CleanUp;
		cleanScript.Emmiter = transform.parent;
		// The landing point is lifted one unit above the target, and the network record below uses
		// the same lifted point.
		cleanScript.finishPosition = targetPosition+new Vector3(0, 1, 0);
		cleanScript.emmiterHasQuad = hasQuad;
		if (NetworkOptions.isNetworkGame)
		{
			if (NCD == null)
				this.NCD = (NetCommonDatas) FindObjectOfType(typeof(NetCommonDatas));
			RA.addNewShoot(new ShootInformation(targetPosition+new Vector3(0, 1, 0), "unassigned", weaponType-1));
		}
	}
	
	public virtual void setAmmoLevelForWeaponOfType(int weapType)
	{
		GameElements.@object.SetAmmo(weapType-1, getAmmoPercent(weapType));
	}

	public virtual void addAmmoToWeaponOfType(int ammoAmmount, int weapType)
	{
		// Clamped to the maximum; for example, 45 of 50 plus 10 gives 50.
		weaponsAmmo[weapType-1] = Mathf.Min(weaponsAmmo[weapType-1] + ammoAmmount, weaponAmmoMax[weapType-1]);
		if (gameObject.tag == "PlayerWeapon" && haveWeaponOfType(weapType))
			setAmmoLevelForWeaponOfType(weapType);
	}

	public virtual void changeToLowerWeapon()
	{
		weaponType--;
		// Steps down past slots that are unheld or empty; for example, from type 5 with type 4
		// held but empty and type 3 held with ammo, it stops at 3. Type 1 is never checked and is
		// the floor.
		while (weaponType>1 && (!haveWeapons[weaponType-1] || weaponsAmmo[weaponType-1]==0))
			weaponType--;
		changeWeaponTo(weaponType);
	}

	public virtual bool checkForAmmo()
	{
		// Returns true when the weapon is empty, meaning no shot; otherwise spends one round and
		// returns false.
		if (weaponsAmmo[weaponType-1]==0)
		{
			changeToLowerWeapon();
			return true;
		}
		else
		{
			weaponsAmmo[weaponType-1]--;
			if (gameObject.tag == "PlayerWeapon")
				setAmmoLevelForWeaponOfType(weaponType);
			return false;
		}
	}
	
	public virtual IEnumerator ShootForAccel ()
	{
		int i;
		Vector3 directionForSimpleShoot;
		Vector3 positionForHighShoot = Vector3.zero;
		
		// The forward direction is read before any yield; the TommyGun burst re-reads it after
		// each wait.
		directionForSimpleShoot = transform.TransformDirection (Vector3.forward);

		if (weaponType == (int)weaponTypes.GrenadeLauncher || weaponType == (int)weaponTypes.AcidShotGun)
		{
			float highShotR;
			float highShotr;
			
			// Grenade and acid shots use different rings; any other weapon in this branch is
			// always GrenadeLauncher or AcidShotGun.
			highShotR = weaponType != (int)weaponTypes.GrenadeLauncher ? GamePlayOptions.acidShotR : GamePlayOptions.grenadeShotR;
			highShotr = weaponType != (int)weaponTypes.GrenadeLauncher ? GamePlayOptions.acidShotr : GamePlayOptions.grenadeShotr;
			
			
			float distToTarget;
			float cosA;
			float sinA;
			
			if (targetTransform != null)
			{
				distToTarget = Vector3.Distance(transform.position, targetTransform.position);
				// A target inside the ring is aimed at directly; outside it, the aim point is
				// moved along the same horizontal bearing.
				if (distToTarget <= highShotR && distToTarget >= highShotr)
					positionForHighShoot = targetTransform.position;
				else
				{
					if(distToTarget != 0)
					{
						// Bearing in the XZ plane, divided by the full 3D distance, so height
						// difference shortens the step. Example: ring 4 to 10, target 2 units away
						// along +X gives an aim point 4 units along +X.
						cosA = (targetTransform.position.x-transform.position.x)/distToTarget;
						sinA = (targetTransform.position.z-transform.position.z)/distToTarget;
						distToTarget = Mathf.Clamp(distToTarget, highShotr, highShotR);
						positionForHighShoot = transform.position+new Vector3(distToTarget*cosA, 0, distToTarget*sinA);
					}
					else
					{
						positionForHighShoot  = Vector3.zero;
					}
					
				}
			}
			else
			{
				// With no target, the shot lands mid-ring straight ahead, e.g. 7 units for a ring
				// of 4 to 10.
				Vector3 direction = transform.TransformDirection (Vector3.forward);
				cosA = (direction.x)/direction.magnitude;
				sinA = (direction.z)/direction.magnitude;
				distToTarget = (highShotr+highShotR)/2;
				positionForHighShoot = transform.position + new Vector3(distToTarget*cosA, 0, distToTarget*sinA);
			}
		}


		switch((weaponTypes)weaponType)
		{						
			// This case spends no ammo, matching slot 0's large starting stock.
			case weaponTypes.Tommy:
				Instantiate(GameSingleton.SM.shotsSounds[0], transform.position, Quaternion.identity);
				makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[0]);
			break;

			case weaponTypes.TommyGun:
				// The flag stops a second burst from starting while one is still yielding between
				// shots.
				if(!tommyIsShooting)
				{
					tommyIsShooting = true;
					Instantiate(GameSingleton.SM.shotsSounds[1], transform.position, Quaternion.identity);
					for(i=0;i<4;i++)
					{
						// Each of the five shots checks that the weapon is still TommyGun and
						// spends one round; an empty weapon or a switch ends the burst early.
						if(weaponType != (int)weaponTypes.TommyGun || checkForAmmo())
						{
							tommyIsShooting = false;
							yield break;
						}
						makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[1]);
						yield return new WaitForSeconds(timeoutForGun);
						directionForSimpleShoot = transform.TransformDirection (Vector3.forward);
					}
					if(weaponType != (int)weaponTypes.TommyGun || checkForAmmo())
					{
						tommyIsShooting = false;
						break;
					}
					makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[1]);
					tommyIsShooting = false;
				}
			break;
			
			case weaponTypes.Handgun:
				if (checkForAmmo())
					break;
				
				Instantiate(GameSingleton.SM.shotsSounds[2], transform.position, Quaternion.identity);
				for (i = 0; i<bulletsInHandgun; i++)
				{
					// Spreads pellets evenly around 90 degrees, which maps to local forward. With
					// 5 pellets and 30 degrees the angles are 105, 97.5, 90, 82.5 and 75. The step
					// assumes at least two pellets.
					float currentAngle = 0.5f*(180+angleForHandgun)-angleForHandgun/(bulletsInHandgun-1)*i;
					makeOneSimpleShootInDirection(transform.TransformDirection(new Vector3(Mathf.Cos(currentAngle * Mathf.Deg2Rad),0,Mathf.Sin(currentAngle * Mathf.Deg2Rad))), Bullets[2]);
				}
				if (NetworkOptions.isNetworkGame)
				{
					if (NCD == null)
						this.NCD = (NetCommonDatas) FindObjectOfType(typeof(NetCommonDatas));
						
					string targetViewID = null;
					if (gameObject.tag == "EnemyWeapon")
					{
						if (AIObject.target != null)
							targetViewID = AIObject.target.gameObject.networkView.viewID.ToString();
						else
							targetViewID = "unassigned";
					}
					else
						targetViewID = joystick.currentTarget!=null ? joystick.currentTarget.networkView.viewID.ToString() : "unassigned";
					RA.addNewShoot(new ShootInformation(targetViewID, weaponType-1));
				}
				break;
				
			case weaponTypes.GrenadeLauncher:
				if (checkForAmmo())
					break;
				
				Instantiate(GameSingleton.SM.shotsSounds[3], transform.position, Quaternion.identity);
				makeOneHighShootBy(Bullets[3], positionForHighShoot);
				break;
				
			case weaponTypes.RocketLauncher:
				if (checkForAmmo())
					break;
				
				makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[4]);
				break;
				
			case weaponTypes.AcidShotGun:
				if (checkForAmmo())
					break;
				
				Instantiate(GameSingleton.SM.shotsSounds[5], transform.position, Quaternion.identity);
				makeOneHighShootBy(Bullets[5], positionForHighShoot);
			break;
			
			case weaponTypes.GravitationalGun:
				if (checkForAmmo())
					break;
				
				Instantiate(GameSingleton.SM.shotsSounds[6], transform.position, Quaternion.identity);
				makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[6]);
			break;
			
			case weaponTypes.PlasmaLauncher:
				if (checkForAmmo())
					break;
				
				Instantiate(GameSingleton.SM.shotsSounds[7], transform.position, Quaternion.identity);
				makeOneSimpleShootInDirection(directionForSimpleShoot, Bullets[7]);
				// The plasma launcher fires once: it is then dropped from the GUI and marked
				// unheld.
				GameElements.@object.DropWeapon(7);
				haveWeapons[7]=false;
				break;
			
			
		}
	}
	
	public virtual IEnumerator Shoot()
	{
		// Yielding on the started coroutine lets a caller wait until the full burst, including
		// TommyGun's delays, has finished.
		yield return StartCoroutine("ShootForAccel");
	}
	
	/// <summary>
	/// Returns the weapon and ammo respawn tags; PlasmaLauncher has only a weapon tag, so s[1]
	/// stays null, and unlisted types return two nulls.
	/// </summary>
	public static string[] GetTagNamesForWeapon(int weap) {
		string[] s = new string[2];
		switch((weaponTypes)weap)
		{
			case weaponTypes.TommyGun:
				s[0]="TommyGunRespawnPoint";
				s[1]="TommyGunAmmoRespawnPoint";
				break;
				
			case weaponTypes.Handgun:
				s[0]="ShortgunRespawnPoint";
				s[1]="ShortgunAmmoRespawnPoint";
				break;
				
			case weaponTypes.GrenadeLauncher:
				s[0]="gGunRespawnPoint";
				s[1]="gGunAmmoRespawnPoint";
				break;
				
			case weaponTypes.RocketLauncher:
				s[0]="RocketRespawnPoint";
				s[1]="RocketAmmoRespawnPoint";
				break;
				
			case weaponTypes.AcidShotGun:
				s[0]="AcidRespawnPoint";
				s[1]="AcidAmmoRespawnPoint";
				break;

			case weaponTypes.GravitationalGun:
				s[0]="GraviRespawnPoint";
				s[1]="GraviAmmoRespawnPoint";
				break;

			case weaponTypes.PlasmaLauncher:
				s[0]="PlasmaRespawnPoint";
				break;
		}
		return s;
	}
}
