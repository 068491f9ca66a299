/*
 * Tracks match time and the two HUD scores, and ends the match once, when time runs out or a side
 * reaches the target. Start works out whether the match has any end condition, starts the timer
 * unless it is a network game, and polls UpdateFrags every second. The timer counts down from
 * GamePlayOptions.gameTimeAmount when that is above 1, and counts up from zero otherwise; a pause
 * cancels the repeating invoke, and ResumeTimerAfterPause restarts it. UpdateFrags reads scores
 * from NetCommonDatas, BallHealthSystem components or DominationManager, depending on the mode,
 * and stores them in leftValue/rightValue. EndGame then decides the win, awards place points,
 * saves to the database and hands the result to PauseManagerScript.
 */
using UnityEngine;

public class FragsSystemScript : MonoBehaviour {
	/// <summary>
	/// In local non-domination games UpdateFrags returns early unless this flag is set, and it
	/// clears the flag when it uses it.
	/// </summary>
	public bool updateFragGUI = false;

	private BallHealthSystem playerHealthSystem;
	private NetCommonDatas NCD;
	private DominationManager DomManager;
	private AIManager AIM;

	public bool timeExpired;

	/// <summary>
	/// Last left/right scores read by UpdateFrags; EndGame compares them against the maximum to
	/// decide the win.
	/// </summary>
	public float leftValue;
	public float rightValue;

	public bool isOnPause = false;
	/// <summary>
	/// Set by EndGame, so that UpdateFrags ends the match at most once.
	/// </summary>
	bool alreadyEndGame = false;
	
	/// <summary>
	/// True when there is neither a time limit nor a score target; UpdateFrags then never calls
	/// EndGame.
	/// </summary>
	bool isInfinityGame;

	/// <summary>
	/// Seconds remaining when counting down, seconds elapsed when counting up.
	/// </summary>
	float timerAmount;
	
	public virtual void ResumeTimerAfterPause ()
	{
		isOnPause = false;
		// Uses the same threshold as StartGameTimer, so the matching timer resumes; CancelInvoke
		// first keeps repeated calls from stacking two invokes.
		if (GamePlayOptions.gameTimeAmount<=1)
		{
			CancelInvoke("UpdateTimerUp");
			InvokeRepeating("UpdateTimerUp", 1.0f, 1.0f);
		}
		else
		{
			CancelInvoke("UpdateTimer");
			InvokeRepeating("UpdateTimer", 1.0f, 1.0f);
		}
		
	}
	
	public virtual void UpdateTimerUp () 
	{
		// A tick during a pause cancels its own invoke; only ResumeTimerAfterPause starts it
		// again.
		if(isOnPause)
			CancelInvoke("UpdateTimerUp");
		else
		{
			timerAmount ++;
			GameElements.@object.SetTime(timerAmount, false);
		}
	}
	
	public virtual void UpdateTimer () {
		
		if(isOnPause)
			CancelInvoke("UpdateTimer");
		else
		{
			if (timeExpired)
			{
				CancelInvoke("UpdateTimer");
			}
			else
			{
				timerAmount -= 1.0f;
				// Zero is still shown, and the match expires one tick later: from 3 the ticks show
				// 2, 1, 0, then -1 ends the timer.
				if (timerAmount > -0.5f)
				{
					GameElements.@object.SetTime(timerAmount);
				}
				else
				{
					CancelInvoke("UpdateTimer");
					TimeExpired();
				}
			}
		}
	}
	
	public virtual void TimeExpired()
	{        
		timeExpired = true;
		
		// Setting updateFragGUI lets the UpdateFrags call below pass its early return in local
		// games, and timeExpired makes it call EndGame.
		updateFragGUI = true;

		Debug.Log("In FragsSystemScript TimeExpired()");
		UpdateFrags();
	}
	
	public virtual void StartGameTimer()
	{
		if(GamePlayOptions.gameTimeAmount>1)
		{
			timerAmount = GamePlayOptions.gameTimeAmount;
			GameElements.@object.SetTime(timerAmount);
			// The first tick comes after 4 seconds in network games and after 1 second otherwise.
			InvokeRepeating("UpdateTimer", NetworkOptions.isNetworkGame?4f:1.0f, 1.0f);
		}
		else
		{
			timerAmount = 0;
			InvokeRepeating("UpdateTimerUp", NetworkOptions.isNetworkGame?4f:1.0f, 1.0f);
		}
	}

