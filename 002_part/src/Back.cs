/*
 * Each frame re-derives this object's local offset and scale from its parent's position and the
 * parent camera's orthographic size.
 */
using System;
using UnityEngine;

[Serializable]
public class Back : MonoBehaviour
{
	
	virtual public void LateUpdate ()
	{
		Vector3 position = transform.localPosition;
		position.x = (9.6f - transform.parent.position.x) * 0.125f;
		transform.localPosition = position;
		position = transform.localPosition;
		position.y = (-3.2f - transform.parent.position.y) * 0.125f;
		transform.localPosition = position;
			
		transform.localScale = transform.parent.camera.orthographicSize / MainMenuCamera.MIN_CAMERA_SIZE * Vector3.one;
		// Net scale is r^(1 - log 2/log 5) with r = size / MIN_CAMERA_SIZE, so r = 5 gives 5/2 =
		// 2.5.
		transform.localScale /= Mathf.Pow(transform.parent.camera.orthographicSize / MainMenuCamera.MIN_CAMERA_SIZE, Mathf.Log(2)/Mathf.Log(5));
	}
}
