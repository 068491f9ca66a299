/*
 * Destroys its object half a second after its audio clip ends.
 */
using UnityEngine;

[System.Serializable]
public class DestroySoundObject : MonoBehaviour {
	public virtual void Start () {
		Object.Destroy( gameObject, audio.clip.length + 0.5f );
	}
}
