/*
 * Keeps the keyboard out of portrait and, on each physics step, matches the screen orientation to
 * whichever landscape side the device faces; other orientations leave it unchanged.
 */
using UnityEngine;

[System.Serializable]
public class RotateScreen : MonoBehaviour
{
	public virtual void Start ()
	{
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
	}

	public virtual void FixedUpdate ()
	{
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeRight;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
		}
	}

	public virtual void Main (){}
}
