/*
 * Color button whose click also carries an integer: Release passes value to the manager along with
 * elementID.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinButtonColorValue : zaltaLinButtonColor
{
	// value associated with element.
	public int value = 0;
	
	override public void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		_LachedFinger = -1;
		if(rect.Contains( ConvertPosition( position ) ) && gameObject.active)
			_manager.Click(elementID, value);
		SetMesh(upMesh);
	}
}