    public virtual void Start ()
    {
		alreadyEndGame = false;
		timeExpired = false;

		// Example: gameTimeAmount 0, not domination, countOfFragsToEndLevel 0 gives true. A
		// gameTimeAmount of exactly 1 counts up but leaves this false.
		isInfinityGame = GamePlayOptions.gameTimeAmount < 1 &&
				(!GamePlayOptions.isDominationGame && GamePlayOptions.countOfFragsToEndLevel == 0 ||
				GamePlayOptions.isDominationGame && GamePlayOptions.targetDominationPoints < 1);
		
		Debug.Log("isInfinityGame = " + isInfinityGame);

		AIM = (AIManager)FindObjectOfType(typeof(AIManager));
		if (!NetworkOptions.isNetworkGame)
			StartGameTimer();
        // Polling runs in every mode, including network games where StartGameTimer is not called
        // here.
        InvokeRepeating("UpdateFrags", 1.0f, 1.0f);
    }

    /// <summary>
    /// maxFragsCount is the higher score. A win needs the player's side to equal it and to be
    /// strictly above the other side, so with left 10 and right 10 no one wins. The network and
    /// local branches apply the same rules.
    /// </summary>
    public virtual void EndGame (float maxFragsCount)
    {
		alreadyEndGame = true;
        Instantiate(GameSingleton.SM.missionFinishSound, Vector3.zero, Quaternion.identity);
        PauseManagerScript errorMessageScript = (PauseManagerScript)GameObject.Find("PauseManagerScript").GetComponent(typeof(PauseManagerScript));
		
		
		bool isWin = false;
		
		Debug.Log("In FSS EndGame() maxFragsCount=" + maxFragsCount + "; leftValue="+ leftValue + "; rightValue=" + rightValue);
		
		
		
		if(NetworkOptions.isNetworkGame)
		{
			if(GamePlayOptions.isTeamDeathmatch || GamePlayOptions.isDominationGame)
			{
				isWin = (GamePlayOptions.playerTeamNumber == 1 && maxFragsCount == leftValue && leftValue > rightValue ||
						GamePlayOptions.playerTeamNumber == -1 && maxFragsCount == rightValue && leftValue < rightValue );
			}
			else
			{
				isWin = (maxFragsCount == leftValue && leftValue > rightValue);
			}
		}
		else
		{
			if(GamePlayOptions.isTeamDeathmatch || GamePlayOptions.isDominationGame)
			{
				isWin = (GamePlayOptions.playerTeamNumber == 1 && maxFragsCount == leftValue && leftValue > rightValue ||
						GamePlayOptions.playerTeamNumber == -1 && maxFragsCount == rightValue && leftValue < rightValue );
			}
			else
			{
				isWin = (maxFragsCount == leftValue && leftValue > rightValue);
			}
		}
		
		CalculatePointsIfWin(isWin);
		
		errorMessageScript.EndGame(isWin);
    }
	
