/*
 * Makes a GUIText act as a pause-menu button: a touch that ends on it either resumes the game, by
 * toggling AIManager's pause and showing the GamesGUI-tagged objects again in place of the
 * PauseGUI ones, or loads scene 0.
 */
using UnityEngine;
using UnityScript.Lang;
[RequireComponent(typeof(GUIText))]
[System.Serializable]
public class PauseItemScript : MonoBehaviour{
	public string action;
	private GUIText gui; 
	
	public virtual void Start() {
		gui = (GUIText)GetComponent(typeof(GUIText)); 
	}
	
	public virtual void Update() {
		int amount = Input.touchCount;
		for (int i=0;i<amount;++i) {
			Touch touch = Input.GetTouch(i);
			
			if(gui.HitTest(touch.position) && touch.phase == TouchPhase.Ended){
				if(action=="resume"){ 
					AIManager ai;
					ai = (AIManager)GameObject.Find("AIManager").GetComponent(typeof(AIManager));
					ai.Pause_UnPause();
					PauseButtonScript.SetActiveRecursivelyForTag("PauseGUI",false);
					PauseButtonScript.SetActiveRecursivelyForTag("GamesGUI", true);
				}
				else if(action=="exit")
					Application.LoadLevel(0);
			}
		}
	}
}
