/*
 * Runs the bots and the bonus data they share. The MainLoop and DominationMainLoop coroutines step
 * each bot whose body is active once per frame. createBonusesPositions builds the health, armor
 * and power-up position lists from tagged scene objects, and addToBonusesPositions and
 * refreshBonusesPositions edit those lists afterwards, so it has to run before either of them.
 * Tags that have no shared list are passed on to each enabled bot's own bonus bookkeeping. Killing
 * and reviving a bot only hides or shows its body and switches its layer.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class BaseAIManager : MonoBehaviour
{
	public GameObject RoundPointsPrefab;
	public GameObject[] enemyPrefabs;
	/// <summary>
	/// Each entry is cast to GameObject and is expected to carry both BaseAI and BallHealthSystem;
	/// every loop in this class walks it, but none assigns it.
	/// </summary>
	protected UnityScript.Lang.Array enemysArray;
	
	public int seeTargetPFInPatrol;
	public int seeTargetPFInAttackPlayer;
	public int seeTargetPFInSearchPlayer;
	public float seeForBonusPerSecond = 1.5f;
	public UnityScript.Lang.Array healthPositions;
	public UnityScript.Lang.Array armorPositions;
	public UnityScript.Lang.Array fitchesPositions;
	static public float distanceForGGun = 6.0f;
	public static float healthFormulaKoefficient = 0.3f;
	public static float armorFormulaKoefficient = 0.5f;
	public static float anotherFormulaKoefficient = 0.5f;
	public static float favouriteFormulaKoefficient = 0.3f;
	public static TeleportScript[] teleportsObjects;

	/// <summary>
	/// Both main loops read this every frame; while it is true they keep yielding but step no bot.
	/// </summary>
	public bool isPausing;
	public virtual void Awake ()
	{
		// Spawns one copy at the prefab's own position and rotation; nothing is spawned when the
		// field is unassigned.
		if (RoundPointsPrefab != null)
		{
			GameObject.Instantiate(RoundPointsPrefab, RoundPointsPrefab.transform.position, RoundPointsPrefab.transform.rotation);
		}
	}
	public virtual Transform[] getTargetsObjectsForTeam(int  teamNumber)
	{
		return null;
	}

	public virtual GameObject[] getEnemysArray()
	{
		// ToBuiltin copies the entries into a typed GameObject array.
		return enemysArray.ToBuiltin(typeof(GameObject)) as GameObject[];
	}
	
	/// <summary>
	/// Vector3.Angle is unsigned (0 to 180), so AngleEPS is the half-angle of a cone around
	/// BallForward; with AngleEPS 10, an enemy 5 degrees off-axis returns true at once, and an
	/// empty list returns false.
	/// </summary>
	public virtual bool autoShootInDirection(Vector3 BallPos, Vector3 BallForward, float AngleEPS)
	{	
		foreach (GameObject enemy in enemysArray)
		{
			Vector3 toEnemy = enemy.transform.position - BallPos;
			
			if (Vector3.Angle(toEnemy, BallForward) < AngleEPS)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public virtual void DeactivateEnemysIn2Sec()
	{
		// Invoke finds the target by its method name string, so renaming DeactivateEnemys silently
		// stops this call.
		Invoke("DeactivateEnemys", 1);
	}
	
	public virtual void DeactivateEnemys()
	{
		foreach (GameObject enemy in  enemysArray)
		{
			enemy.SetActiveRecursively(false);
		}
	}
	
	public virtual void Pause_UnPause()
	{
		isPausing = !isPausing;
	}

	/// <summary>
	/// True when some other bot in RoundingState 2 has its currentRoundPoint closer than 2 units to
	/// pathPoint; a point 1.5 away counts, one exactly 2.0 away does not.
	/// </summary>
	public virtual bool ExistBotWithSameCurrentPoint(Vector3 pathPoint, Transform enemyTransform)
	{
		BaseAI enemyAI = null;
		
		for (int i = 0; i < enemysArray.length; i++)
		{
			GameObject enemyObject = enemysArray[i] as GameObject;
			enemyAI = (BaseAI)enemyObject.GetComponent(typeof(BaseAI));
			
			// Compares transforms so the asking bot never matches itself.
			if (enemyObject.transform != enemyTransform)
			{
				if (enemyAI.RoundingState == 2)
				{
					if (Vector3.Distance(pathPoint, enemyAI.currentRoundPoint) < 2.0f)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	public virtual void TargetWasTeleported(Transform target, Vector3 teleportPos)
	{
		BaseAI enemyAI = null;
		
		for (int i = 0; i < enemysArray.length; i++)
		{
			GameObject enemyObject = enemysArray[i] as GameObject;
			enemyAI = (BaseAI)enemyObject.GetComponent(typeof(BaseAI));
			
			if (enemyAI.target != null)
			{
				// The target is matched by exact position, not by reference; bots in
				// ATTACK_PLAYER_MODE or BEFORE_ATTACK_TRY keep their own tracking, and all others
				// have their last visible position moved to the teleport exit.
				if ((enemyAI.target.position == target.position) && (enemyAI.AIState != BaseAI.ATTACK_PLAYER_MODE) && (enemyAI.AIState != BaseAI.BEFORE_ATTACK_TRY))
				{
					enemyAI.changeLastVisiblePositionTo(teleportPos);
				}
			}
		}
	}
	
	/// <summary>
	/// The object is kept, not destroyed: the body is hidden and the root moves to DieLayer, and
	/// addEnemyObject undoes both.
	/// </summary>
	public virtual void deleteEnemyObject(GameObject enemyToDelete)
	{
		BallHealthSystem enemyHealthSystem = (BallHealthSystem)enemyToDelete.GetComponent(typeof(BallHealthSystem));
		
		enemyHealthSystem.bodyObject.SetActiveRecursively(false);
		enemyToDelete.layer = LayerMask.NameToLayer("DieLayer");
	}
	
	public virtual void addEnemyObject(GameObject enemyToAdd)
	{
		BallHealthSystem enemyHealthSystem = (BallHealthSystem)enemyToAdd.GetComponent(typeof(BallHealthSystem));
		
		enemyHealthSystem.bodyObject.SetActiveRecursively(true);
		enemyToAdd.layer = LayerMask.NameToLayer("EnemyLayer");
		
		BaseAI enemyToAddAI = (BaseAI)enemyToAdd.GetComponent(typeof(BaseAI));
		
		// The AI, the weapon and then the health system are reset only after the body is shown and
		// the layer is back to EnemyLayer.
		enemyToAddAI.Initialize();
		enemyToAddAI.playerWeapon.Rebirth();
		enemyHealthSystem.Initialize();
	}
	
	/// <summary>
	/// Health and armor points go into the shared lists; every other tag, power-ups included, is
	/// handed to each enabled bot's AddBonusObject instead.
	/// </summary>
	public virtual void addToBonusesPositions(Transform newBonus)
	{
		if (newBonus.tag == "HealthRespawnPoint")
		{
			healthPositions.Add(newBonus);
		}
		else if (newBonus.tag == "ArmorRespawnPoint")
		{
			armorPositions.Add(newBonus);
		}
		else
		{
			BaseAI curBotAI = null;

			for (int i = 0; i < enemysArray.length; i++)
			{
				GameObject curBotObject = enemysArray[i] as GameObject;
				curBotAI = curBotObject.GetComponent(typeof(BaseAI)) as BaseAI;
				
				if (curBotAI.enabled)
				{
					curBotAI.AddBonusObject(newBonus);
				}
			}
		}
	}
	
	/// <summary>
	/// Needs a Body child holding halo, halo_blue, halo_red, fx_shuriken, fx_devil and fx_god. In
	/// team modes the plain halo is removed and team 1 keeps halo_red while any other team keeps
	/// halo_blue; otherwise both coloured halos go and the plain one stays. The three effects are
	/// switched off in every mode.
	/// </summary>
	public static void SetHalosForBall(Transform bot, int botTeam)
	{
		if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
		{
			Destroy(bot.Find("Body").Find("halo").gameObject);

			if (botTeam == 1)
			{
				Destroy(bot.Find("Body").Find("halo_blue").gameObject);
			}
			else
			{
				Destroy(bot.Find("Body").Find("halo_red").gameObject);
			}
		}
		else
		{
			Destroy(bot.Find("Body").Find("halo_red").gameObject);
			Destroy(bot.Find("Body").Find("halo_blue").gameObject);
		}

		bot.Find("Body").Find("fx_shuriken").gameObject.active = false;
		bot.Find("Body").Find("fx_devil").gameObject.active = false;
		bot.Find("Body").Find("fx_god").gameObject.active = false;
	}
	
	public virtual void refreshBonusesPositions(Transform bonusToDelete)
	{
		int i;
		Transform curStoredBonusObject = null;
		
		// A null bonus or one flagged isNotVisibleForBots changes nothing.
		if (bonusToDelete == null)
		{
			return;
		}

		BonusLogic bonusLogicComponent = (BonusLogic) ((GameObject) bonusToDelete.gameObject).GetComponent(typeof(BonusLogic));
		
		if (bonusLogicComponent.isNotVisibleForBots) return;
		
		if (bonusToDelete.tag == "HealthRespawnPoint")
		{
			// Null entries are removed on the way, and i-- re-checks the slot that shifted down;
			// for [A, null, B] when deleting B, the null goes at i=1 and B is then found at i=1
			// and removed.
			for (i = 0; i < healthPositions.length; i++)
			{
				curStoredBonusObject = healthPositions[i] as Transform;
				
				if (curStoredBonusObject == null)
				{
					healthPositions.RemoveAt(i);
					i--;
				}
				else if (curStoredBonusObject.position == bonusToDelete.position)
				{
					healthPositions.RemoveAt(i);
					return;
				}
			}
		}
		else if (bonusToDelete.tag == "ArmorRespawnPoint")
		{
			for (i = 0; i < armorPositions.length; i++)
			{
				curStoredBonusObject = armorPositions[i] as Transform;
				if (curStoredBonusObject.position == bonusToDelete.position)
				{
					armorPositions.RemoveAt(i);
					return;
				}
			}
		}
		else if ((bonusToDelete.tag == "QuadRespawnPoint") || (bonusToDelete.tag == "InvulRespawnPoint") || (bonusToDelete.tag == "TaranRespawnPoint"))
		{
			for (i = 0; i < fitchesPositions.length; i++)
			{
				curStoredBonusObject = fitchesPositions[i] as Transform;
				if (curStoredBonusObject.position == bonusToDelete.position)
				{
					fitchesPositions.RemoveAt(i);
					return;
				}
			}
		}
		else
		{
			// Any other tag is left to each enabled bot's RefreshBonusObjects.
			BaseAI curBotAI = null;
			for (i = 0; i < enemysArray.length; i++)
			{
				GameObject curBotObject = enemysArray[i] as GameObject;
				curBotAI = (BaseAI) curBotObject.GetComponent(typeof(BaseAI));
				
				if (curBotAI.enabled)
				{
					curBotAI.RefreshBonusObjects(bonusToDelete);
				}
			}
		}
	}
	
	/// <summary>
	/// Each call replaces all three lists with what the scene holds now, then lets each enabled bot
	/// rescan through FindBonusObjects.
	/// </summary>
	public virtual void createBonusesPositions()
	{
		int i = 0;
		
		GameObject[] healthBonuses = GameObject.FindGameObjectsWithTag("HealthRespawnPoint");
	
		// The array is sized up front and filled by index.
		healthPositions = new UnityScript.Lang.Array(healthBonuses.Length);
		i = 0;
		
		foreach (GameObject curHealth in healthBonuses)
		{
			healthPositions[i++] = curHealth.transform;
		}
		
		GameObject[]  armorBonuses = GameObject.FindGameObjectsWithTag("ArmorRespawnPoint");
	
		armorPositions = new UnityScript.Lang.Array(armorBonuses.Length);
		i = 0;
		
		foreach (GameObject curArmor in armorBonuses)
		{
			armorPositions[i++] = curArmor.transform;
		}

		UnityScript.Lang.Array bonuses = new UnityScript.Lang.Array();

		// Entries come in the order quad, Taran, invulnerability.
		bonuses = bonuses.Concat(GameObject.FindGameObjectsWithTag("QuadRespawnPoint"), GameObject.FindGameObjectsWithTag("TaranRespawnPoint"), GameObject.FindGameObjectsWithTag("InvulRespawnPoint"));

		fitchesPositions = new UnityScript.Lang.Array(bonuses.length);
		i = 0;

		foreach (GameObject fitches in bonuses)
		{
			fitchesPositions[i++] = fitches.transform;
		}
		
		BaseAI curBotAI = null;
		
		for (i = 0; i < enemysArray.length; i++)
		{
			GameObject curBotObject = enemysArray[i] as GameObject;
			curBotAI = (BaseAI) curBotObject.GetComponent(typeof(BaseAI));
			
			if (curBotAI.enabled)
			{
				curBotAI.FindBonusObjects();
			}
		}
	}
	
	/// <summary>
	/// Meant to be started as a coroutine; it ends once a level load begins. Bots with an inactive
	/// body are skipped, and so are bots whose isWorking is set, until a later frame.
	/// </summary>
	public virtual IEnumerator MainLoop()
	{
		BaseAI enemyAI = null;
		GameObject enemyObject = null;
		BallHealthSystem enemyHealthSystem = null;

		while (!Application.isLoadingLevel)
		{			
			if (!isPausing)
			{
				for (int i = 0; i < enemysArray.length; i++)
				{
					enemyObject = enemysArray[i] as GameObject;
					enemyHealthSystem = (BallHealthSystem)  enemyObject.GetComponent(typeof(BallHealthSystem));

					if (!enemyHealthSystem.bodyObject.active)
					{
						continue;
					}

					enemyAI = (BaseAI) enemyObject.GetComponent(typeof(BaseAI));
					
					if (!enemyAI.isWorking) enemyAI.EnemyLoop();
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Same walk as MainLoop, but each bot runs DominationEnemyLoop.
	/// </summary>
	public virtual IEnumerator DominationMainLoop()
	{
		BaseAI enemyAI = null;
		GameObject enemyObject = null;
		BallHealthSystem enemyHealthSystem = null;

		while (!Application.isLoadingLevel)
		{
			if (!isPausing)
			{
				for (int i = 0; i < enemysArray.length; i++)
				{
					enemyObject = enemysArray[i] as GameObject;
					enemyHealthSystem = (BallHealthSystem)  enemyObject.GetComponent(typeof(BallHealthSystem));

					if (!enemyHealthSystem.bodyObject.active)
					{
						continue;
					}

					enemyAI = (BaseAI) enemyObject.GetComponent(typeof(BaseAI));
					
					if (!enemyAI.isWorking) enemyAI.DominationEnemyLoop();
				}
			}
			
			yield return null;
		}
	}
	
	// Overridden by AIManager (offline bots) and NetAIManager (network bots); the base has none.
	public virtual GameObject InstantiateNewEnemy()
	{
		return null;
	}
	
	/// <summary>
	/// Base defaults: targeting and naming return null, initialization does nothing,
	/// GetNextComplexity gives EASY_BOT and CreateBotsInCount ends at once.
	/// </summary>
	public virtual Transform findClosestBotTo(Vector3 pos, int teamNumber)
	{
		return null;
	}
	
	public virtual Transform findClosestNextBot(Vector3 pos, float radiusForTargeting, Transform currentTarget, bool isCW, int teamNumber)
	{
		return null;
	}
	
	public virtual string BotNewName(int botNumber, BOT_COMPLEXITY_TYPES botComplexity)
	{
		return null;
	}
	
	public virtual string BotNewName(BOT_COMPLEXITY_TYPES botComplexity)
	{
		return null;
	}
	
	public virtual void CommonBotInitialization(GameObject cur, int botNumber)
	{
	}
	
	public virtual void CommonBotInitialization(GameObject cur)
	{
	}
	
	public virtual BOT_COMPLEXITY_TYPES GetNextComplexity(int botNumber)
	{
		return BOT_COMPLEXITY_TYPES.EASY_BOT;
	}
	
	public virtual IEnumerator CreateBotsInCount(int botsCount, NetworkManager NM, int redBots, int blueBots)
	{
		yield break;
	}
	
	public virtual void Main() {}
}
