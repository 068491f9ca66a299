/*
 * Sets its audio volume from the music setting at Start.
 */
using UnityEngine;

[System.Serializable]
public class SetMusicValue : MonoBehaviour {
	public virtual void Start () {
		audio.volume = GUIManagerMainScene.GetMusicValue();
	}
}
