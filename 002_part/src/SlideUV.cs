/*
 * Shifts a zaltaLinPictire's UV rect by time*speed*256, wrapping when time*speed reaches period+2,
 * at least 2.
 */
using UnityEngine;

[System.Serializable]
public class SlideUV : MonoBehaviour {

	private zaltaLinPictire _pict;
	public float speed = 1;
	public float period = 2;

	public virtual void Start () {
		_pict = (zaltaLinPictire) GetComponent(typeof(zaltaLinPictire));
	}

	public virtual void Update () {
		_pict.SetUV( new Rect(-(Time.time*speed % Mathf.Max(period+2, 2))*256, 0, 256, 256) );
	}
}
