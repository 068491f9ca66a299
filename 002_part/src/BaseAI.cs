/*
 * Drives a bot character each frame: EnemyLoop, or DominationEnemyLoop in domination games,
 * switches on the integer AIState (0 patrol, 1 attack, 2 pursue, 3 walk a path to a bonus, 4
 * attack while walking that path) and moves, turns and fires to match. Movement has two channels:
 * MoveTowards and SimpleMoveTo drive the CharacterController, while Translation coroutines lerp
 * the transform between round points taken from aStarAlgorythm.pathList, and
 * flagOfStopingTranslation marks when a step has ended. Paths are requested by queuing
 * BaseAStarRequest objects. Bonuses are scored by need divided by graph distance from
 * currentClosestPoint. Initialize must run before the loops, because it creates ballsShootingMe
 * and fetches the health and domination components.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class BaseAI : MonoBehaviour
{
	/// <summary>
	/// Movement speed, set from GamePlayOptions.BotMoveSpeed in Initialize; used as units per
	/// second by SimpleMove and as the speed passed to Translation.
	/// </summary>
	public float speed;
	/// <summary>
	/// Slerp factor per second: each frame RotateTowards and MoveTowards move this fraction times
	/// deltaTime of the way to the wanted facing.
	/// </summary>
	public float rotationSpeed = 6.0f;
	
	/// <summary>
	/// In state 4 the bot drops back to state 3 once the target is farther than this;
	/// IsNecessaryRetreatMove uses half of it as the partner distance.
	/// </summary>
	public float attackRange = 40;
	public float shootAngle = 4;
	public float dontComeCloserRange = 10;
	
	/// <summary>
	/// Arrival distance for waypoints in patrol and for path points in state 3; Initialize sets it
	/// to 1.
	/// </summary>
	public float pickNextWaypointDistance;
	
	public float deltaTimeBetweenShoots = 0.7f;
	
	//target to attack
	public Transform target;
	
	//player weapon component
	public WeaponScript playerWeapon;
	
	/// <summary>
	/// Seconds a bot will keep searching for a player.
	/// </summary>
	public float timeOutOfSearchingPlayer = 10;
	
	/// <summary>
	/// Height added to every round point before the transform is lerped there, so the body ends
	/// above the point rather than at its level.
	/// </summary>
	public float deltaYBetweenRoundPoint = 0.3f;
	
	public bool showDebugInfo = false;
	
	/// <summary>
	/// True only while EnemyLoop or DominationEnemyLoop is running its body.
	/// </summary>
	public bool isWorking = false;
	
	protected BaseAIManager aiManager;
	
	public PointScript currentClosestPoint;
	/// <summary>
	/// Cycles 0, 1, 2, 0 in the loops, so changeClosestPoint runs on every third call.
	/// </summary>
	public int changingClosestPointRate = 0;
	
	public AutoWayPoint curWayPoint;
	
	//interval between shots
	public float currentIntervalBetweenShoots;
	
	//bot character
	protected CharacterController Character;
	/// <summary>
	/// Time.time of the last accepted StopTranslationForTeleport call, used to allow at most one
	/// per three seconds.
	/// </summary>
	protected float stopTranslationTimer = 0;
	
	/// <summary>
	/// The waypoint left most recently, so that PickNextWaypoint avoids turning straight back.
	/// </summary>
	protected AutoWayPoint lastVisitedWayPoint;
	
	/// <summary>
	/// State of the switch in EnemyLoop and DominationEnemyLoop; 0 to 4 are handled there.
	/// </summary>
	public int AIState = 0;
	// AIState values in which the bot has its target in sight: attacking it (1), or walking a
	// path to a bonus while shooting at it (4).
	public const int ATTACK_PLAYER_MODE = 1;
	/// <summary>
	/// SearchForBonus and FindNearestHealthBox only act below state 3, so this state and state 3
	/// never start a new bonus search.
	/// </summary>
	public const int BEFORE_ATTACK_TRY = 4;
	
	public BOT_COMPLEXITY_TYPES BotComplexity;
	
	/// <summary>
	/// Written only through changeLastVisiblePositionTo.
	/// </summary>
	protected Vector3 lastVisiblePlayerPosition;
	
	/// <summary>
	/// Countdown that an easy bot's giveUpMyTarget decrements each frame; it gives up once the
	/// value falls below zero.
	/// </summary>
	protected float searchPlayerTimeout = 0;
	/// <summary>
	/// Hard-bot timer in giveUpMyTarget: the strength comparison runs when it goes below zero and
	/// then resets it to one second.
	/// </summary>
	protected float calculateBotStrongTimer = 0;
	
	/// <summary>
	/// Weapon and ammo pickups for this bot, filled by FindBonusObjects, extended by AddBonusObject
	/// and pruned by RefreshBonusObjects.
	/// </summary>
	protected Array ammoPositions = null;

	protected float currentNeedingFunctionValue = 0f;
	
	/// <summary>
	/// The bonus chosen by SearchForBonus or FindNearestHealthBox; states 3 and 4 stop following
	/// the path when it becomes null.
	/// </summary>
	public Transform targetBonus = null;

	protected bool flagIsLowAmountForBonus;
	
	//for optomization
	protected int seeTargetPFInPatrol;
	/// <summary>
	/// Calls per second for the repeated CanSeeTarget invoke; the loops reschedule it with period 1
	/// / value, so 4 gives 0.25 seconds.
	/// </summary>
	protected int seeTargetPFInAttackPlayer;
	protected int seeTargetPFInSearchPlayer;
	
	public BaseAStarResult aStarAlgorythm = null;
	
	public Vector3 currentRoundPoint = new Vector3(0,0,0); 
	//0 - NONE
	//1 - START
	//2 - FINDPATH
	//3 - FINISH
	//4 - FIND PATH TO even when we only rotate around and we cant hit pnly beacuse we aren't on the same Y coordinate
	public int RoundingState = 0;
	/// <summary>
	/// Start and end positions plus rate and parameter for a lerp; none of the methods in this
	/// class read or write these.
	/// </summary>
	protected Vector3 nextRoundPoint = new Vector3(0,0,0);
	
	protected Vector3 translationStartPos = new Vector3(0,0,0);
	protected Vector3 translationEndPos = new Vector3(0,0,0);
	protected float translationRate = 0;
	protected float translationParametr = 0;
	
	/// <summary>
	/// True from RealStartTurningMovement until RoundingMove finishes state 3; while set,
	/// StartStraif does nothing and retreat is suppressed.
	/// </summary>
	public bool startTurningMovement = false;
	/// <summary>
	/// False while a Translation coroutine is moving the body and true once it ends or is cut
	/// short; path walkers wait on it before taking the next point.
	/// </summary>
	public bool flagOfStopingTranslation = false;
	
	protected float parametrForFU;
	protected float rateForFU;
	protected Vector3 endPosForFU;
	protected Vector3 startPosForFU;
	
	/// <summary>
	/// Start point of the ray in CanIMoveToPosition.
	/// </summary>
	public Transform pointOfBottomSee = null;
	
	/// <summary>
	/// Offline this holds the Transforms of those firing at the bot; in network games the RPC
	/// handlers store NetworkViewIDs here instead.
	/// </summary>
	public Array ballsShootingMe;
	
	protected BaseInfoForDomination dominationInfo = null;
	
	/// <summary>
	/// Seconds since the last domination decision; DominationEnemyLoop adds deltaTime and compares
	/// it with DominationManager.MakeDecisionRate.
	/// </summary>
	protected float dominationMakeDecisionRate = 0;
	
	/// <summary>
	/// Holds health, armor and booster flags used by the bonus scoring; fetched in Initialize.
	/// </summary>
	public BallHealthSystem healthComponent;
	
/*************************
  * DOMINATION FIELDS
  *************************/
	public Transform taranTarget = null;
	
	/*************************
	  * END DOMINATION FIELDS
	  *************************/
	
	/*************************
  * Straifing Fields
  *************************/	
	protected bool isStraifing = false;
	/// <summary>
	/// Strafe clock; the sideways offset is sin(straifingTimer * StraifFrequencyForHardBot).
	/// </summary>
	protected float straifingTimer = 0;
	/// <summary>
	/// Sideways offset of full length StraifRadiusForHardBot; the strafe moves between base minus
	/// and base plus this vector.
	/// </summary>
	protected Vector3 straifRightVector = new Vector3(0, 0, 0);
	protected Vector3 straifLeftVector = new Vector3(0, 0, 0);
	/// <summary>
	/// Position the strafe swings around, reset to the bot's position each time SetStraifPositions
	/// succeeds.
	/// </summary>
	protected Vector3 straifBasePosition = new Vector3(0, 0, 0);
	/*************************
	  * End Straifing Fields
	  *************************/
	
	public bool drawPathLines = false;		
	
	//parametr 36.3. To see description look to 3.docx
	public virtual float getEstimationForBonus(Transform bonusTrans) {
		// Scores one pickup as need divided by the graph distance NAiMi; SearchForBonus picks the
		// highest score. With AIKoefHealth 2, health 50% and NAiMi 10, D = 2 / (0.5 + 0.5) / 10 =
		// 0.2.
		BonusLogic bonusComponent = (BonusLogic) bonusTrans.gameObject.GetComponent(typeof(BonusLogic));
		
		float NAiMi; 
		
		NAiMi = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(currentClosestPoint.ID, bonusComponent.associatedRoundPoint.ID);
		
		float D = 0;
		
		if (bonusTrans.tag == "HealthRespawnPoint") {
			// The 0.5 added to health percent keeps the divisor positive at zero health, so an
			// empty bot scores 2 * coefficient / NAiMi rather than dividing by zero.
			D = GamePlayOptions.AIKoefHealth / (healthComponent.getHealthPercents() + 0.5f)  / NAiMi;
		}
		else if (bonusTrans.tag == "ArmorRespawnPoint") {
			D = GamePlayOptions.AIKoefArmor / (healthComponent.getArmorPercents() + 1.0f) / NAiMi;
		}
		else if (bonusTrans.tag == "TaranRespawnPoint") {
			// A booster already held halves its score instead of removing it; isNotNeccessaryBonus
			// is what filters held boosters out.
			D = GamePlayOptions.AIKoefTaran / (healthComponent.hasTaran ? 2 : 1)  / NAiMi;
		}
		else if (bonusTrans.tag == "QuadRespawnPoint") {
			D = GamePlayOptions.AIKoefQuad / (playerWeapon.hasQuad ? 2 : 1) / NAiMi;
		}	
		else if (bonusTrans.tag == "InvulRespawnPoint") {			
			D = GamePlayOptions.AIKoefInvul / (healthComponent.hasInvul ? 2 : 1) / NAiMi;			
		}				
		else {					
			// Weapon types start at 1, hence the -1 into WeaponPower; Kw rises linearly with that
			// weapon's power.
			float kw = GamePlayOptions.WeaponPower[bonusComponent.weaponType - 1];
				
			float Kw = GamePlayOptions.AIK1Weapon + GamePlayOptions.AIK2Weapon*kw;
		
			D = Kw / (playerWeapon.getAmmoPercent(bonusComponent.weaponType) + 1) / NAiMi;
		}
																		
		return D;
	}
	
	/// <summary>
	/// True when picking the bonus up would give nothing, so searchInBonusArray drops it; an ammo
	/// pickup counts as unneeded only when its ammo percent equals exactly 1.
	/// </summary>
	public virtual bool isNotNeccessaryBonus(Transform bonusTrans) {
		bool isNotNeccessary = false;
		
		if (bonusTrans.tag == "HealthRespawnPoint") {
			isNotNeccessary = healthComponent.isHealthMaximum();
		}
		else if (bonusTrans.tag == "ArmorRespawnPoint") {
			isNotNeccessary = healthComponent.isAmmoMaximum();
		}
		else if (bonusTrans.tag == "InvulRespawnPoint") {			
			isNotNeccessary = healthComponent.hasInvul;
		}
		else if (bonusTrans.tag == "TaranRespawnPoint") {			
			isNotNeccessary = healthComponent.hasTaran;
		}		
		else if (bonusTrans.tag == "QuadRespawnPoint") {			
			isNotNeccessary = playerWeapon.hasQuad;
		}				
		else {
			BonusLogic bonusComponent = (BonusLogic) bonusTrans.gameObject.GetComponent(typeof(BonusLogic));
			isNotNeccessary = playerWeapon.getAmmoPercent(bonusComponent.weaponType) == 1;
		}
		
		return isNotNeccessary ;
	}
	
	//search for bonus item.
	public virtual void SearchForBonus() {
		//not search for bonus when player near or when taran booster
		if( AIState < 3 && !healthComponent.hasTaran) {
			// In attack state, a non-zero complexity bot keeps fighting instead: for example with
			// 60 health against 45, 60 - 10 = 50 > 45, so it returns.
			if(AIState == 1 && target != null && BotComplexity > 0) {
				BallHealthSystem targetHealth = (BallHealthSystem) target.GetComponent(typeof(BallHealthSystem));
				if(healthComponent.healthPoints - 10 > targetHealth.healthPoints)
					return;
				
				// A hard bot also stays in the fight when its best active weapon is at least as
				// high as the target's.
				if(BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT && healthComponent.playerWeapon.getHighestActiveWeapon() >= targetHealth.playerWeapon.getHighestActiveWeapon() )
					return;
			}
			
			Array allBonusObjects = new Array();
			// One combined list of booster, health, this bot's ammo and armor pickups; it is a new
			// Array, so the filtering below does not touch the manager's lists.
			allBonusObjects = allBonusObjects.Concat(aiManager.fitchesPositions, aiManager.healthPositions, ammoPositions, aiManager.armorPositions);

			Transform[] bonusArray = searchInBonusArray(allBonusObjects);
			
			if(bonusArray.Length == 0) return;
		
			// Starting at negative infinity means the first scored bonus always replaces the
			// default.
			float currentNFValue = float.NegativeInfinity;
			
			Transform nearestOne;
			nearestOne = bonusArray[0];				
			
			foreach (Transform current in bonusArray) {								
				 float tv = getEstimationForBonus(current);
				 if (tv > currentNFValue) {
					 currentNFValue = tv;
				 	 nearestOne = current;
				 }													 			
			}					
			
			if(nearestOne != null) {
				targetBonus = nearestOne;
				var bonusLog = (BonusLogic) nearestOne.gameObject.GetComponent("BonusLogic");
				// The bot keeps its current state here; the path result arrives through the A*
				// queue.
				FindPathToBonus(bonusLog.associatedRoundPoint);		
			}
		}
	}
	
	//removes missing and unneeded bonuses from the array, then keeps only those in the bot's radius
	public virtual Transform[] searchInBonusArray(Array bonusAr) {
		// Index advances only when an item is kept, because RemoveAt shifts the next item into
		// slot i.
		for (int i = 0; i < bonusAr.length;) {
			var current = (Transform) bonusAr[i];
						
			if(current == null || isNotNeccessaryBonus(current)) {
				bonusAr.RemoveAt(i);
				continue;
			}
			else i++;
		}
		
		
		// Hard bots see every remaining bonus regardless of distance.
		if(BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT)
			return (Transform[]) bonusAr.ToBuiltin(typeof(Transform));
		
		// Any complexity other than easy or medium leaves the radius at 0, and then no bonus
		// passes the distance test below.
		float radius = 0;
		
		//find bonus colliders in radius that depends from botComplexity
		switch (BotComplexity) {
		case BOT_COMPLEXITY_TYPES.EASY_BOT:
			radius = GamePlayOptions.radiusForEasyBot;
			break;
		case BOT_COMPLEXITY_TYPES.MEDIUM_BOT:
			radius = GamePlayOptions.radiusForMediumBot;
			break;
		};
		
		Array visibleBonuses = new Array();
		
		foreach (var cur in bonusAr) {
			var current = (Transform) cur;
			
			if(current == null) //sometimes its possible when one of bonus became unvisible(for example by sandbagging)
			{
				// Rebuilds the manager's positions and stops scanning, so this call returns only
				// the bonuses accepted before the null entry.
				aiManager.createBonusesPositions();
				break;
			}
			// Distance is measured in the horizontal plane, so pickups on other floors directly
			// above count as near.
			if(BaseAStarAlgorythm.DistanceIn2D(this.transform.position, current.position) >= radius)
				continue;
			else visibleBonuses.Add(current);
			
			
		}
		
		return (Transform[]) visibleBonuses.ToBuiltin(typeof(Transform));
	}
	
	//N1.5
	public virtual float needingFunction(float koefficient, Vector3 bonusPos, float percents) {
		float rez;
		
		// A full bonus (percents 1) is worth nothing, and with no target the fixed value 2 is
		// returned. Otherwise, with koefficient 1, target distance 20, bonus distance 5 and
		// percents 0.5, rez = 20 / 2.5 = 8.
		if(percents == 1) rez = 0;
		else if(target == null)
			rez = 2f;
		else {
			float b = Vector3.Distance(this.transform.position, target.position);
			float o = BaseAStarAlgorythm.DistanceIn2D(this.transform.position, bonusPos);
		
			rez = (koefficient * b) / (o * percents);
		}
		
		return rez;
	}
	
	//N1.5
	public static DominationSearchResult updateDominationResult(DominationSearchResult result, float estimation, int DomState, Transform @object) {
		DominationSearchResult res = result;
		
		if(@object == null) return res;
			
		if (res == null) {
			res = new DominationSearchResult();
			res.estimation = float.NegativeInfinity;
		}

		if(estimation > res.estimation) {
			res.estimation = estimation;
			res.transform = @object;
			res.DomAIState = DomState;						
		}
		
		return res;
	}		
	
	/// <summary>
	/// Domination scoring: need is 1 minus the current percent, scaled by a DominationManager
	/// constant and divided by graph distance. With k4 = 4, health 25% and NAiMi 10, E = 4 * 0.75 /
	/// 10 = 0.3.
	/// </summary>
	public virtual float getEstimationForBonusInDomination(BonusLogic bonusComponent) {
		float NAiMi = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(currentClosestPoint.ID, bonusComponent.associatedRoundPoint.ID); 
		
		float E = 0;
		
		if (bonusComponent.gameObject.tag == "HealthRespawnPoint") {
			E = (DominationManager.k4 * (1 - healthComponent.getHealthPercents())) / NAiMi;
		}
		else if (bonusComponent.gameObject.tag == "ArmorRespawnPoint") {
			E = (DominationManager.k5 * (1 - healthComponent.getArmorPercents())) / NAiMi;
		}
		else if (bonusComponent.gameObject.tag == "TaranRespawnPoint" || 
				 bonusComponent.gameObject.tag == "QuadRespawnPoint" ||
				 bonusComponent.gameObject.tag == "InvulRespawnPoint") {
			// Boosters get a flat score that depends only on distance.
			E = DominationManager.k9 / NAiMi;
		}
		else {					
			var ammoKoef = 1.0f; //for pistol and land missile
			// Pickups with these ammo tags count half as much as the others.
			if(	bonusComponent.gameObject.tag == "TommyGunAmmoRespawnPoint" || 
				bonusComponent.gameObject.tag == "ShortgunAmmoRespawnPoint" || 
				bonusComponent.gameObject.tag == "gGunAmmoRespawnPoint" ||
				bonusComponent.gameObject.tag == "RocketAmmoRespawnPoint" || 
				bonusComponent.gameObject.tag == "AcidAmmoRespawnPoint" || 
				bonusComponent.gameObject.tag == "GraviAmmoRespawnPoint") ammoKoef = 0.5f;
			
			int weaponN = bonusComponent.weaponType;
			
			// The favourite weapon's ammo uses k6 and other weapons' ammo uses k7.
			if(weaponN == playerWeapon.favouriteWeapon) E = ammoKoef * DominationManager.k6 * (1 - playerWeapon.getAmmoPercent(weaponN)) / NAiMi;
			else  E = ammoKoef * DominationManager.k7 * (1 - playerWeapon.getAmmoPercent(weaponN)) / NAiMi;
		}
		
		
		return E;
	}
	
	//N1.5
	//search the best bonus for bot ( ammo, health, armor and boosters )
	public virtual DominationSearchResult DominationSearchForBonus() {
		// Stays null when no candidate remains after filtering; callers must handle that.
		DominationSearchResult res = null;
		
		float currentEstimation = 0;
		
		BonusLogic bonusComponent = null;

		Array allBonusObjects = new Array();
		allBonusObjects = allBonusObjects.Concat(aiManager.fitchesPositions, aiManager.healthPositions, ammoPositions, aiManager.armorPositions);

		Transform[] bonusArray = searchInBonusArray(allBonusObjects);
		
		foreach (var cur in bonusArray) {					
			if(cur != null) { 
				bonusComponent = (BonusLogic) cur.gameObject.GetComponent(typeof(BonusLogic));			
				currentEstimation = getEstimationForBonusInDomination(bonusComponent);
			
				// State 0 is stored for every bonus candidate.
				res = updateDominationResult(res, currentEstimation, 0, cur.transform);		
			}			
		}
		
		return res;
	}		
	
	//we move to the box only in patrol mode
	public virtual Transform FindNearestHealthBox(Array healthPositions) {
		// In normal games only states 0 to 2 may head for a box; domination games always get the
		// nearest box back.
		if(!GamePlayOptions.isDominationGame && AIState > 2 ) return null;
	
		BonusLogic currentComponent = null;
				
		// A null list means all health boxes; StartRetreatMove passes a filtered list instead.
		if(healthPositions == null)
			healthPositions = aiManager.healthPositions;
		
			// Linear search for the smallest straight-line distance; ties keep the earlier box. An
			// empty list skips everything and returns null.
			if(healthPositions.length > 0) {
				var minNumber = 0;
				
				var curHP = (Transform) healthPositions[0];				
				var currentMinValue = Vector3.Distance(this.transform.position, curHP.position);				
							
				for (var i = 1; i < healthPositions.length; i++) {
					curHP = (Transform) healthPositions[i];
					
					var temphhh = Vector3.Distance(this.transform.position, curHP.position);							
					if (temphhh < currentMinValue )
					{	
						minNumber = i;
						currentMinValue = temphhh;
					}
						
				}					
					
				var nearestOne = (Transform) healthPositions[minNumber];
				
				// Domination callers only get the Transform; no path is requested and targetBonus
				// is not set.
				if(GamePlayOptions.isDominationGame) return nearestOne;
				
				targetBonus = nearestOne;
				currentComponent = (BonusLogic) nearestOne.gameObject.GetComponent("BonusLogic");
			
				FindPathToBonus(currentComponent.associatedRoundPoint);
			}
			
			return null;
	}
	
	public virtual bool CanSeeTargetFromPosition(Vector3 newPos, Transform target) {
		var layerMask = 1792;		//Ignore Ball-AI
		layerMask = ~layerMask;			
		
		RaycastHit hitInfo;		
		// True when the line to the target is clear, or when the reported hit point is exactly the
		// origin.
		if(!Physics.Linecast(newPos, target.position, out hitInfo, layerMask) || hitInfo.point == Vector3.zero) {
			return true;
		}
		
		
		
		return false;		
	}
	
	public virtual bool CanIMoveToPosition(Vector3 targetPosition) {
		int layerMask = 1536;		//Ignore AI - bots
		layerMask = ~layerMask;			
		
		RaycastHit hitInfo;				
		// Same test as CanSeeTargetFromPosition but with its own mask and starting from
		// pointOfBottomSee.
		if(!Physics.Linecast(pointOfBottomSee.position, targetPosition, out hitInfo, layerMask) 
			|| hitInfo.point == Vector3.zero) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Variant of CanIMoveToPosition that takes the start point as an argument.
	/// </summary>
	public virtual bool CanIMoveToPositionFromPosition(Vector3 targetPosition, Vector3 fromPosition) {
		int layerMask = 1536;		//Ignore AI - bots
		layerMask = ~layerMask;			
		
		RaycastHit hitInfo;				
		if(!Physics.Linecast(fromPosition, targetPosition, out hitInfo, layerMask) 
			|| hitInfo.point == Vector3.zero) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds horizontal unit vectors at right angles to the facing: right = (1, 0, -fx/fz), whose
	/// dot product with (fx, fz) is fx - fx = 0. Facing (0, 0, 1) gives right (1, 0, 0) and left
	/// (-1, 0, 0); when fz is 0 the z-axis is used, so facing (1, 0, 0) gives right (0, 0, -1).
	/// </summary>
	public virtual bool SetStraifPositions() {
		Vector3 leftVector = Vector3.zero;
		Vector3 rightVector = Vector3.zero;
		
		Vector3 botDirection = transform.TransformDirection(Vector3.forward);
		
		//we create the perpendicular to bot direction left and right vectors
		//BAD WAY, 2 pass
		if(botDirection.z != 0) {
			rightVector.x = 1f;
			rightVector.z = - botDirection.x / botDirection.z;
			
			leftVector.x = -1.0f;
			leftVector.z = botDirection.x / botDirection.z;
		}
		else {
			rightVector.x = 0;
			rightVector.z = -1 * Mathf.Sign(botDirection.x);

			leftVector.x = 0;
			leftVector.z = 1 * Mathf.Sign(botDirection.x);
		}		

		rightVector.Normalize();
		leftVector.Normalize();
		
		int layerMask = 1536;		//Ignore AI - bots
		layerMask = ~layerMask;

		// If either side is blocked within the strafe radius, the bot circles round the target
		// instead and false is returned.
		if(Physics.Raycast(transform.position, rightVector, GamePlayOptions.StraifRadiusForHardBot, layerMask) || 
		   Physics.Raycast(transform.position, leftVector,  GamePlayOptions.StraifRadiusForHardBot, layerMask)) {
			StartTurningMovement();
			return false;
		}
		
		
		// Only the right vector is stored; the sine in EnemyLoop runs from -1 to 1, so the strafe
		// covers both sides.
		straifRightVector = rightVector * GamePlayOptions.StraifRadiusForHardBot;
		straifBasePosition = transform.position; 
		
		return true;
	}
	
	public virtual void StartStraif() {
		// No strafing while a circling move is under way.
		if(startTurningMovement) return;
	
		if(SetStraifPositions())
			isStraifing = true;
	}
	
	public virtual void RotateTowards(Vector3 pos) {
		Vector3 translation = pos - this.transform.position;
		
		//BADFix bot rotate
		translation.y = 0;		
		
		translation.Normalize();
		
		// Within 3 degrees the bot counts as facing the point and does not turn.
		if(Mathf.Abs(Vector3.Angle(transform.forward, translation)) < 3) return;

		if(translation == Vector3.zero) return ;

		this.transform.rotation = Quaternion.Slerp(transform.rotation,
    				Quaternion.LookRotation(translation),
    				rotationSpeed * Time.deltaTime);
    	
    	// Keeps only the yaw so the body never pitches or rolls.
    	transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}
	
	//move to position pos;
	//changes bot euler angles and moves him forward 
	public virtual void MoveTowards(Vector3 position) {
		var translation = new Vector3();
		
		translation = position - this.transform.position;
		translation.y = 0;
		
		this.transform.rotation = Quaternion.Slerp(transform.rotation,
    				Quaternion.LookRotation(translation),
    				rotationSpeed * Time.deltaTime);
    	
    	transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		
		var direction = transform.TransformDirection(Vector3.forward);		
		translation =  direction * speed;
		
		// SimpleMove takes a speed per second and applies gravity itself, so this runs once per
		// frame with no deltaTime factor.
		Character.SimpleMove(translation);
	}
	
	public virtual void setFlagOfTranslationToTrue() {
		flagOfStopingTranslation = true;
	}
	
	//moves body and sets a var when it has moved(flagOfStopingTranslation)
	public virtual IEnumerator Translation(Transform thisTransform, Vector3 endPos, float value) {		
		// The flag is cleared before the nested coroutine starts; otherwise its loop would exit at
		// once. StartCoroutine runs the nested one up to its first yield, so callers see false as
		// soon as this call returns.
		flagOfStopingTranslation = false;
		yield return StartCoroutine(Translation(thisTransform,thisTransform.position, endPos, value));		
	}
	
	//moves body and sets a var when it has moved(flagOfStopingTranslation)
	public virtual IEnumerator Translation(Transform thisTransform, Vector3 startPos, Vector3 endPos, float value) {
						
		// rate = speed / distance, so the lerp takes distance / speed seconds: 6 units at speed 3
		// take 2 seconds.
		float rate = 1.0f / Vector3.Distance(startPos, endPos) * value;
		float t = 0;				
		// Setting flagOfStopingTranslation from outside ends the move early and leaves the body
		// where it is.
		while(t < 1.0f && !flagOfStopingTranslation) {
			t+= Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}
		
		// Snaps to the exact end only after a full run; an interrupted move keeps its last lerped
		// position.
		if(t >= 1.0f)
			transform.position = endPos;
		
		// Signals waiting loops such as MoveByPathList and the state 4 branch that the next step
		// may start.
		flagOfStopingTranslation = true;
	}
	
	//moves bot to position with simple speed(no need to rotate before) ( just to writing less :) ) 
	public virtual void SimpleMoveTo(Vector3 pos) {
		// Moves straight at the point without turning, unlike MoveTowards.
		Vector3 direction = pos - transform.position;
		direction = direction.normalized * speed;
		
		Character.SimpleMove(direction);
	}
	
	//IsNecessaryRetreatMove
	//we spot out of a ligne that connects 2 balls shooting me(my healthpoints would be 
	//subtracted faster)
	public virtual bool IsNecessaryRetreatMove() {
		if(!NetworkOptions.isNetworkGame) {
			// Offline only: inactive shooters are pruned, advancing the index only when an entry
			// is kept.
			for(var i = 0; i < ballsShootingMe.length;) 
			{
				var curBullet = (Transform) ballsShootingMe[i];
				if(curBullet.gameObject.active == false) //its possible that someone can delete his bullets, without notiffiing this bot
					ballsShootingMe.RemoveAt(i);
				else
					i++;
			}	
		}
		
		// Retreat needs two or more shooters, an attacking state (1 or 4) and no circling move
		// under way.
		var retreatMoveCondition = (ballsShootingMe.length > 1 && (AIState == 1 || AIState == 4)  &&
				!startTurningMovement);
		
		// Outside domination and team games the raw condition decides.
		if(!GamePlayOptions.isDominationGame && !GamePlayOptions.isTeamDeathmatch)
			return retreatMoveCondition;

		//always retreat for hard bot
		if(BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT )
			return retreatMoveCondition;
	
		// Team bots stay when any partner is within half the attack range, for example inside 20
		// units when attackRange is 40.
		if(retreatMoveCondition) {
			var myPartners = (Array) GetMyPartners();
		
			//no retreat when a partner is closer than half of the attack range
			foreach(var curMyPartner in myPartners) {
				GameObject currentPartner = (GameObject) curMyPartner;
				if(Vector3.Distance(currentPartner.transform.position, transform.position) < 0.5f*attackRange)
					return false;
			}						
			
			return true;
		}			
									
		return false;
	}
	
	public virtual void StartRetreatMove() {
		// In state 4 the bonus path is dropped and the current step is stopped so the retreat can
		// take over.
		if(AIState == 4) {
			aStarAlgorythm.pathList.Clear();
			flagOfStopingTranslation = true;			
		}
		
		// In network games the list holds NetworkViewIDs, so the line geometry below is not used;
		// the bot just heads for the nearest health box.
		if(NetworkOptions.isNetworkGame) {				
			ballsShootingMe.Clear();

				FindNearestHealthBox(null);
			
			return;
		}
		
		Transform p0 = (Transform) ballsShootingMe[0];
		
		float x1 = p0.position.x;
		float y1 = p0.position.z;
				
		p0 = (Transform) ballsShootingMe[1];
		
		float x2 = p0.position.x;
		float y2 = p0.position.z;		
		
		// Line through the first two shooters on the ground plane, z = k x + (y1 - k x1); c is
		// that line's z at the bot's x. Shooters at (0, 0) and (2, 2) give z = x; a bot at (1, 3)
		// has c = 1 <= 3, so it is on the upper side.
		var k = (y2 - y1)/(x2 - x1);
		var c = transform.position.x*k + y1 - x1*k;
		
		var isUpper = false;
		
		if(c <= transform.position.z) 
			isUpper = true;

		Array neededPoints = new Array();
		
		for(var i=0; i < aiManager.healthPositions.length; i++) {
			var HP = (Transform) aiManager.healthPositions[i];
			
			c = HP.position.x * k + y1 - x1*k;
			
			// Keeps health boxes on the bot's own side of the line, so the retreat does not cross
			// the line between the shooters.
			if(c <= HP.position.z && isUpper || c > HP.position.z && !isUpper)
				neededPoints.Add(HP);
		}
		
		// The list is cleared so the retreat is not triggered again by the same shooters.
		ballsShootingMe.Clear();
		
		FindNearestHealthBox(neededPoints);
	}
		
	/********************************
	  * WeaponScript CODE 
	  ********************************/
	public virtual void weaponMakeDecision() {
		playerWeapon.makeDecision();
	}
	/********************************
	  * END WeaponScript CODE 
	  ********************************/

	/********************************
	  * BaseAi CODE 
	  ********************************/	
   public virtual void NetAddToAtackingMe(Transform newBall) {
   		// Every peer gets the call, but only the owner's copy records the shooter.
   		networkView.RPC("RPCAddToAtackingMe", RPCMode.All, newBall.networkView.viewID);
   }
	
   [RPC]
   public virtual void RPCAddToAtackingMe(NetworkViewID ballNVID) {
       if (networkView.isMine) {
			ballsShootingMe.Add(ballNVID);
       }
   }
   
   /**********************************
   	 * Offline code of BaseAI
   	 */
   public virtual void AddToAtackingMe(Transform newBall) {
		ballsShootingMe.Add(newBall);
	}
		
   public virtual void NetRemoveFromAtackingMe(Transform ball) {
		networkView.RPC("RPCRemoveFromAtackingMe", RPCMode.All, ball.networkView.viewID);
	}
	
   [RPC]
   public virtual void RPCRemoveFromAtackingMe(NetworkViewID ballNVID) {
		// Removes the first matching ID only.
		if(networkView.isMine) {
			for( int i = 0; i < ballsShootingMe.length; i++) {
				var currentNVID = (NetworkViewID) ballsShootingMe[i];
				if(currentNVID == ballNVID) {
					ballsShootingMe.RemoveAt(i);
					break;
				}
			}
		}	  
   }
		
   /// <summary>
   /// Matches the shooter by position, not by reference; destroyed entries met during the scan are
   /// removed, and i-- revisits the slot the removal shifted into.
   /// </summary>
   public virtual void RemoveFromAtackingMe(Transform ball) {
		for( var i = 0; i < ballsShootingMe.length; i++) {
			var ballTransform = (Transform) ballsShootingMe[i];
		
			//a destroyed object is removed from the list
			if(!ballTransform)
			{	ballsShootingMe.RemoveAt(i);
				i--;
				continue;		
			}
		
			var curBallTransform = ballTransform.position;				
			if(curBallTransform == ball.position) {
				ballsShootingMe.RemoveAt(i);
				break;
			}
		}	  		  	
	}
	/********************************
  	  * End BaseAi CODE 
  	 ********************************/	
	
	public virtual void AddBonusObject(Transform newBonus) {
		ammoPositions.Add(newBonus);
	}
	
	/// <summary>
	/// Removes the first pickup at the given position, pruning destroyed entries met before it.
	/// </summary>
	public virtual void RefreshBonusObjects(Transform bonusToDelete) {
		int i = 0;
		Transform current = null;
		
		for(i = 0; i < ammoPositions.length; i++) {
			current = (Transform) ammoPositions[i];
			
			if(current == null) {
				ammoPositions.RemoveAt(i);
				i--;
			}
			else if(current.position == bonusToDelete.position) {
				ammoPositions.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds ammoPositions from scratch by tag, for weapon numbers 1 to Bullets.Length. Each
	/// weapon has two tags: pickups under the first tag are skipped when flagged invisible for
	/// bots, and those under the second are always added.
	/// </summary>
	public virtual void FindBonusObjects() {
		string[] tagNames = null;
		GameObject[] firstTagObjects = null;
		GameObject[] secondTagObjects = null;
		
		ammoPositions = new Array();
		
		for(int weaponNumber = 1; weaponNumber <= playerWeapon.Bullets.Length; weaponNumber++) {
			tagNames = WeaponScript.GetTagNamesForWeapon(weaponNumber);
			
			firstTagObjects = GameObject.FindGameObjectsWithTag(tagNames[0]);
			foreach(GameObject current in firstTagObjects) {
				BonusLogic bonusComponent = (BonusLogic) current.GetComponent(typeof(BonusLogic));
				if(bonusComponent.isNotVisibleForBots)
					continue;
				
				ammoPositions.Add(current.transform);
			}
			
			secondTagObjects = GameObject.FindGameObjectsWithTag(tagNames[1]);
			foreach(GameObject current in secondTagObjects)
				ammoPositions.Add(current.transform);
		}
	}
	
	/// <summary>
	/// Resets the shot interval first, so the next shot waits for canIShootWithInterval again.
	/// </summary>
	public virtual IEnumerator Shoot() {
		currentIntervalBetweenShoots = 0;
		transform.LookAt(target);
		
		//easy and medium bots miss by a random angle
		if(BotComplexity == BOT_COMPLEXITY_TYPES.EASY_BOT || BotComplexity == BOT_COMPLEXITY_TYPES.MEDIUM_BOT) {
			float angleVariance = BotComplexity == BOT_COMPLEXITY_TYPES.EASY_BOT ? GamePlayOptions.angleForEasyBot : GamePlayOptions.angleForMediumBot;
			// Random yaw in [-variance/2, variance/2): a variance of 10 gives up to 5 degrees
			// either way.
			float angleToTurn = angleVariance * (Random.value - 0.5f);
			transform.Rotate(0, angleToTurn, 0);
		}
		
		// The weapon's own coroutine is started on the weapon component and only while this object
		// is active.
		if(gameObject.active)
			yield return playerWeapon.StartCoroutine(playerWeapon.Shoot());
	}
	
	public virtual AutoWayPoint PickNextWaypoint(AutoWayPoint currentWaypoint) {
		AutoWayPoint nextWaypoint = null;
		Array candidates = new Array();
		
		//don't go back to the last visited waypoint when there is another way
		if(lastVisitedWayPoint != null && currentWaypoint.connected.Length > 1) {
			foreach(AutoWayPoint connectedWaypoint in currentWaypoint.connected) {
				if(lastVisitedWayPoint != connectedWaypoint)
					candidates.Add(connectedWaypoint);
			}
		}
		
		if(candidates.length > 0)
			nextWaypoint = (AutoWayPoint) candidates[Random.Range(0, candidates.length)];
		else
			nextWaypoint = currentWaypoint.connected[Random.Range(0, currentWaypoint.connected.Length)];
		
		lastVisitedWayPoint = currentWaypoint;
		
		return nextWaypoint;
	}
	
	public virtual void StartTurningMovement() {
		RealStartTurningMovement();
	}
	
	public virtual void RealStartTurningMovement() {
		if(target == null) return;
		
		Vector3 targetPosition = target.position;
		float targetDistance = Vector3.Distance(transform.position, targetPosition);
		
		// Circling starts only while attacking with no path under way and the target inside the
		// weapon's distance band.
		if(AIState == 1 && RoundingState == 0 && targetDistance < playerWeapon.currentShotMaxRadius && targetDistance > playerWeapon.currentShotMinRadius) {
			PointScript nextPoint = FindRandomConnectedPointToClosest();
			
			// Gives up this frame if another bot already holds the chosen neighbour.
			if(aiManager.ExistBotWithSameCurrentPoint(nextPoint.transform.position, transform))
				return;
			
			currentRoundPoint = nextPoint.transform.position;
			
			aStarAlgorythm.pathList.Clear();
			// A two-point path from the closest point to the neighbour, walked by MoveByPathList
			// when RoundingMove sees state 1.
			aStarAlgorythm.pathList.Add(currentClosestPoint.transform.position);
			aStarAlgorythm.pathList.Add(currentRoundPoint);
			
			RoundingState = 1;
			isStraifing = false;
			straifingTimer = 0;
			startTurningMovement = true;
		}
	}
	
	public virtual void StopTranslationForTeleport() {
		// Throttled to once per three seconds. In state 3 the next path point is dropped; in other
		// states the current lerp is stopped.
		if(Time.time - stopTranslationTimer > 3f) {
			stopTranslationTimer = Time.time;
			Debug.Log(gameObject.name + " in StopTranslationForTeleport()");
			
			if(AIState == 3) aStarAlgorythm.pathList.Shift();
			else flagOfStopingTranslation = true;
		}
	}
	
	public virtual void FindPathToBonus(PointScript bonusPosition) {
		BaseAStarRequest request = new BaseAStarRequest();
		// Type 1 is a path to a bonus's round point; FindPathTo sends type 0 with a world
		// position.
		request.type = 1;
		request.AIComponent = this;
		request.bonusPosition = bonusPosition;
		
		BaseAStarAlgorythm.AddToQueue(request);
	}
	
	public virtual void FindPathTo(Vector3 targetPosition) {
		FindPathTo(targetPosition, false);
	}
	
	public virtual void FindPathTo(Vector3 targetPosition, bool isTaran) {
		BaseAStarRequest request = new BaseAStarRequest();
		request.isTaran = isTaran;
		request.type = 0;
		request.AIComponent = this;
		request.targetPos = targetPosition;
		
		BaseAStarAlgorythm.AddToQueue(request);
	}
	
	//moves the bot through up to four points of the path list
	public virtual IEnumerator MoveByPathList() {
		// State 2 is set before the first yield, so RoundingMove does not start a second copy on
		// the next frame.
		RoundingState = 2;
		
		int highLimitOfFor = 4;
		
		for(int j = 0; j < highLimitOfFor; j++) {
			if(aStarAlgorythm.pathList.length == 0)
				break;
			
			currentRoundPoint = (Vector3) aStarAlgorythm.pathList.Shift();
			
			// Another bot is already heading to this point, so a random neighbour of the closest
			// point is used instead.
			if(aiManager.ExistBotWithSameCurrentPoint(currentRoundPoint, this.transform)) {
				PointScript nextPoint = FindRandomConnectedPointToClosest();
				currentRoundPoint = nextPoint.transform.position;
			}
			
			StartCoroutine(Translation(transform, new Vector3(currentRoundPoint.x, currentRoundPoint.y + deltaYBetweenRoundPoint, currentRoundPoint.z), speed));
			
			// Waits until the Translation started just above sets the flag on arrival or when cut
			// short.
			while(!flagOfStopingTranslation)
				yield return null;
		}
		
		// State 3 tells RoundingMove to clear the path and end the circling on its next call.
		RoundingState = 3;
	}
	
	public virtual void RoundingMove() {
		if(RoundingState == 1) {
			// Started by name, so it runs beside the calling loop.
			StartCoroutine("MoveByPathList");
		}
		else if(RoundingState == 3) {
			aStarAlgorythm.pathList.Clear();
			
			if(startTurningMovement)
				startTurningMovement = false;
			
			RoundingState = 0;
		}
	}
 
	//changes the closest point to bot
	public virtual void changeClosestPoint() {
		float dist = Vector3.Distance(currentClosestPoint.transform.position, this.transform.position);
		
		//dopDist	
		float dopDist = 7;
		
		if(dist < dopDist) {
			foreach(PointScript currentPoint in currentClosestPoint.connectedPoints) {
			
				if(currentPoint == null)
					continue;
			
				float dist1 = Vector3.Distance(currentPoint.transform.position, this.transform.position);
			
				if(dist1 < dist) {
					dist = dist1;
					currentClosestPoint = currentPoint;
				}			
			}
		}
		else {
			//otherwise search by whole array of points
			currentClosestPoint = RoundPointsManager.roundPointList[BaseAStarAlgorythm.FindClosestPointToPosition(this.transform.position, this)];
		}
	}
	
	//sets aStarAlgorythm N1.5
	public virtual void changeAStarResultTo(BaseAStarResult newResult) {
		aStarAlgorythm = newResult;
	}
	
	public virtual void changeAIStateAfterFindPathForBonus() {
		Debug.Log("changeAIStateAfterFindPathForBonus in BaseAI!!!!");
	}
	
	public virtual void changeRoundingStateTo(int newRS) {
		RoundingState = newRS;
	}
	
	public virtual PointScript FindRandomConnectedPointToClosest() {
		Array tempPoints = new Array();
 		foreach(PointScript pS in currentClosestPoint.connectedPoints) {
 			if(pS != null)
 				tempPoints.Add(pS);
 		}
 
 		// Null neighbours are skipped before the random pick, so only live points can be chosen.
 		return ( PointScript ) tempPoints[ UnityEngine.Random.Range( 0, tempPoints.length ) ];							
	}	

	public virtual void StopAllInvokesAfterDie() {
		// Stops the repeating invokes so a dead bot no longer looks, searches or picks weapons.
		CancelInvoke("CanSeeTarget");
		CancelInvoke("SearchForBonus");
		CancelInvoke("weaponMakeDecision");
	}
	
	public virtual void Initialize() {
		speed = GamePlayOptions.BotMoveSpeed;
		calculateBotStrongTimer = 1.0f;
		pickNextWaypointDistance = 1;
		
		ballsShootingMe = new Array();
		
		currentIntervalBetweenShoots = 1.0f;
		
		taranTarget = null;
		healthComponent = (BallHealthSystem) gameObject.GetComponent(typeof(BallHealthSystem));
		
		dominationInfo = (BaseInfoForDomination) gameObject.GetComponent(typeof(BaseInfoForDomination));
		
		// A BaseInfoForDomination component must be on the same object, since it is used here
		// without a null check.
		dominationInfo.Initialize();						
	}
	
	//targetVector - vector frim ball to his taget, distance - its length
	public virtual bool checkAngle(Vector3 targetVector, float distanceToTarget) {
		//CHECK SHOOT ANGLE
		float theta = Mathf.Abs(Mathf.Asin(1/distanceToTarget) ) * 57.2957795f;

		if(theta <= Vector3.Angle(transform.forward, targetVector))
			return true;
		
		return false;
	}
	
	public virtual bool checkThatOnOneLevelByYWithTarget(Vector3 targetPosition) {
		// Strict comparison: a height gap equal to the threshold counts as a different level.
		if(Mathf.Abs(transform.position.y - targetPosition.y) < GamePlayOptions.minHeightOnOneLevelByY)
			return true;
		return false;
	}
	
	public virtual void EnemyLoop() {		
		isWorking = true;
		
		// Counts time since the last shot; Shoot resets it to zero.
		currentIntervalBetweenShoots += Time.deltaTime;		
	
		Vector3 targetPosition = new Vector3(0, 0, 0);
		float targetDistance = 0;
			
		// Gives the cycle 0, 1, 2, 0, so the closest point is refreshed every third frame.
		changingClosestPointRate = changingClosestPointRate > 1 ? 0 : ++changingClosestPointRate;
		
		//split
		if(changingClosestPointRate == 0)
			changeClosestPoint();
		
		switch(AIState) {
				//move in PATROL
				case 0: if(!curWayPoint)
											{
												// No waypoint near the bot leaves it idle for this
												// frame.
												curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
												if(curWayPoint == null)
													break;
											}
												
											var p = curWayPoint.transform.position;
											var d = Vector3.Distance(p, transform.position);
																																	
											// On reaching a waypoint the next one is chosen, but
											// the bot still moves toward the old position p this
											// frame.
											if(d < pickNextWaypointDistance) { 	
												curWayPoint = PickNextWaypoint(curWayPoint);	
											}
											MoveTowards(p);
											break;
												
				//move when target is seen
				case 1:	if(!target) {
												curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
												aStarAlgorythm.pathList.Clear();
												// Restarts target checks at patrol frequency,
												// cancelling first so two repeats never run at once.
												CancelInvoke("CanSeeTarget");
												InvokeRepeating("CanSeeTarget", 1.0f/seeTargetPFInPatrol, 1.0f/seeTargetPFInPatrol);
												isStraifing = false;
												straifingTimer = 0;
												AIState = 0;
											}
											else {
												targetPosition = target.position;
									
												targetDistance = Vector3.Distance(this.transform.position, targetPosition);
												// Out of the weapon's distance band or on another
												// level, the bot switches to state 4 and asks for a
												// path; RoundingState 4 stops this branch from
												// asking again every frame.
												if(!healthComponent.hasTaran && RoundingState == 0 && 
												   (targetDistance > playerWeapon.currentShotMaxRadius || targetDistance < playerWeapon.currentShotMinRadius || !checkThatOnOneLevelByYWithTarget(targetPosition))) {
													//search a path when the target is out of the gun radius bounds or on another level
													RoundingState = 4;
													FindPathTo(targetPosition);	
												}
												else if(!healthComponent.hasTaran && RoundingState == 0 && BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT) {
													//hard bot straifs near the target
													if(isStraifing) {
														straifingTimer += Time.deltaTime;
														// Offset in [-1, 1]; near a zero crossing (|sin| <
														// 0.1) the bot is close to its base, so that is
														// where the side checks are redone.
														float straifShift = Mathf.Sin(straifingTimer * GamePlayOptions.StraifFrequencyForHardBot);
														
														if(Mathf.Abs(straifShift) < 0.1f && !SetStraifPositions()) {
															isStraifing = false;
															straifingTimer = 0;
														}
														else {
															Vector3 straifPosition = straifBasePosition + straifShift * straifRightVector;
															
															// A jump of more than 2 units means the bot has
															// drifted from its base, so the strafe restarts from
															// its current position rather than teleporting.
															if(Vector3.Distance(this.transform.position, straifPosition) > 2f) {
																Debug.Log(gameObject.name + " want to jump from " + transform.position + " to " + straifPosition);
																if(!SetStraifPositions()) {
																	isStraifing = false;
																	straifingTimer = 0;
																}
															}
															else transform.position = straifPosition;
														}
													}
													else StartStraif();
												}
												else {
													isStraifing = false;
													// Normal and easier bots only follow the circling
													// state machine.
													RoundingMove();
												}
												 
												// checkAngle returns true while the bot is not yet
												// facing the target, so it turns; it shoots only
												// once this is false.
												var checkAngleFlag = checkAngle(targetPosition - this.transform.position, targetDistance);
												if(checkAngleFlag) RotateTowards(targetPosition);
										
										// Start shooting if close enough.
												if(!playerWeapon.specialIsShooting && targetDistance < playerWeapon.currentShotMaxRadius && targetDistance > playerWeapon.currentShotMinRadius && !checkAngleFlag && playerWeapon.canIShootWithInterval(currentIntervalBetweenShoots))
													StartCoroutine(Shoot());
											}
																			
									break;
				
				//When bot is pursuiting the target				
				case 2:	if(healthComponent.hasTaran || target && !giveUpMyTarget()) {
												//move towards target. when he reach it he will restart this function.
												if(!healthComponent.hasTaran && RoundingState == 0) {
													targetPosition = target.position;
														// RoundingState 4 blocks repeated path requests
														// until the path has been walked.
														RoundingState = 4;
														FindPathTo(targetPosition, true);	
												}
												else RoundingMove();											
											}
											else {
												curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
												
												CancelInvoke("CanSeeTarget");
												InvokeRepeating("CanSeeTarget", 1.0f/seeTargetPFInPatrol, 1.0f/seeTargetPFInPatrol);
												// Tells a bot target that this bot no longer attacks
												// it, so that its retreat logic stops counting this
												// bot.
												if(target && target.tag == "Enemy") {
													var eB = (BaseAI) target.gameObject.GetComponent(typeof(BaseAI));
													if(NetworkOptions.isNetworkGame)
														eB.NetRemoveFromAtackingMe(transform);
													else eB.RemoveFromAtackingMe(transform);
												}
												target = null;
												AIState = 0;
											}
											break;
											
				// Walks the bonus path with MoveTowards, but only while no Translation lerp is
				// active.
				case 3: if(flagOfStopingTranslation) {
												var i3 = aStarAlgorythm.pathList;
												if(i3.length > 0 && targetBonus != null) {
													var nextPosition = (Vector3) i3[0];
													// Points are dropped within pickNextWaypointDistance
													// of the bot.
													if(Vector3.Distance(this.transform.position, nextPosition) < pickNextWaypointDistance) i3.Shift();
													else MoveTowards(nextPosition);
												}
												else {
													curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
													
													AIState = 0;
												}
											}																						
											break;
				
				// When the target is null the distance stays 0, but the !target test below handles
				// that case first.
				case 4:	if(target) targetDistance = Vector3.Distance(this.transform.position, target.position);
							
										//target lost
										if(!target || targetDistance > attackRange) {
											//searching the transform
											AIState = 3;
										}
										else {
											
											targetPosition = target.position;
									
											// A new lerp step starts only after the previous one
											// finished, using the points and the targetBonus from
											// the bonus search.
											if(flagOfStopingTranslation) {										
											//find a way to the target	
												if(aStarAlgorythm.pathList.length > 0 && targetBonus) {
													var nextPoint = (Vector3) aStarAlgorythm.pathList.Shift();
													StartCoroutine(Translation(transform, new Vector3(nextPoint.x, nextPoint.y + deltaYBetweenRoundPoint, nextPoint.z), speed));								
												
												}
												else {
													// With the path done or the bonus gone, the bot
													// returns to plain attack with circling and strafing
													// reset.
													RoundingState = 0;
													isStraifing = false;
													straifingTimer = 0;
													
													AIState = 1;
												}												
											}
											
											var checkAngleFlag = checkAngle(targetPosition - this.transform.position, targetDistance);
											if(checkAngleFlag) RotateTowards(targetPosition);
									
											// Start shooting if close enough.
											if(!playerWeapon.specialIsShooting && targetDistance < playerWeapon.currentShotMaxRadius && targetDistance > playerWeapon.currentShotMinRadius && !checkAngleFlag && playerWeapon.canIShootWithInterval(currentIntervalBetweenShoots))
												StartCoroutine(Shoot());
										}
										break;				
		}
	
		isWorking = false;
	}
	
	public virtual void increaseBonusesTakeAfterLastGo() {
		dominationInfo.bonusesTakeAfterLastGoToPoint ++;
	}
	
	public virtual void DominationEnemyLoop() {		
		isWorking = true;
		
		// Same shot timer and closest-point cycle as EnemyLoop; domination movement follows
		// dominationInfo instead of AIState.
		currentIntervalBetweenShoots += Time.deltaTime;
		
		dominationMakeDecisionRate += Time.deltaTime;
			
		changingClosestPointRate = changingClosestPointRate > 1 ? 0 : ++changingClosestPointRate;
		
		//split
		if(changingClosestPointRate == 0)
			changeClosestPoint();
			
		// The rate test governs only the nested decision call; the movement block below runs on
		// every call.
		if(dominationMakeDecisionRate > DominationManager.MakeDecisionRate)
			//if we in domination control point mode and our point is running away
			if(!(dominationInfo.DomAIState == DOMINATION_TYPES.DOM_CONTROL_POINT && dominationInfo.controlPoint != null && Mathf.Abs(dominationInfo.controlPoint.owning) < 1)) 
				dominationInfo.DominationMakeDecision();
			
			if(dominationInfo.DomAIState == DOMINATION_TYPES.DOM_EAT || dominationInfo.DomAIState == DOMINATION_TYPES.DOM_GO_TO_POINT) {
				// With no path and searching permitted, the flag is cleared so only one request is
				// sent; the round point comes from the bonus, or else from the domination point.
				if(aStarAlgorythm.pathList.length == 0 && dominationInfo.stopSearchPath) {
					dominationInfo.stopSearchPath = false;
				
					PointScript ABSRP = null;
				
					var currentBonus = (BonusLogic) dominationInfo.DomTarget.gameObject.GetComponent(typeof(BonusLogic));
					if(currentBonus != null) //simple bonus
						ABSRP = currentBonus.associatedRoundPoint;
					else {
						var dominationPoint = (DominationPoint) dominationInfo.DomTarget.gameObject.GetComponent(typeof(DominationPoint));

						ABSRP = dominationPoint.associatedRoundPoint;
					}
				
					FindPathToBonus(ABSRP);
				}
				else if(flagOfStopingTranslation) {
					if(aStarAlgorythm.pathList.length > 0 && dominationInfo.DomTarget != null) {
						currentRoundPoint = (Vector3) aStarAlgorythm.pathList.Shift();
					
						 if(aiManager.ExistBotWithSameCurrentPoint(currentRoundPoint, this.transform)) {
						 	var nextPoint = FindRandomConnectedPointToClosest();
							currentRoundPoint = nextPoint.transform.position;
						 }
							
						StartCoroutine(Translation(transform, new Vector3(currentRoundPoint.x, currentRoundPoint.y + deltaYBetweenRoundPoint, currentRoundPoint.z), speed));	
					}
					else dominationMakeDecisionRate = DominationManager.MakeDecisionRate + 1;
				}
			}
			//if we arent hit on the bound, and there some movement there
			else if(dominationInfo.DomAIState != DOMINATION_TYPES.DOM_INITIALL_VALUE && flagOfStopingTranslation) {
				if(aStarAlgorythm.pathList.length > 0) {
					currentRoundPoint = (Vector3) aStarAlgorythm.pathList.Shift();
		
					if(aiManager.ExistBotWithSameCurrentPoint(currentRoundPoint, this.transform)) {
						var nextPoint = FindRandomConnectedPointToClosest();
						currentRoundPoint = nextPoint.transform.position;
					}
				
					StartCoroutine(Translation(transform, new Vector3(currentRoundPoint.x, currentRoundPoint.y + deltaYBetweenRoundPoint, currentRoundPoint.z), speed));	
				
				}
				else if(dominationInfo.ownPoint != null) {
					// With no path left, the bot keeps patrolling its own point step by step.
					var nextPoint2 = dominationInfo.ownPoint.GetNextPointToControl(currentClosestPoint);
					currentRoundPoint = nextPoint2.transform.position;
					
					StartCoroutine(Translation(transform, new Vector3(currentRoundPoint.x, currentRoundPoint.y + deltaYBetweenRoundPoint, currentRoundPoint.z), speed));	
				}
			}
		
		var targetPosition = new Vector3(0, 0, 0);
		var targetDistance = 0.0f;
		
		
		// Only state 4 aims and shoots here; target loss sends the bot to state 3.
		switch(AIState) {	
			case 4:	if(target) targetDistance = Vector3.Distance(transform.position, target.position);
							
										//target lost
										if(!target || targetDistance > attackRange) {
											AIState = 3;									
										}
										else {
											targetPosition = target.position;
									
											var checkAngleFlag = checkAngle(targetPosition - this.transform.position, targetDistance);
										
											if(checkAngleFlag) RotateTowards(targetPosition);
									
											// Start shooting if close enough.
											if(!playerWeapon.specialIsShooting && targetDistance < playerWeapon.currentShotMaxRadius && targetDistance > playerWeapon.currentShotMinRadius && !checkAngleFlag && playerWeapon.canIShootWithInterval(currentIntervalBetweenShoots))
												StartCoroutine(Shoot());
										}
										break;		
							
		}
	
		isWorking = false;
	}
	
		
	//seeIt when target is spotted again and we went out for him.(see enemyController)
	public virtual void changeLastVisiblePositionTo(Vector3 newPos) {
		lastVisiblePlayerPosition = newPos;
	}
	
	public virtual void targetDie(Transform dieTarget) {
		// Targets are compared by position. Domination bots go to state 3; an attacking bot
		// returns to patrol with strafing reset; other states also go to state 3.
		if(target != null && dieTarget.position == target.position) {
			target = null;
			
			if(GamePlayOptions.isDominationGame) AIState = 3;
			else if(AIState == 1) {
				isStraifing = false;
				straifingTimer = 0;
				AIState = 0;
			}
			else AIState = 3;
		}
			
		if(dieTarget == null) return;

		// Drops this bot's own transform from its ballsShootingMe list, through an RPC in network
		// games.
		if(NetworkOptions.isNetworkGame)
			NetRemoveFromAtackingMe(transform);
		else RemoveFromAtackingMe(transform);		
	}
	
	/// <summary>
	/// Base bots have no partners; the retreat check in team games iterates this result.
	/// </summary>
	public virtual GameObject[] GetMyPartners() {
		return null;
	}
	
	/// <summary>
	/// Decides whether the chase in state 2 ends. Easy bots give up when their timeout runs out,
	/// and medium bots once within MediumBotDistanceToSearch. Hard bots compare once per second and
	/// give up when they have more health and an equal or stronger best weapon; between checks they
	/// return false.
	/// </summary>
	public virtual bool giveUpMyTarget() {
		var isGiveUp = false;
		switch(BotComplexity) {
			case BOT_COMPLEXITY_TYPES.EASY_BOT: 
												searchPlayerTimeout -= Time.deltaTime;
												isGiveUp = searchPlayerTimeout < 0 ;
												break;
			case BOT_COMPLEXITY_TYPES.MEDIUM_BOT: 
												isGiveUp = Vector3.Distance(transform.position, target.position) <  GamePlayOptions.MediumBotDistanceToSearch;
												break;			
			case BOT_COMPLEXITY_TYPES.HARD_BOT: 
												if(calculateBotStrongTimer < 0) {
													calculateBotStrongTimer = 1.0f;
													BallHealthSystem targetHealth = (BallHealthSystem) target.GetComponent(typeof(BallHealthSystem));
													
													var botPowerMy = targetHealth.playerWeapon.getHighestActiveWeapon();
													isGiveUp = healthComponent.healthPoints > targetHealth.healthPoints && playerWeapon.getHighestActiveWeapon() >= botPowerMy;
												}
												else
													calculateBotStrongTimer -= Time.deltaTime;
												break;
		};
		
		return isGiveUp;
	}
	
	// Overridden by AI and NetAI; the base bot has no start-up work and no way to look for targets.
	public virtual void Start() {
	}
	
	public virtual void CanSeeTarget() {
	}
	
	public virtual void Main() {
	}
	
	public virtual void OnDrawGizmos() {
		if(!drawPathLines) return ;
		if(aStarAlgorythm == null) return ;
		
		Gizmos.color = Color.red;
		// Red lines join consecutive path points; the blue sphere marks currentClosestPoint, which
		// must be set when this draws.
		if(aStarAlgorythm.pathList != null) {
			var nums = (Vector3[]) aStarAlgorythm.pathList.ToBuiltin(typeof(Vector3));
			
			for(var vectorNum = 0; vectorNum < nums.Length - 1; vectorNum++) 
				Gizmos.DrawLine (nums[vectorNum], nums[vectorNum+1]);
		}
		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(currentClosestPoint.transform.position, 0.3f);
	}
}