	/// <summary>
	/// Finds the player's place and the number of distinct places, adds place points, then saves
	/// the result. Local games get this only in campaigns.
	/// </summary>
	public virtual void CalculatePointsIfWin(bool iWin)
	{
		int myPlace = 0;
		int maxPlace = 0;
		
		if(NetworkOptions.isNetworkGame)
		{
			if(NCD==null)
				NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
			myPlace = NCD.myPlace;
			maxPlace = NCD.maxPlace;
		}
		else
		{
			if(!GamePlayOptions.isCampaignGame)
				return;
			
			BallHealthSystem[] SS = (BallHealthSystem[])FindObjectsOfType(typeof(BallHealthSystem));
			
			BallHealthSystem T = null;
			int i = 0;
			int j = 0;
			// Repeated adjacent swaps sort the array by fragCount in descending order: each pass
			// walks from the end toward index 0.
			for (i = 0; i < SS.Length; i++)
			{
				j = SS.Length - 1;
				while(j>0)
				{
					if(SS[j].fragCount > SS[j-1].fragCount)
					{
						T = SS[j];
						SS[j] = SS[j-1];
						SS[j-1] = T;
					}
					j--;
				}	
			}
			
			for (i = 0; i < SS.Length; i++)
				Debug.Log(i + " : " + SS[i].fragCount);
				
			BallHealthSystem playerTeam = (BallHealthSystem)GameObject.FindWithTag("Player").GetComponent(typeof(BallHealthSystem));
			
			// In team modes only members of the player's team are ranked.
			if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
			{
				var tempArray = new UnityScript.Lang.Array();
				for (i = 0; i < SS.Length; i++)
				{
					T = SS[i];
						
					if(T.teamNumber == playerTeam.teamNumber)
						tempArray.Add(T);
				}
				
				SS = (BallHealthSystem[])tempArray.ToBuiltin(typeof(BallHealthSystem));
			}
			
			int[] indexes = new int[SS.Length];
			for (i = 0; i < indexes.Length; i++)
				indexes[i] = 1;
				
			maxPlace = 0;
			int lastPointsCount = 10000;
			// Dense ranking: maxPlace increases only when fragCount drops below the previous
			// entry, so equal counts share a place. Frags 8, 8, 5 give places 1, 1, 2 and maxPlace
			// 2. The first entry gets place 1 only if its fragCount is under 10000.
			for (i = 0; i < SS.Length; i++)
			{
				if(SS[i].fragCount < lastPointsCount)
					maxPlace++;
				if(SS[i].gameObject == playerTeam.gameObject)
					myPlace = maxPlace;
					
				lastPointsCount = SS[i].fragCount;
			}
		}
		
		// No place points when the player holds the last distinct place. This includes a single
		// place, where place 1 is also the last.
		if(myPlace!=maxPlace)
		{
			var pointsForPlace = 0;
			// In team modes the amount is paid only on a win. Third place pays 15000 in team modes
			// and 10000 otherwise.
			switch(myPlace)
			{
				case 1:
					if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
					{
						if(iWin)
							pointsForPlace = 30000;
					}
					else
						pointsForPlace = 30000;
					break;
				case 2:
					if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
					{
						if(iWin)
							pointsForPlace = 20000;
					}
					else
						pointsForPlace = 20000;
					break;
				case 3:
					if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
					{
						if(iWin)
							pointsForPlace = 15000;
					}
					else
						pointsForPlace = 10000;
					break;
				default:
					break;
			}
			
			GamePlayOptions.currentGamePoints += pointsForPlace;
		}
		
		GAME_MODS modType = GAME_MODS.DM;
		if(GamePlayOptions.isDominationGame)
			modType = GAME_MODS.DOM;
		else if(GamePlayOptions.isTeamDeathmatch)
			modType = GAME_MODS.TDM;
		else
			modType = GAME_MODS.DM;
			
		DatabaseCell D = null;
			
		// Network results add this game's points to the stored total for the player's cell, and
		// are shared online only when score sharing is enabled.
		if(NetworkOptions.isNetworkGame)
		{
			int i = GamePlayOptions.database.GetMyNetworkPosition(); 
			D = GamePlayOptions.database.GetNetworkCellAtIndex(i);
			D.playerID = DatabaseInterface.UID;
			D.points = D.points + GamePlayOptions.currentGamePoints;
			D.playerName = GUIManagerMainScene.GetPlayerName();
			GamePlayOptions.database.SaveNetwork(D);
			
			if(GUIManagerMainScene.GetScoreSharing())
				GameSingleton.NM.SaveToDBNetResult(D.points, DatabaseInterface.UID, GUIManagerMainScene.GetPlayerName(), modType);
		}
		else
		{
			// Campaign games store a new cell for the level with only this game's points; other
			// local games save nothing.
			if(GamePlayOptions.isCampaignGame)
			{
				D = new DatabaseCell(GamePlayOptions.currentCampaignLevelNumber, GamePlayOptions.currentGamePoints, DatabaseInterface.UID, modType, GUIManagerMainScene.GetPlayerName());
				GamePlayOptions.database.SaveCampaign(D);
			}
		}
	}
	
	/// <summary>
	/// Bar fill is value divided by the target, or 0 with no target: 15 of a target of 20 gives
	/// 0.75. The parameters shadow the fields, which this method leaves unchanged.
	/// </summary>
	public virtual void SetGUIFragsOrPoints(float leftValue, float rightValue)
	{
		if(GamePlayOptions.isDominationGame)
		{	
			GameElements.@object.SetLeftBar(Mathf.FloorToInt(leftValue), GamePlayOptions.targetDominationPoints>=1 ? leftValue/GamePlayOptions.targetDominationPoints : 0);
			GameElements.@object.SetRightBar(Mathf.FloorToInt(rightValue), GamePlayOptions.targetDominationPoints>=1 ? rightValue/GamePlayOptions.targetDominationPoints : 0);
		}
		else
		{
			GameElements.@object.SetLeftBar(Mathf.FloorToInt(leftValue), GamePlayOptions.countOfFragsToEndLevel!=0 ? leftValue/GamePlayOptions.countOfFragsToEndLevel : 0);
			GameElements.@object.SetRightBar(Mathf.FloorToInt(rightValue), GamePlayOptions.countOfFragsToEndLevel!=0 ? rightValue/GamePlayOptions.countOfFragsToEndLevel : 0);
		}
	}

