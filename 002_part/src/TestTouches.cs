/*
 * Input test view: the main camera's background shows the held key (green Return, red Escape, blue
 * Home, magenta Menu, grey when any other key goes down, else white), each key code 0 to 511 read
 * as held is logged, and every touch is drawn as a texture.
 */
using UnityEngine;

[System.Serializable]
public class TestTouches : MonoBehaviour {
	public Texture touchTexture;

	private Camera _cam;

	public virtual void Start () {
		_cam = Camera.main;
	}

	public virtual void Update () {
		var dummy = true;
		var returnPressed = ( Input.GetKey("return") || Input.GetKey(KeyCode.Return) );
		// Comparing with true is the same as testing the key; the first match in the chain wins.
		if (dummy == returnPressed)
			_cam.backgroundColor = new Color( 0, 1, 0, 0.5f );
		else if (dummy == Input.GetKey("escape"))
			_cam.backgroundColor = new Color( 1, 0, 0, 0.5f );
		else if (dummy == Input.GetKey( KeyCode.Home ) )
			_cam.backgroundColor = new Color( 0, 0, 1, 0.5f );
		else if (dummy == Input.GetKey( KeyCode.Menu ) )
			_cam.backgroundColor = new Color( 1, 0, 1, 0.5f );
		else if (Input.anyKeyDown)
			_cam.backgroundColor = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		else
			_cam.backgroundColor = new Color( 1, 1, 1, 0.5f );

		for (var i = 0; i < 512; i++)
		{
			if(Input.GetKey((KeyCode)i))
				Debug.Log("##### code = " + i);
		}
	}

	public virtual void OnGUI () {
		var count = Input.touchCount;
		for (var i = 0; i < count; i++) {
			var t = Input.GetTouch(i);
			// GUI y points down, so the touch y is flipped and the 256-pixel rect sits about
			// centred on the touch.
			GUI.DrawTexture(new Rect(t.position.x - 127, Screen.height - (t.position.y + 128), 256, 256), touchTexture);
		}
	}
}
