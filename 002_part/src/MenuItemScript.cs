/*
 * Holds the settings of one menu button and, when it is touched, turns them into global game
 * settings and starts a level. TouchUp branches on the action string: arrows page the parent
 * MenuViewScript, the load actions set up a local game with bots, and the start_server and
 * start_client actions also prepare NetworkOptions, pause network sending and the message queue,
 * and close the LookForServer client before loading. setServerNameAndLevel can fill the same
 * fields from a newline-separated server message before start_client runs. TouchUp calls the
 * helper methods in a fixed order.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuItemScript : MonoBehaviour{
/// <summary>
/// Copied into GamePlayOptions.currentBonusPrefab only by the three local load actions.
/// </summary>
public GameObject bonusPrefab;

	public string levelToLoad;
	
	/// <summary>
	/// Becomes GamePlayOptions.currentMaximumPlayers in the start_server actions;
	/// setServerNameAndLevel sets it from field 6.
	/// </summary>
	public int maxAllowedPlayersAmount;
	/// <summary>
	/// Selects the branch in TouchUp. A value that matches no branch does nothing, and TouchUp
	/// returns null.
	/// </summary>
	public string action;
	public string server_name;
	public string server_ip;
	public int server_port;
	
	/// <summary>
	/// Parsed from field 10 of the server message.
	/// </summary>
	public float minimumSupportingVersion;
	
	/// <summary>
	/// setServerNameAndLevel sets at most one of these two flags. When both are false, start_client
	/// clears both mode flags.
	/// </summary>
	public bool isNetDominationGame;
	public bool isNetTeamDeathmatch;
	
	public bool isCampaignView;
	
	//GamePlayOptions variables List
	public int FragsAmount;
	/// <summary>
	/// setServerNameAndLevel sets this only for DomGame; SetupBotsParametrs copies it to
	/// GamePlayOptions.targetDominationPoints.
	/// </summary>
	public float DominationPoints;
	public float TimeAmount;
	
	/// <summary>
	/// These three counts plus one give GamePlayOptions.currentPlayersAmount; for example, 2, 1 and
	/// 0 give 4.
	/// </summary>
	public int easyBotsInLevel;
	public int mediumBotsInLevel;
	public int hardBotsInLevel;

	public int redBotsInLevel;
	public string[] botsNames;
	
	/// <summary>
	/// MenuViewScript.Start sets this on campaign pages, marking pages up to the last unlocked
	/// level as active.
	/// </summary>
	public bool isActive = true;
	public int campaignLevelNumber;
	/// <summary>
	/// Chooses between LoadLevelAsync and LoadLevel in the three local load actions; the
	/// synchronous path makes TouchUp return null.
	/// </summary>
	internal bool isAsync = true;

    /// <summary>
    /// Splits the message on newlines and reads fields by index: 1 server IP, 2 level, 3 mode, 4
    /// time, 5 frags or domination points, 6 max players, 7 port, 8 server name and 10 minimum
    /// version. A message with fewer than eleven fields throws IndexOutOfRangeException, and a
    /// non-numeric port throws FormatException from Convert.ToInt32. For example, mode DomGame with
    /// field 5 set to 50 sets DominationPoints to 50.
    /// </summary>
    public virtual void setServerNameAndLevel(string serverMessage){
	    string[] splittedArray;
	    string curString;
	    
	    // Indexing the one-character string gives the newline char, which Split takes as its
	    // separator.
	    splittedArray = serverMessage.Split("\n"[0]);
	    
	    curString = splittedArray[1];
	    server_ip = curString;
	    
	    curString = splittedArray[2];
	    levelToLoad = splittedArray[2];
	    Debug.Log("In setServerNameAndLevel levelToLoad="+levelToLoad);
	    
	    curString = splittedArray[3];
	    // Only the flag for the matching mode is set; the other is cleared.
	    if(curString == "DomGame")
	   	{
	   		isNetDominationGame = true;
	   		isNetTeamDeathmatch = false;
	   		
	   		curString = splittedArray[5];
			// Domination mode reads field 5 as the point target and leaves FragsAmount unchanged.
			DominationPoints = UnityBuiltins.parseInt(curString);
			
	   	}
	   	else if(curString == "TeamGame")
	   	{
	   		isNetDominationGame = false;
	   		isNetTeamDeathmatch = true;
	   		
	   		curString = splittedArray[5];
	   		FragsAmount = UnityBuiltins.parseInt(curString);
	   	}
	   	else
	   	{
	   		// Any other mode string clears both flags and still reads field 5 as frags.
	   		isNetDominationGame = false;
	   		isNetTeamDeathmatch = false;
	   		
	   		curString = splittedArray[5];
	   		FragsAmount = UnityBuiltins.parseInt(curString);
	   	}
		
		curString = splittedArray[4];
		// The time is parsed as an integer and stored in a float field.
		TimeAmount = UnityBuiltins.parseInt(curString);
	   	

		curString = splittedArray[6];
		maxAllowedPlayersAmount = UnityBuiltins.parseInt(curString);
		
		curString = splittedArray[7];
	    server_port = Convert.ToInt32(curString);

	    curString = splittedArray[8];
	    server_name = curString;
	    
	    curString = splittedArray[10];
	    minimumSupportingVersion = UnityBuiltins.parseFloat(curString);
		Debug.Log("End of setServerNameAndLevel maxAllowedPlayersAmount ="+maxAllowedPlayersAmount);
	}
	
	/// <summary>
	/// Resets the team counts and copies the limits from GamePlayOptions, so SetupBotsParametrs has
	/// to run first for this button's values to reach NetworkOptions.
	/// </summary>
	public virtual void InitializeNetVariables(){
		//Setting up Network Values
	    NetworkOptions.redPlayers = 0;
	    NetworkOptions.bluePlayers = 0;
	    
	    NetworkOptions.gameTimeAmount = GamePlayOptions.gameTimeAmount;
	   	NetworkOptions.countOfFragsToEndLevel = GamePlayOptions.countOfFragsToEndLevel;
	   	NetworkOptions.targetDominationPoints = GamePlayOptions.targetDominationPoints;
	}
	
	/// <summary>
	/// Marks the game as a campaign game at this button's level number and resets the score to
	/// zero.
	/// </summary>
	public virtual void SetupCampaigh(){
		GamePlayOptions.isCampaignGame = true;
		GamePlayOptions.currentCampaignLevelNumber = campaignLevelNumber;
		GamePlayOptions.currentGamePoints = 0;
	}
	
	/// <summary>
	/// Copies this button's bot and limit settings into GamePlayOptions. The player count is the
	/// sum of the three bot counts plus one, computed in a checked context, so an overflowing sum
	/// throws OverflowException instead of wrapping.
	/// </summary>
	public virtual void SetupBotsParametrs(){
		GamePlayOptions.easyBotsInLevel = easyBotsInLevel;
        GamePlayOptions.mediumBotsInLevel = mediumBotsInLevel;
        GamePlayOptions.hardBotsInLevel = hardBotsInLevel;
        GamePlayOptions.botsNamesInLevel = botsNames;
        
        GamePlayOptions.redBotsInLevel = redBotsInLevel;
        
        	
        //Count usersAmount
        GamePlayOptions.currentPlayersAmount = checked(easyBotsInLevel+mediumBotsInLevel+hardBotsInLevel+1);
        
        GamePlayOptions.gameTimeAmount = TimeAmount;
        GamePlayOptions.countOfFragsToEndLevel = FragsAmount;
        GamePlayOptions.targetDominationPoints = DominationPoints;
	}
	/// <summary>
	/// Disables sending for group 0 and pauses the incoming message queue before the level loads.
	/// It also applies NetworkOptions.lastLevelPrefix, so messages tagged with a different prefix
	/// are told apart from those of the new level.
	/// </summary>
	public virtual void SetupWarmUp(){
		Network.SetSendingEnabled(0, false);
	    Network.isMessageQueueRunning = false;
	    Network.SetLevelPrefix(NetworkOptions.lastLevelPrefix);
	    Debug.Log("Loading level "+levelToLoad+" with prefix "+NetworkOptions.lastLevelPrefix);
	    
		
	    NetworkOptions.isNetworkGame = true;
	}

	//This function sets up GamePlayOptions global variable before onLevelWasLoaded   
	public virtual AsyncOperation TouchUp(){
		AsyncOperation async = null;
		MenuViewScript menuView;
		LookForServer lookForServer;
		if(action=="leftArrow")
		{
			menuView = (MenuViewScript)transform.parent.gameObject.GetComponent(typeof(MenuViewScript));
			menuView.changePageTo(-1);
		}
		else if(action=="rightArrow")
		{
			menuView = (MenuViewScript)transform.parent.gameObject.GetComponent(typeof(MenuViewScript));
			menuView.changePageTo(1);
		}
		else if(action=="loadTeamLevel")
		{	
			// Each load scales the button by 1.05 on x and y, so a scale of (2,1,1) becomes
			// (2.1,1.05,1).
			float newX=transform.localScale.x*1.05f;
			Vector3 newScale=transform.localScale;
				newScale.x=newX;
				transform.localScale=newScale;
			float newY=transform.localScale.y*1.05f;
				newScale=transform.localScale;
				newScale.y=newY;
				transform.localScale=newScale;
			if(isCampaignView)
				SetupCampaigh();
			else
				GamePlayOptions.isCampaignGame = false;
			
			// Local loads clear the warm-up and network-game flags that an earlier network setup
			// may have left set.
			NetworkOptions.inWarmUp = false;
			NetworkOptions.isNetworkGame = false;
			
			SetupBotsParametrs();
			lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
			// The null check skips closeClient when the scene has no LookForServer.
			if(lookForServer)
				lookForServer.closeClient();
				
			GamePlayOptions.currentBonusPrefab = bonusPrefab;
			// Local games set only the GamePlayOptions mode flags; the NetworkOptions mode flags
			// keep their previous values.
			GamePlayOptions.isDominationGame = false;
			GamePlayOptions.isTeamDeathmatch = true;
			
			if(isAsync == true)
			async = Application.LoadLevelAsync(levelToLoad);
			else
		    Application.LoadLevel(levelToLoad);
		}
		
		else if(action=="loadDominationLevel")
		{
			float newXD=transform.localScale.x*1.05f;
			Vector3 newScaleD=transform.localScale;
				newScaleD.x=newXD;
				transform.localScale=newScaleD;
			float newYD=transform.localScale.y*1.05f;
				newScaleD=transform.localScale;
				newScaleD.y=newYD;
				transform.localScale=newScaleD;
			if(isCampaignView)
				SetupCampaigh();
			else
				GamePlayOptions.isCampaignGame = false;
			
			NetworkOptions.inWarmUp = false;
			NetworkOptions.isNetworkGame = false;
			
			SetupBotsParametrs();
			lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
			if(lookForServer)
				lookForServer.closeClient();
				
			
			GamePlayOptions.currentBonusPrefab = bonusPrefab;
			GamePlayOptions.isDominationGame = true;
			GamePlayOptions.isTeamDeathmatch = false;
			
			
			
			if(isAsync == true)
			async = Application.LoadLevelAsync(levelToLoad);
			else
		    Application.LoadLevel(levelToLoad);
		}
		
		else if(action=="loadLevel")
		{	
			float newXL=transform.localScale.x*1.05f;
			Vector3 newScaleL=transform.localScale;
				newScaleL.x=newXL;
				transform.localScale=newScaleL;
			float newYL=transform.localScale.y*1.05f;
				newScaleL=transform.localScale;
				newScaleL.y=newYL;
				transform.localScale=newScaleL;
			if(isCampaignView)
				SetupCampaigh();
			else
				GamePlayOptions.isCampaignGame = false;
			
			Debug.Log("PlayersAmount = "+GamePlayOptions.currentPlayersAmount);
			NetworkOptions.inWarmUp = false;
			NetworkOptions.isNetworkGame = false;
			
			SetupBotsParametrs();
			lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
			if(lookForServer)
				lookForServer.closeClient();
				
			GamePlayOptions.currentBonusPrefab = bonusPrefab;
			GamePlayOptions.isDominationGame = false;
			GamePlayOptions.isTeamDeathmatch = false;
			
			if(isAsync == true)
			async = Application.LoadLevelAsync(levelToLoad);
			else
		    Application.LoadLevel(levelToLoad);
		}
		
		else if(action=="start_server"){
			
			// Order matters: SetupBotsParametrs fills GamePlayOptions, InitializeNetVariables
			// copies its limits, and NetGamePlayersCount reads the currentPlayersAmount that
			// SetupBotsParametrs computed.
			GamePlayOptions.isCampaignGame = false;
			GamePlayOptions.currentGamePoints = 0;
			SetupBotsParametrs();
			
			
			InitializeNetVariables();
			SetupWarmUp();
			
			NetworkOptions.NetGamePlayersCount = GamePlayOptions.currentPlayersAmount;
			
			NetworkOptions.amIServer = true;
		    // The level name is stored after a newline, the same separator setServerNameAndLevel
		    // splits server messages on.
		    NetworkOptions.serverLevelName = "\n"+levelToLoad;
		    lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
		    // The server and client branches call closeClient without a null check, so the scene
		    // must contain a LookForServer.
		    lookForServer.closeClient();
		    
		    GamePlayOptions.currentMaximumPlayers = maxAllowedPlayersAmount;
			
			GamePlayOptions.isDominationGame = false;
			NetworkOptions.isDominationGame = false;
			
			GamePlayOptions.isTeamDeathmatch = false;
			NetworkOptions.isTeamDeathmatch = false;
		    // Server starts always load asynchronously, whatever isAsync holds.
		    async = Application.LoadLevelAsync(levelToLoad);
		}
		
		else if(action=="start_server_domination"){
			
			GamePlayOptions.isCampaignGame = false;
			GamePlayOptions.currentGamePoints = 0;
			SetupBotsParametrs();
			
			InitializeNetVariables();
			SetupWarmUp();
			
			NetworkOptions.NetGamePlayersCount = GamePlayOptions.currentPlayersAmount;
			
			NetworkOptions.amIServer = true;
		    NetworkOptions.serverLevelName = "\n"+levelToLoad;
		    Debug.Log("NetworkOptions.serverLevelName = "+levelToLoad);
		    lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
		    lookForServer.closeClient();
		    
		    GamePlayOptions.currentMaximumPlayers = maxAllowedPlayersAmount;
			
			GamePlayOptions.isDominationGame = true;
			NetworkOptions.isDominationGame = true;
			
			GamePlayOptions.isTeamDeathmatch = false;
			NetworkOptions.isTeamDeathmatch = false;
		    async = Application.LoadLevelAsync(levelToLoad);
		}
		
		else if(action=="start_server_team"){
			GamePlayOptions.isCampaignGame = false;
			GamePlayOptions.currentGamePoints = 0;
			SetupBotsParametrs();
			
			InitializeNetVariables();
			SetupWarmUp();
			
			
			
			NetworkOptions.NetGamePlayersCount = GamePlayOptions.currentPlayersAmount;
			NetworkOptions.amIServer = true;
		    NetworkOptions.serverLevelName = "\n"+levelToLoad;
		    lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
		    lookForServer.closeClient();
		    
		    
		    GamePlayOptions.currentMaximumPlayers = maxAllowedPlayersAmount;
			
			GamePlayOptions.isDominationGame = false;
			NetworkOptions.isDominationGame = false;
			
			GamePlayOptions.isTeamDeathmatch = true;
			NetworkOptions.isTeamDeathmatch = true;
			
		    async = Application.LoadLevelAsync(levelToLoad);

		}
		
		//******Start Client******//
		else if(action=="start_client")
		{
			GamePlayOptions.isCampaignGame = false;
			GamePlayOptions.currentGamePoints = 0;
			
			// The client takes the server address and port from fields that setServerNameAndLevel
			// fills; emptyPortNumber becomes the base to which ClientUDPManager adds 5 and 10.
			NetworkOptions.amIServer = false;
			NetworkOptions.serverName = server_ip;
			NetworkOptions.emptyPortNumber = server_port;
			
			//Enter the level data
			
			SetupBotsParametrs();
			
			InitializeNetVariables();
			SetupWarmUp();
			
			lookForServer = (LookForServer)FindObjectOfType(typeof(LookForServer));
		    lookForServer.closeClient();
		    
		    // The flags read from the server message set both the GamePlayOptions and the
		    // NetworkOptions mode, and domination is checked first.
		    if(isNetDominationGame)
		    {
		    	GamePlayOptions.isDominationGame = true;
		    	NetworkOptions.isDominationGame = true;
		    	
		    	GamePlayOptions.isTeamDeathmatch = false;
				NetworkOptions.isTeamDeathmatch = false;
		    }
		    else if(isNetTeamDeathmatch)
			{
				GamePlayOptions.isDominationGame = false;
		    	NetworkOptions.isDominationGame = false;
		    	
		    	GamePlayOptions.isTeamDeathmatch = true;
				NetworkOptions.isTeamDeathmatch = true;
			}
		    else
		    {
		    	GamePlayOptions.isDominationGame = false;
		    	NetworkOptions.isDominationGame = false;
		    	
		    	GamePlayOptions.isTeamDeathmatch = false;
				NetworkOptions.isTeamDeathmatch = false;
		    }
		    async = Application.LoadLevelAsync(levelToLoad);
		}
		return async;
	}

}
