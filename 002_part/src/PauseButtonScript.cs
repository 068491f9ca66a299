using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;
using System.Linq;
	
[RequireComponent(typeof(GUITexture))]
[System.Serializable]
public class PauseButtonScript : MonoBehaviour{
	private GUITexture gui; 
	
	// The objects that each tag's last deactivation hid, since the tag search finds only active ones.
	private static Hashtable hidden = new Hashtable();
	
	/// <summary>
	/// Deactivates or activates every GameObject tagged tagName together with its children.
	/// </summary>
	public static void SetActiveRecursivelyForTag(string tagName, bool activeFlag){
		GameObject[] objects = GameObject.FindGameObjectsWithTag(tagName);
		if(activeFlag && hidden.ContainsKey(tagName))
			objects = objects.Concat((GameObject[])hidden[tagName]).ToArray();
		else if(!activeFlag)
			hidden[tagName] = objects;
		foreach (GameObject ua in objects)
			if(ua)
      			ua.SetActiveRecursively(activeFlag);
	}
 
	public virtual void Start() {
		gui = (GUITexture)GetComponent(typeof(GUITexture)); 
	}
	
	public virtual void Update() {
		for (int i=0;i<Input.touchCount;++i) {
			Touch touch = Input.GetTouch(i);
			// Acts only when a touch lifts over the button, so a press that slides off does not
			// pause.
			if(gui.HitTest(touch.position) && touch.phase == TouchPhase.Ended){
				
				//Turn on Pause interface
				AIManager ai;
				ai = (AIManager)GameObject.Find("AIManager").GetComponent(typeof(AIManager));
				// Toggles pause in the AI manager; a second call resumes, so pause and resume must
				// stay paired.
				ai.Pause_UnPause();
				
				SetActiveRecursivelyForTag("GamesGUI", false);
				SetActiveRecursivelyForTag("PauseGUI", true);
			}
		}
	}
}
