/*
 * Applies pause, resume and end-of-game state through global objects. PauseGame and ResumeGame
 * mirror each other: they toggle GameSingleton.AIM's pause, the warm-up flag, stopMoving on NetPRC
 * or PRC as chosen by NetworkOptions.isNetworkGame, and the joystick UI. Only offline games set
 * FSS.isOnPause or call its timer resume.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class PauseManagerScript : MonoBehaviour{
	
	public GameObject DualJoysticks;
	
	public WeaponsGUI weaponsGUI;
	
	//EndGamefunction for endOfGame Event in GameManaget
	//This function remove Dualstick interface, reset gameVariables and start FinalGUIManager 
	public virtual void EndGame(bool isPlayerWon){
		GameSingleton.AIM.Pause_UnPause();
		WarBallManager.endOfGame = true;
	    if(NetworkOptions.isNetworkGame == true)
	    	GameSingleton.NetPRC.stopMoving = true;
	    else
			GameSingleton.PRC.stopMoving = true;
			
		DualJoysticks.SetActiveRecursively(false);
		GUIManagerGame guiManager;
		
		
		if(GamePlayOptions.isCampaignGame == true && isPlayerWon != false)
		{
			if(GamePlayOptions.currentCampaignLevelNumber == GamePlayOptions.GetCampaignLastLevel())
				GamePlayOptions.IncreaseCampaignLevel();
				
		}
		else
			Debug.Log("This is not campaignLevel");
		
		Debug.Log("In EndGame isPlayerWon = "+isPlayerWon);
		guiManager = (GUIManagerGame)FindObjectOfType(typeof(GUIManagerGame));
		guiManager.EndGame(isPlayerWon);
		
	}
	
	//Function JustPaused the game
	public virtual void PauseGame(){
		GameSingleton.AIM.Pause_UnPause();
		NetworkOptions.inWarmUp = true;
		DualJoysticks.SetActiveRecursively(false);
	    if(NetworkOptions.isNetworkGame == true)
	    	GameSingleton.NetPRC.stopMoving = true;
	    else
			GameSingleton.PRC.stopMoving = true;
		
		if(NetworkOptions.isNetworkGame == false)
			GameSingleton.FSS.isOnPause = true;
	}
	
	//Function resume JustPaused game
	public virtual void ResumeGame(){
		GameSingleton.AIM.Pause_UnPause();
		NetworkOptions.inWarmUp = false;
	    if(NetworkOptions.isNetworkGame == true)
	    	GameSingleton.NetPRC.stopMoving = false;
	    else
			GameSingleton.PRC.stopMoving = false;
			
		if(NetworkOptions.isNetworkGame == false)
			GameSingleton.FSS.ResumeTimerAfterPause();
			
		DualJoysticks.SetActiveRecursively(true);
	}
	
	//This function exit from JustPaused Game to MainMenu
	public virtual void ExitGame(){
	    Application.LoadLevel("MainMenu");
	}
}
