/*
 * Networked bot AI that gets its candidate objects from the network manager's per-team lists.
 * CanSeeTarget runs through repeated Invoke, and each state change reschedules it at a different
 * rate: the patrol rate from Initialize, the attack rate after a target is acquired, and the
 * search rate after one is lost. When the bot has taran and the mode is not domination, that
 * branch picks the nearest candidate within the search radius and paths to it. Otherwise the
 * normal scan picks visible candidates in range and attacks the one with the lowest health
 * percentage. Acquiring a target registers this bot on the target's NetAI, and dropping the target
 * unregisters it.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NetAI : BaseAI
{
	private NetworkManager NM = null;
	
	public NetAI()
	{
	
	}
	
	public override void CanSeeTarget()
	{
		// Clears bits 8 through 11, so colliders on those layers never block the line-of-sight
		// casts below.
		int layerMask = ~((1 << 8) | (1 << 9) | (1 << 10) | (1 << 11));
		RaycastHit hit;
		GameObject[] potentialTargets = null;
		
		potentialTargets = NM.getTargetsObjectsForTeam(healthComponent.teamNumber);
		
		// Without taran the normal scan always runs. With taran it runs only when no taran target
		// is found.
		bool needContinue = (!healthComponent.hasTaran);
		
		if( !GamePlayOptions.isDominationGame )
    	    if( healthComponent.hasTaran )
    	    {
    	        // Searches only when no taran target is held, so a target found once is kept
    	        // across calls until it becomes null.
    	        if( RoundingState == ROUNDING_STATES.START || taranTarget == null)
    	        {
    	            if( taranTarget == null )
    	            {
    	                // 1e30 acts as infinity, so the first candidate within the radius always
    	                // becomes the current best.
    	                float min = 1e30f;
    	                
    	                foreach(GameObject ball in potentialTargets)
                        {
                            if( ball == null )
                                continue;
                            BallHealthSystem b = (BallHealthSystem)ball.GetComponent(typeof(BallHealthSystem));
                            
                            float dist = BaseAStarAlgorythm.DistanceIn2D(this.transform.position,ball.transform.position);
                            
                            // A candidate must not be this bot, must be active with an active
                            // body, and must lie within taranSearchEnemyRadius in 2D.
                            if( ball.transform != this.transform && ball != null && ball.active && b.bodyObject.active )
                            {
                                if( dist < GamePlayOptions.taranSearchEnemyRadius )
                                {
                                    if( dist < min )
                                    {
                                        taranTarget = ball.transform;
                                        min = dist;
                                    }
                                }
                            }
                        }
    	            }
    	            
    	            if( taranTarget == null )
    	            {
    	                needContinue = true;
    	            }
    	            else
    	            {
    	                // Leaving the START state makes the next call take the Linecast branch and
    	                // check visibility instead of searching again.
    	                RoundingState = ROUNDING_STATES.TARAN;
    	                FindPathTo(taranTarget.position,true);
    	            }
    	        }
    	        else if (!Physics.Linecast(transform.position, taranTarget.position, out hit, layerMask)||hit.transform==taranTarget)
        		{
        			target = taranTarget;
    				playerWeapon.targetTransform = target;
        			lastVisiblePlayerPosition = target.position;
        			isStraifing = false;
        			AIState = AI_STATE.SEARCH_PLAYER;
        		}
        		else
        		{
        			AIState = AI_STATE.WATCH_FOR_PLAYER;	
        		}
    	    }
    	    else
    	    {
    	        taranTarget = null;
    	    }
    	
    	// Outside domination, a bot busy with its taran target skips the normal scan. In
    	// domination the scan always runs.
    	if(!GamePlayOptions.isDominationGame && !needContinue)
            return;
    	
    	Array targets = new Array();
    	Array tgtsForRanged = new Array();

	
		foreach(GameObject potTarget in potentialTargets)
		{
		    // Skipping a candidate at this bot's exact position also excludes the bot itself from
		    // its own list.
		    if(potTarget != null && potTarget.active && potTarget.transform.position != this.transform.position)
		    {
			    if (!Physics.Linecast(transform.position,potTarget.transform.position, out hit, layerMask)||hit.transform==potTarget.transform)
			    {
			        // This uses 3D distance, while the taran search above uses 2D distance.
			        float currentDistance = Vector3.Distance(this.transform.position,potTarget.transform.position);
			        
			        if( currentDistance < attackRange )
			            targets.Add(potTarget.transform);
			            
			        // Both bounds are strict, so a candidate exactly at min or max shot radius is
			        // not treated as ranged.
			        if( currentDistance < playerWeapon.currentShotMaxRadius && currentDistance > playerWeapon.currentShotMinRadius )
			            tgtsForRanged.Add(potTarget.transform);
			    }
		    }
		}
		
		if(targets.length==0)
		{
			// After losing sight during a search, the bot stops its path and strafing, falls back
			// to watching, and polls at the search rate.
			if(AIState==AI_STATE.SEARCH_PLAYER)
            {
                CancelInvoke("CanSeeTarget");
                InvokeRepeating("CanSeeTarget",1f/seeTargetPFInSearchPlayer,1f/seeTargetPFInSearchPlayer);
                searchPlayerTimeout = GamePlayOptions.EasyBotTimeToSearchEnemy;
                calculateBotStrongTimer = 1;
                aStarAlgorythm.pathList.Clear();
                flagOfStopingTranslation = true;
                
                isStraifing = false;
                straifingTimer = 0;
        		
        		AIState = AI_STATE.WATCH_FOR_PLAYER;
    	    }
    	    else if(AIState == AI_STATE.ATTACK_PLAYER)
    	    {
    	        // Unregisters before clearing target so the other bot does not keep this one in
    	        // its attacker list.
    	        if ( target != null && target.tag == "Enemy" )
    	        {
    	            NetAI tmpEnemy1 = (NetAI)target.gameObject.GetComponent(typeof(NetAI));
    	            tmpEnemy1.NetRemoveFromAtackingMe(transform);
    	        }
    	        
    	        target = null;

        		AIState = AI_STATE.ATTACK_BASE_TO_BASE;
    	    }
		}
		else
		{
		    // Candidates inside the shot band take priority. For example, with three candidates in
		    // attack range and one of them in the band, only that one is considered.
		    if( tgtsForRanged.length > 0 )
		    {
		        targets.Clear();
		        targets = tgtsForRanged;
		    }
		    
		    Transform closestEnemyRef = null;
	        BallHealthSystem closestEnemyBallSystem = null;
	        
	        closestEnemyRef = (Transform)targets[0];
            closestEnemyBallSystem = (BallHealthSystem)closestEnemyRef.gameObject.GetComponent(typeof(BallHealthSystem));
            // Despite its name, this holds the lowest health percentage seen. With 80, 35 and 60
            // percent, needIndex ends at 1.
            float maxHealthPercents = closestEnemyBallSystem.getHealthPercents();
            int needIndex = 0;
            for( int i = 1; i < targets.length; i++ )
            {
                closestEnemyRef = (Transform)targets[i];
                closestEnemyBallSystem = (BallHealthSystem)closestEnemyRef.gameObject.GetComponent(typeof(BallHealthSystem));
                
                float curDist = closestEnemyBallSystem.getHealthPercents();
                if( maxHealthPercents > curDist )
                {
                    needIndex = i;
                    maxHealthPercents = curDist;
                }
                
            }
			target = (Transform)targets[needIndex];
			playerWeapon.targetTransform = target;
	 		lastVisiblePlayerPosition = target.position;
	 		
	 		
        
    		// On the first acquisition from patrol or watch, the bot registers as the target's
    		// attacker, switches to the faster attack polling rate, and resets RoundingState to
    		// START so a taran target can be chosen again.
    		if(AIState == AI_STATE.PATROL || AIState == AI_STATE.WATCH_FOR_PLAYER)
	        {
	            if ( target.tag == "Enemy" )
    	        {
    	            NetAI tmpEnemy2 = (NetAI)target.gameObject.GetComponent(typeof(NetAI));
    	            tmpEnemy2.NetAddToAtackingMe(transform);
    	        }
    	        
	            CancelInvoke("CanSeeTarget");
                InvokeRepeating("CanSeeTarget",1f/seeTargetPFInAttackPlayer,1f/seeTargetPFInAttackPlayer);
                
    		    RoundingState = ROUNDING_STATES.START;
    	        
    		    isStraifing = false;
                straifingTimer = 0;
                
	            AIState = AI_STATE.SEARCH_PLAYER;
	            
    		}
    		else if(AIState == AI_STATE.ATTACK_BASE_TO_BASE)
	        {
	            if ( target.tag == "Enemy" )
    	        {
    	            NetAI tmpEnemy3 = (NetAI)target.gameObject.GetComponent(typeof(NetAI));
    	            tmpEnemy3.NetAddToAtackingMe(transform);
    	        }
        		
        	    AIState = AI_STATE.ATTACK_PLAYER;
    		}
		}
	}
	  	
	/// <summary>
	/// Outside domination, patrol and watch states drop any target, unregistering from it, and head
	/// base to base, while every other state stops moving and attacks. In domination it only sets
	/// stopSearchPath.
	/// </summary>
	public override void changeAIStateAfterFindPathForBonus()
	{
		if( !GamePlayOptions.isDominationGame )
		    if(AIState == AI_STATE.PATROL || AIState == AI_STATE.WATCH_FOR_PLAYER)
	        {
		        if ( target != null && target.tag == "Enemy" )
    	        {
    	            NetAI tmpEnemy1 = (NetAI)target.gameObject.GetComponent(typeof(NetAI));
    	            tmpEnemy1.NetRemoveFromAtackingMe(transform);
    	        }
	            target = null;
	            
	            AIState = AI_STATE.ATTACK_BASE_TO_BASE;
	        }
    	    else
    	    {
    	        flagOfStopingTranslation = true;
                
                isStraifing = false;
                straifingTimer = 0;
    	        
    	        AIState = AI_STATE.ATTACK_PLAYER;
    	    }
    	else
    	    dominationInfo.stopSearchPath = true;
	}
	
	public override void Initialize()
	{
		// Base initialization runs first. The managers are then looked up before their rates are
		// copied and used for scheduling.
		base.Initialize();
		
		aiManager = (NetAIManager)FindObjectOfType(typeof(NetAIManager));
		NM = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
		
		seeTargetPFInPatrol = aiManager.seeTargetPFInPatrol;
		seeTargetPFInAttackPlayer = aiManager.seeTargetPFInAttackPlayer;
	    seeTargetPFInSearchPlayer = aiManager.seeTargetPFInSearchPlayer;
	    
	    if( !GamePlayOptions.isDominationGame )
	    {
	        float bonusPerSecond = aiManager.seeForBonusPerSecond;
    		// The rate is calls per second. For example, 2 gives a call every 0.5 s, with the
    		// first one after 0.5 s.
    		InvokeRepeating("SearchForBonus",1f/bonusPerSecond, 1f/bonusPerSecond);
    		
    		AIState = AI_STATE.PATROL;
	    }
	    else
	    {
	        AIState = AI_STATE.ATTACK_BASE_TO_BASE;
	        dominationMakeDecisionRate = DominationManager.MakeDecisionRate;
	    }
		
   		// The weapon decision runs once per second, starting after one second.
   		InvokeRepeating("weaponMakeDecision",1f,1f);

   		Character = (CharacterController)GetComponent(typeof(CharacterController));
   		
   		lastVisitedWayPoint = null;
		
		RoundingState = ROUNDING_STATES.START;
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
		aStarAlgorythm = new BaseAStarResult();
		
		FindBonusObjects();
		
		flagIsLowAmountForBonus = false;
		
		startTurningMovement = false;
		
		// Patrol-rate polling starts here, and the later state changes in CanSeeTarget replace it.
		InvokeRepeating("CanSeeTarget",1f/seeTargetPFInPatrol,1f/seeTargetPFInPatrol);
		
        flagOfStopingTranslation = true;
		
        changingClosestPointRate = 0;
        
        // Stores the round point nearest to the spawn position, looked up by the index
        // FindClosestPointToPosition returns.
        currentClosestPoint = RoundPointsManager.roundPointList[BaseAStarAlgorythm.FindClosestPointToPosition(this.transform.position,this)];

		isWorking = false;
	}

	public override void targetDie(Transform dieTarget)
	{
		// Only the peer that owns this bot's network view handles target death. Other peers ignore
		// it.
		if( !networkView.isMine )
            return;
            
        base.targetDie(dieTarget);
	}

	public override GameObject[] GetMyPartners()
	{
        // Returns the same team list that CanSeeTarget uses for candidates.
        return NM.getTargetsObjectsForTeam(healthComponent.teamNumber);
	}
	
    public override void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
    }
    
    public override void Main () {
	}
}
