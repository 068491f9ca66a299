/*
 * Shows one fading kill message, made of a label and an icon, through static calls on the instance
 * registered in Start. Each Show call writes the text, places the icon and sets _time to 3. Update
 * lowers _time each frame and derives both alphas from it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class KillInfo : MonoBehaviour
{
	private zaltaLinLabel text;
	private zaltaLinPictire icon;
	public float _time = 0.0f;
	private static KillInfo _object = null;
	
	
	public virtual void Start()
	{
		// Places the message at x 4.8, with y set 1.3 below half the scaled screen height.
		float dy = 4.8f;
		Vector3 pos = transform.localPosition;
		pos.x = dy;
		transform.localPosition = pos;
		float dy1 = (zaltaLinManager.PIXEL_SIZE * zaltaLinManager.SCREEN_HEIGHT) * 0.5f * zaltaLinManager.iPhoneMul - 1.3f;
		Vector3 pos1 = transform.localPosition;
		pos1.y = dy1;
		transform.localPosition = pos1;
		_object = this;
		text = (zaltaLinLabel)GetComponent(typeof(zaltaLinLabel));
		// icon ends up as the zaltaLinPictire of the last child.
		foreach (Transform child in transform)
			icon = (zaltaLinPictire)child.GetComponent(typeof(zaltaLinPictire));
		_time = 0;
	}
	
	
	public virtual void Update()
	{
		// Alpha is _time × 0.5: 1.5 right after a Show, 1 after one second and 0 after three.
		// _time stops falling once it is negative.
		if (_time >= 0.0f)
			_time -= Time.deltaTime;
		icon.SetColor(new Color(1.0f, 1.0f, 1.0f, _time * 0.5f));
		text.SetColor(new Color(0.5176471f, 1.0f, 0.3137255f, _time * 0.5f));
	}

	public static void Show(string name)
	{
		_object.text.SetTextRight( name + "      YOU", Color.white);
		float dy = -1.42f;
		Vector3 pos = _object.icon.transform.localPosition;
		pos.x = dy;
		_object.icon.transform.localPosition = pos;
		_object._time = 3.0f;
	}

	public static void ShowIKill(string name)
	{
		_object.text.SetTextRight( "YOU" + "     " + name, Color.white);
		Debug.Log("Size is " + _object.text.GetCenterX() * zaltaLinManager.PIXEL_SIZE);

		// The icon x is derived from the label's centre; a centre of 1 world unit gives 2.4 + 0.96
		// = 3.36.
		float dy = 2.4f * _object.text.GetCenterX() * zaltaLinManager.PIXEL_SIZE + 0.96f;
		Vector3 pos = _object.icon.transform.localPosition;
		pos.x = dy;
		_object.icon.transform.localPosition = pos;
		_object._time = 3.0f;
	}

		
	public virtual void Main()
	{
	}
}
