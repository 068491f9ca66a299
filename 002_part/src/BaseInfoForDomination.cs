/*
 * Holds the domination-mode state of one bot and decides its next goal. DominationMakeDecision
 * scores capture points that are contested or unowned, may add a bonus candidate, and sets
 * DomTarget and DomAIState. Update times out the isAttacked flag that teammates read. Subclasses
 * supply the component links and the partner list.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;

/// <summary>
/// One scored candidate; DomAIState is kept as an int and cast back to DOMINATION_TYPES when used.
/// </summary>
[Serializable]
public class DominationSearchResult
{
	public float estimation;
	public Transform transform;
	public int DomAIState;
}

[Serializable]
public class BaseInfoForDomination : MonoBehaviour
{
	public DOMINATION_TYPES DomAIState = DOMINATION_TYPES.DOM_INITIALL_VALUE;
	public Transform DomTarget;
	public bool stopSearchPath = true;
	/// <summary>
	/// Teammates read this in DominationMakeDecision to rush to this bot's controlPoint.
	/// </summary>
	public bool isAttacked;
	private float timeToChangeAttacked;
	public DominationPoint controlPoint;
	public DominationPoint ownPoint;
	public BallHealthSystem healthSystem;
	public BaseAI aiComponent;
	/// <summary>
	/// At 3 or more, DominationMakeDecision prefers going to a point over bonuses; it is reset in
	/// Initialize and when the state turns from DOM_EAT to DOM_GO_TO_POINT.
	/// </summary>
	public int bonusesTakeAfterLastGoToPoint;

	// Each subclass finds its own health system and AI here.
	public virtual void Awake()
	{
	}

	/// <summary>
	/// isAttacked clears about 4 seconds after the timer starts. The timer is reset when it clears,
	/// so each later attack lasts as long.
	/// </summary>
	public virtual void Update()
	{
		if (isAttacked)
		{
			timeToChangeAttacked = timeToChangeAttacked + Time.deltaTime;
			if (timeToChangeAttacked > 4.0f)
			{
				isAttacked = false;
				timeToChangeAttacked = 0;
			}
		}
	}

	public virtual UnityScript.Lang.Array GetMyPartners()
	{
		return null;
	}

	/// <summary>
	/// Removes only the first entry whose transform matches.
	/// </summary>
	public virtual void ExcludeFromArray(DominationPoint domPoint, UnityScript.Lang.Array array)
	{
		for (int i = 0; i < array.length; i++)
		{
			DominationPoint curPoint = array[i] as DominationPoint;
			
			if (curPoint.transform == domPoint.transform)
			{
				array.RemoveAt(i);
				break;
			}
		}
	}

	public virtual void Initialize()
	{
		stopSearchPath = true;
		ownPoint = null;
		bonusesTakeAfterLastGoToPoint = 0;
	}

	public virtual bool CheckConditionsForGoingToEnemyMove()
	{
		// Needs health above 90 percent, and only then checks for an active weapon above 0.
		bool criterion = healthSystem.getHealthPercents() > 0.9f;
		if (criterion)
		{
			criterion = aiComponent.playerWeapon.getHighestActiveWeapon() > 0;
		}

		return criterion;
	}

	/// <summary>
	/// Edits the caller's array: points whose owning is within 0.1 of this bot's team are dropped.
	/// It then picks the smallest path estimate from the bot's closest round point, so estimates
	/// 12, 7 and 9 pick the 7 one. When no point is left, target and state stay as they were.
	/// </summary>
	public virtual void GoToNearestNotMyPoint(UnityScript.Lang.Array myPartners, UnityScript.Lang.Array notWatchedPoints)
	{
		for (int i = 0; i < notWatchedPoints.length; i++)
		{
			DominationPoint curDomPoint = notWatchedPoints[i] as DominationPoint;
			if (Mathf.Abs(curDomPoint.owning - aiComponent.healthComponent.teamNumber) < 0.1f)
			{
				notWatchedPoints.RemoveAt(i);
				i--;
			}
		    
		}
		if (notWatchedPoints.length == 0) return;

		DominationPoint nearestPoint = notWatchedPoints[0] as DominationPoint;
		float value = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(aiComponent.currentClosestPoint.ID, nearestPoint.associatedRoundPoint.ID);
		 
		for (int i = 1; i < notWatchedPoints.length; i++)
		{
			DominationPoint curDomPoint = notWatchedPoints[i] as DominationPoint;
			float newValue = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(aiComponent.currentClosestPoint.ID, curDomPoint.associatedRoundPoint.ID);
			
			if (newValue < value)
			{
				value = newValue;
				nearestPoint = curDomPoint;
			}
		}
		
		DomTarget = nearestPoint.gameObject.transform;
		DomAIState = DOMINATION_TYPES.DOM_GO_TO_POINT;
	}
	/// <summary>
	/// Contested points of attacked partners score k1 over distance when owned by this team and k2
	/// over distance otherwise, and unowned points score k3 over distance, so nearer points score
	/// higher; each score is merged into globalResult through updateDominationResult.
	/// </summary>
	public virtual void DominationMakeDecision()
	{
		UnityScript.Lang.Array myPartners = GetMyPartners();
		DominationSearchResult globalResult = null;
		DominationPoint curDomPoint = null;
		float value = 0.0f;
		float curDomPointToMe = 0.0f;

		DOMINATION_TYPES prevDomAIState = DomAIState;
		
		#region Main algorythm
		if(DominationManager.dominationPoints == null)  return;
	    
		// Works on a new Array built from the manager's points; the removals below edit that
		// array.
		var notWatchedPoints = new UnityScript.Lang.Array(DominationManager.dominationPoints);
		
		if (notWatchedPoints.length == 0)
		{
			return;
		}
	    
		// True when the bot has no path left.
		stopSearchPath = aiComponent.aStarAlgorythm.pathList.length == 0;
		
		foreach (BaseInfoForDomination curPartner in myPartners)
		{
			BaseInfoForDomination partner = curPartner as BaseInfoForDomination;
			if ((partner != this) && (partner.controlPoint != null) && (partner.isAttacked))
			{
				curDomPointToMe = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(aiComponent.currentClosestPoint.ID, partner.controlPoint.associatedRoundPoint.ID);
				
				// The same ownership tolerance of 0.1 as in GoToNearestNotMyPoint.
				if (Mathf.Abs(partner.controlPoint.owning - healthSystem.teamNumber) < 0.1f)
				{
					value = DominationManager.k1 / curDomPointToMe;
				}
				else {
					value = DominationManager.k2 / curDomPointToMe;
				}
				// Removed so the unowned-point pass cannot score it again.
				ExcludeFromArray(partner.controlPoint, notWatchedPoints);
				globalResult = BaseAI.updateDominationResult(globalResult, value, 1, partner.controlPoint.transform);
			}
		}
		
		for (int i = 0; i < notWatchedPoints.length; i++)
		{
			curDomPoint = notWatchedPoints[i] as DominationPoint;
			if (curDomPoint != null)
			{
				if (curDomPoint.owning == 0)
				{
					curDomPointToMe = BaseAStarAlgorythm.DistanceBetweenPointsForEstimation(aiComponent.currentClosestPoint.ID, curDomPoint.associatedRoundPoint.ID);
					value = DominationManager.k3 / curDomPointToMe;
					globalResult = BaseAI.updateDominationResult(globalResult, value, 1, curDomPoint.transform);
					notWatchedPoints.RemoveAt(i);
					// Steps back so the entry shifted into slot i is still checked.
					i--;
				}
			}
		}
		
		// When nothing scored or 3 bonuses were taken, and the bot is healthy and armed, it heads
		// for the nearest point it does not own and the bonus search is skipped.
		if ((globalResult == null || bonusesTakeAfterLastGoToPoint >= 3) && CheckConditionsForGoingToEnemyMove())
		{
			GoToNearestNotMyPoint(myPartners, notWatchedPoints);
		}
		else
		{
			DominationSearchResult bonusSearchResult = aiComponent.DominationSearchForBonus();
			
			if (bonusSearchResult != null)
			{
				globalResult = BaseAI.updateDominationResult(globalResult, bonusSearchResult.estimation, bonusSearchResult.DomAIState, bonusSearchResult.transform);
			}
			#endregion
			 	
			// Fallback: above 80 percent health, go to a point; otherwise eat the nearest health
			// box, or go to a point when none is found.
			if (globalResult == null) {
			 	if (healthSystem.getHealthPercents() > 0.8f) {
			 		GoToNearestNotMyPoint(myPartners, notWatchedPoints);
			 	} else {
			 		Transform healthBox = (Transform) aiComponent.FindNearestHealthBox((UnityScript.Lang.Array) null);
			 		if (healthBox == null) {
			 			GoToNearestNotMyPoint(myPartners, notWatchedPoints);
			 		} else {
						DomTarget = healthBox;
						DomAIState = DOMINATION_TYPES.DOM_EAT;
			        }
			    }
			} else {
			    if (globalResult.transform == null)
			    {
			        Debug.Break();
			    }
			    else {
					DomTarget = globalResult.transform;
					DomAIState = (DOMINATION_TYPES) globalResult.DomAIState;
					if (DomAIState == DOMINATION_TYPES.DOM_GO_TO_POINT && prevDomAIState == DOMINATION_TYPES.DOM_EAT) {
						bonusesTakeAfterLastGoToPoint = 0;
					}
			    }
			}
		}
		// Leaving DOM_CONTROL_POINT for any other state sets the translation flag on the AI.
		if (prevDomAIState == DOMINATION_TYPES.DOM_CONTROL_POINT && DomAIState != DOMINATION_TYPES.DOM_CONTROL_POINT)
		{
			aiComponent.setFlagOfTranslationToTrue ();
		}
	}
	
	public virtual void Main() {}
}
