/*
 * Sets its audio volume from the sound setting, in Awake.
 */
using UnityEngine;

[System.Serializable]
public class SetSoundValue : MonoBehaviour {
	public new virtual void Awake () {
		audio.volume = GUIManagerMainScene.GetSoundValue();
	}
}
