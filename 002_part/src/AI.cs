/*
 * Bot behaviour on top of BaseAI. Initialize reads scan rates from the scene's AIManager, sets the
 * first state, and schedules CanSeeTarget, weaponMakeDecision and, outside domination games,
 * SearchForBonus with InvokeRepeating. CanSeeTarget is the periodic scan: a bot with hasTaran
 * outside domination picks or chases taranTarget; otherwise it gathers visible candidates, takes
 * the one with the lowest health percentage, and moves the state among PATROLING, SEARCH_PLAYER,
 * ATTACK_PLAYER and the two bonus states, rescheduling itself at the rate for the new state. Enemy
 * bots are told through AddToAtackingMe and RemoveFromAtackingMe when they become or stop being
 * this bot's target.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AI : BaseAI
{
	/// <summary>
	/// Cache for GetMyPartners; Start sets it to null, so the list is rebuilt on the first call
	/// after Start.
	/// </summary>
	public GameObject[] myPartners;

	public override void Start()
	{
		myPartners = null;
	}

	public override void CanSeeTarget()
	{
		var _targetHealth = default(BallHealthSystem);
		Transform[] _targetsObjects = null;
		// Linecasts below ignore layers 8, 9 and 10, so colliders on those layers never block line
		// of sight.
		var _layerMask= ~((1 << 8) | (1 << 9) | (1 << 10));
		var _hit = default(RaycastHit);
		AI _enemyAI = null;
		// In domination and team deathmatch the candidates come per team from aiManager; otherwise
		// every bot scans the shared static list.
		if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
		{
			_targetsObjects = aiManager.getTargetsObjectsForTeam(healthComponent.teamNumber);
		}
		else
		{
			_targetsObjects = AIManager.targetsObjects;
		}
		if(_targetsObjects == null)
		{
			return;
		}
		// A bot without hasTaran always goes on to the general scan; one with hasTaran does so
		// only if no taranTarget can be found.
		var _needFindNewTaranTarget = !healthComponent.hasTaran;
		if((!GamePlayOptions.isDominationGame) && (healthComponent.hasTaran))
		{
			// If taranTarget is still set but RoundingState is NONE, the search is skipped and
			// only a new path to it is requested.
			if((RoundingState == RoundType.NONE) || (taranTarget == null))
			{
				if(taranTarget == null)
				{
					// Keeps the nearest target by 2D distance inside taranSearchEnemyRadius; with
					// a radius of 10 and targets at 12 and 7, only the one at 7 can win.
					var _minDist= 1e+30f;
					//find new target
					foreach (Transform _target in _targetsObjects)
					{
						if(_target == null)
						{
							continue;
						}
						_targetHealth = (BallHealthSystem)_target.GetComponent(typeof(BallHealthSystem));
						var _distLength= BaseAStarAlgorythm.DistanceIn2D(transform.position, _target.position);
						// Each entry must carry a BallHealthSystem whose bodyObject is set,
						// because both are read here.
						if((_target != transform) && (_target != null) && (_target.gameObject.active) 
							&& (_targetHealth.bodyObject.active) && (_distLength < GamePlayOptions.taranSearchEnemyRadius) 
							&& (_distLength < _minDist))
						{
							taranTarget = _target;
							_minDist = _distLength;
						}
					}
				}
				if(taranTarget == null)
				{
					_needFindNewTaranTarget = true;
				}
				else
				{
					RoundingState = RoundType.TO_TARGET;
					FindPathTo(taranTarget.position, true);
				}
			}
			else
			{
				// While heading to taranTarget, the bot attacks only with a clear line to it;
				// otherwise it falls back to SEARCH_PLAYER.
				if((!Physics.Linecast(transform.position, taranTarget.position, out _hit, _layerMask)) || (_hit.transform == taranTarget))
				{
					target = taranTarget;
					playerWeapon.targetTransform = target;
					lastVisiblePlayerPosition = target.position;
					isStraifing = false;
					AIState = AIStates.ATTACK_PLAYER;
				}
				else
				{
					AIState = AIStates.SEARCH_PLAYER;
				}
			}
		}
		else
		{
			taranTarget = null;
		}

		// A bot that still has a taranTarget stops here; the general scan runs in domination games
		// or when no taranTarget was found.
		if((!GamePlayOptions.isDominationGame) && (!_needFindNewTaranTarget))
		{
			return;
		}
		
		
		var _targetsObjectsVisible = new UnityScript.Lang.Array();
		var _targetsObjectsVisibleMinDist = new UnityScript.Lang.Array();
		
		
		// Gathers two lists from targets in clear sight: those within attackRange by 3D distance,
		// and those strictly between the weapon's min and max shot radius.
		foreach (Transform _target in _targetsObjects)
		{
			if(_target != null)
			{
				_targetHealth = (BallHealthSystem)_target.GetComponent(typeof(BallHealthSystem));
				if((_target.gameObject.active) && (_targetHealth.bodyObject.active) 
					&& (_target.position != transform.position)
					&& ((!Physics.Linecast(transform.position, _target.position, out _hit, _layerMask)) || (_hit.transform == _target)))
				{
					//check distance to target (whether I can atack it)
					var _distLength= Vector3.Distance(transform.position, _target.position);
					if(_distLength < attackRange)
					{
						_targetsObjectsVisible.Add(_target);
					}
					if((_distLength < playerWeapon.currentShotMaxRadius) && (_distLength > playerWeapon.currentShotMinRadius))
					{
						_targetsObjectsVisibleMinDist.Add(_target);
					}
				}
			}
		}
		
	if(_targetsObjectsVisible.length == 0)
	{
		//target not visible
		if(AIState == AIStates.ATTACK_PLAYER)
		{
			// Switches the scan to the search-player rate; the period is 1 divided by the
			// per-second rate.
			CancelInvoke("CanSeeTarget");
			InvokeRepeating("CanSeeTarget", ((1) / (seeTargetPFInSearchPlayer)), ((1) / (seeTargetPFInSearchPlayer)));
			searchPlayerTimeout = GamePlayOptions.EasyBotTimeToSearchEnemy;
			calculateBotStrongTimer = 1;
			aStarAlgorythm.pathList.Clear();
			flagOfStopingTranslation = true;
			isStraifing = false;
			straifingTimer = 0;
			AIState = AIStates.SEARCH_PLAYER;
		}
		else if(AIState == AIStates.SEARCHING_BONUS_WITH_TARGET)
		{
			// Unregisters from the enemy bot it was targeting before dropping the target.
			if((target != null) && (target.tag == "Enemy"))
			{
				_enemyAI = (AI)target.gameObject.GetComponent(typeof(AI));
				_enemyAI.RemoveFromAtackingMe(transform);
			}
			target = null;
			AIState = AIStates.SEARCHING_BONUS;
		}
	}
	else 
	{
		// When any target lies in the shot band, only those are weighed, including ones beyond
		// attackRange.
		if(_targetsObjectsVisibleMinDist.length > 0)
		{
			_targetsObjectsVisible.Clear();
			_targetsObjectsVisible = _targetsObjectsVisibleMinDist;
		}
		
		var _maxHealthPercent= 0f;
		Transform _target = (Transform)_targetsObjectsVisible[0];
		_targetHealth = (BallHealthSystem)_target.gameObject.GetComponent(typeof(BallHealthSystem));
		_maxHealthPercent = _targetHealth.getHealthPercents();
		var _index= 0;
		
		// The lowest health percentage wins, and ties keep the earlier entry: percentages 80, 40,
		// 40 select index 1.
		for(var _i= 1; _i < _targetsObjectsVisible.length; _i++)
		{
			_target = (Transform)_targetsObjectsVisible[_i];
			_targetHealth = (BallHealthSystem)_target.gameObject.GetComponent(typeof(BallHealthSystem));
			var _healthPerc= _targetHealth.getHealthPercents();
			if(_maxHealthPercent > _healthPerc)
			{
				_index = _i;
				_maxHealthPercent = _healthPerc;
			}
		}
		target = (Transform)_targetsObjectsVisible[_index];
		playerWeapon.targetTransform = target;
		lastVisiblePlayerPosition = target.position;
		// Only on entering attack from patrol or search are the scan rate changed and the enemy
		// registered; while already attacking, the target is just refreshed.
		if((AIState == AIStates.PATROLING) || (AIState == AIStates.SEARCH_PLAYER))
		{
			if(target.tag == "Enemy")
			{
				_enemyAI = (AI)target.gameObject.GetComponent(typeof(AI));
				_enemyAI.AddToAtackingMe(transform);
			}
			CancelInvoke("CanSeeTarget");
			InvokeRepeating("CanSeeTarget", ((1) / (seeTargetPFInAttackPlayer)), ((1) / (seeTargetPFInAttackPlayer)));
			RoundingState = RoundType.NONE;
			isStraifing = false;
			straifingTimer = 0;
			AIState = AIStates.ATTACK_PLAYER;
		}
		else if(AIState == AIStates.SEARCHING_BONUS)
		{
			if(target.tag == "Enemy")
			{
				_enemyAI = (AI)target.gameObject.GetComponent(typeof(AI));
				_enemyAI.AddToAtackingMe(transform);
			}
			AIState = AIStates.SEARCHING_BONUS_WITH_TARGET;
		}
	}
	}

	/// <summary>
	/// Called once a path to a bonus exists: outside domination, patrolling or searching bots drop
	/// their target, other states keep it and stop moving; in domination only stopSearchPath is
	/// set.
	/// </summary>
	public override void changeAIStateAfterFindPathForBonus()
	{
		AI _enemyAI = null;
		if(!GamePlayOptions.isDominationGame)
		{
			if((AIState == AIStates.PATROLING) || (AIState == AIStates.SEARCH_PLAYER))
			{
				if((target != null) && (target.tag == "Enemy"))
				{
					_enemyAI = (AI)target.gameObject.GetComponent(typeof(AI));
					_enemyAI.RemoveFromAtackingMe(transform);
				}
				target = null;
				AIState = AIStates.SEARCHING_BONUS;
			}
			else
			{
				flagOfStopingTranslation = true;
				isStraifing = false;
				straifingTimer = 0;
				AIState = AIStates.SEARCHING_BONUS_WITH_TARGET;
			}
		}
		else
		{
		//domination
			dominationInfo.stopSearchPath = true;
		}
 	}

	public override void Initialize()
	{
		base.Initialize();

		// Needs a scene object named AIManager carrying an AIManager component.
		aiManager = (AIManager)GameObject.Find("AIManager").GetComponent(typeof(AIManager));
		seeTargetPFInPatrol = aiManager.seeTargetPFInPatrol;
		seeTargetPFInAttackPlayer = aiManager.seeTargetPFInAttackPlayer;
		seeTargetPFInSearchPlayer = aiManager.seeTargetPFInSearchPlayer;
		if(!GamePlayOptions.isDominationGame)
		{
			var _searchBonusRate= aiManager.seeForBonusPerSecond;
			InvokeRepeating("SearchForBonus", ((1) / (_searchBonusRate)), ((1) / (_searchBonusRate)));
			AIState = AIStates.PATROLING;
		}
		else
		{
			AIState = AIStates.SEARCHING_BONUS;
			dominationMakeDecisionRate = DominationManager.MakeDecisionRate;
			dominationInfo.DomAIState = DOMINATION_TYPES.DOM_INITIALL_VALUE;
			dominationInfo.DomTarget = null;
		}

		InvokeRepeating("weaponMakeDecision", 1, 1);
		Character = (CharacterController) GetComponent(typeof(CharacterController));

		lastVisitedWayPoint = null;
		RoundingState = RoundType.NONE;
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
		aStarAlgorythm = new BaseAStarResult();
		FindBonusObjects();
		flagIsLowAmountForBonus = false;
		startTurningMovement = false;
		// The first scan runs at the patrol rate, also in domination, where the state starts as
		// SEARCHING_BONUS.
		InvokeRepeating("CanSeeTarget", ((1) / (seeTargetPFInPatrol)), ((1) / (seeTargetPFInPatrol)));
		flagOfStopingTranslation = true;
		changingClosestPointRate = 0;
		// Needs RoundPointsManager.roundPointList filled before this runs.
		currentClosestPoint = RoundPointsManager.roundPointList[BaseAStarAlgorythm.FindClosestPointToPosition(transform.position, this)];
		isWorking = false;
	}

	/// <summary>
	/// Team 1 takes the red list and any other team number the blue one; the result is cached in
	/// myPartners.
	/// </summary>
	public override GameObject [] GetMyPartners()
	{
		if(myPartners != null)
		{
			return myPartners;
		}
		var _parthner = healthComponent.teamNumber == 1 
				? AIManager.redPlayersTransforms
				: AIManager.bluePlayersTransforms;
		myPartners = (GameObject[])new UnityScript.Lang.Array(UnityScript.Lang.Extensions.get_length(_parthner)).ToBuiltin(typeof(GameObject));
		for(var _index= 0; _index < UnityScript.Lang.Extensions.get_length(_parthner); _index++)
		{
			myPartners[_index] = _parthner[_index].gameObject;
		}
		return myPartners;
	}
	
	public override void Main()
	{
	}

}
