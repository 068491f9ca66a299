/*
 * Logs the key code and event type of each key-down event reaching OnGUI, for checking keyboard
 * input.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class _test : MonoBehaviour
{
	
	public virtual void OnGUI()
	{
		Event e= Event.current;

		// Output key input data.
		if(e.isKey && e.type == EventType.KeyDown)
		{
			Debug.Log((((("Detected key code: ") + (e.keyCode))) + (((" ") + (e.type)))));
		}
	}

	public virtual void Main()
	{
	}

}