    /// <summary>
    /// Reads the current scores for the mode, updates the HUD and the left/right fields, then
    /// checks the end conditions.
    /// </summary>
    public virtual void UpdateFrags ()
    {
        float maxFragsCount = 0;

        int i = 0;
		
		int fragsCount = 0;

        int teamLeftFrags = 0;
        int teamRightFrags = 0;

        int tempFragsCount = 0;

        Transform[] targets;

        if(!GamePlayOptions.isDominationGame)
        {
			if (NetworkOptions.isNetworkGame)
	        {
	            // The tick that first finds NetCommonDatas returns at once; scores are read from
	            // the next tick on.
	            if(NCD==null)
	            {
	                NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
	                return;
	            }

	            // The HUD and fields change only when NetCommonDatas flags new frags, but
	            // maxFragsCount is taken on every tick.
	            if(NCD.fragsUpdated)
	            {
	                leftValue = NCD.myFrags;

	                if (GamePlayOptions.isTeamDeathmatch)
	                {
	                    SetGUIFragsOrPoints(NCD.myFrags, NCD.maxFrags);
	                    rightValue = NCD.maxFrags;
	                }
	               else
	                {
	                    // In free-for-all, when the player's frags equal the maximum, the right
	                    // side shows preMaxFrags instead of the player's own count.
	                    SetGUIFragsOrPoints(NCD.myFrags, (NCD.myFrags != NCD.maxFrags) ? NCD.maxFrags : NCD.preMaxFrags);
	                    rightValue = (NCD.myFrags != NCD.maxFrags) ? NCD.maxFrags : NCD.preMaxFrags;
	                }	                

	                NCD.fragsUpdated = false;
	            }

	            maxFragsCount = Mathf.Max(NCD.maxFrags, NCD.myFrags);
	        } 
            else
	        {
				// Local games recompute only when updateFragGUI is set, and otherwise return
				// before the end check.
				if(!updateFragGUI)
					return;
				else
                   updateFragGUI = false;	            
	                
	            if (GamePlayOptions.isTeamDeathmatch)
	            {
	                fragsCount = 0;
	                tempFragsCount = 0;

	                BallHealthSystem tempPHS = null;

	                targets = null;

	                // Frags of team -1 are summed into the left value and those of team 1 into the
	                // right.
	                targets = AIM.getTargetsObjectsForTeam(-1);
	                foreach (Transform AI in targets)
	                {
	                    tempPHS = (BallHealthSystem)AI.gameObject.GetComponent(typeof(BallHealthSystem));
	                    fragsCount += tempPHS.fragCount;
	                }

	                targets = AIM.getTargetsObjectsForTeam(1);
	                foreach (Transform player in targets)
	                {
	                    tempPHS = (BallHealthSystem)player.gameObject.GetComponent(typeof(BallHealthSystem));
	                    tempFragsCount += tempPHS.fragCount;
	                }

	                SetGUIFragsOrPoints(fragsCount, tempFragsCount);
	                leftValue = fragsCount;
	                rightValue = tempFragsCount;

	                maxFragsCount = Mathf.Max(fragsCount, tempFragsCount);
	            } 
                else
	            {	            	
	                if (playerHealthSystem == null)
				    {
				        playerHealthSystem = (BallHealthSystem)GameObject.FindWithTag("Player").GetComponent(typeof(BallHealthSystem));
				        if (playerHealthSystem == null)
				            return;
				    }
				
				    fragsCount = playerHealthSystem.fragCount;
				
				    tempFragsCount = 0;
				
				    GameObject[] Enemys = GameSingleton.AIM.getEnemysArray();
				
				    BallHealthSystem Temp;
				    foreach (GameObject Enemy in Enemys)
				    {
				        Temp = (BallHealthSystem)Enemy.GetComponent(typeof(BallHealthSystem));
					    
				        // The right value is the single highest enemy count, not a sum; it stays 0
				        // with no enemies.
				        if (Temp.fragCount>tempFragsCount)
							tempFragsCount = Temp.fragCount;
				    }
				
				    SetGUIFragsOrPoints(fragsCount, tempFragsCount);
				    leftValue = fragsCount;
				    rightValue = tempFragsCount;
				
				    maxFragsCount = Mathf.Max(leftValue, rightValue);
	            }
	        }	        
        } 
        else
		{
			// The tick that first finds DominationManager leaves maxFragsCount at 0.
			if (DomManager == null)
				DomManager = (DominationManager)FindObjectOfType(typeof(DominationManager));
			else
			{
	            SetGUIFragsOrPoints(DomManager.redTeamPoints, DomManager.blueTeamPoints);
	            leftValue = DomManager.redTeamPoints;
	            rightValue = DomManager.blueTeamPoints;

	            maxFragsCount = Mathf.Max(leftValue, rightValue);
	        }
		}

		if (!isInfinityGame && !alreadyEndGame)
		{
		// An expired timer ends the match whatever the score; otherwise the mode's target must be
		// set and reached.
		if(timeExpired || (!GamePlayOptions.isDominationGame && GamePlayOptions.countOfFragsToEndLevel != 0 && maxFragsCount >= GamePlayOptions.countOfFragsToEndLevel ||
			GamePlayOptions.isDominationGame && GamePlayOptions.targetDominationPoints >=1 && maxFragsCount >= GamePlayOptions.targetDominationPoints))
        {
            EndGame(maxFragsCount);
        }
        }
    }
}
