/*
 * Two-state touch button drawn with one of two sprite meshes cut from the manager's material.
 * Press latches the first finger whose touch starts inside rect and shows the down mesh; Move
 * swaps between down and up as that touch leaves or re-enters rect; Release unlatches and reports
 * a click by elementID only when the touch ends inside rect on an active object.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinButton : zaltaLinElement
{
	// texture coords
	public Rect upRect;
	public Rect downRect;
	
	private bool _downFlag = false;
	/// <summary>
	/// -1 means no finger is latched; any other value blocks further presses until Release.
	/// </summary>
	private int _LachedFinger = -1;
	private Mesh upMesh, downMesh;
	
	override public void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init (manager, leftUpPosition, depth, layer);

		InitMesh();
		SetMesh(upMesh);
	}
	
	override public zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		if(_LachedFinger < 0 && rect.Contains( ConvertPosition( startTouchPosition ) ))
		{
			_LachedFinger = fingerId;
			SetMesh(downMesh);
			_downFlag = true;
			return this;
		}
		return null;
	}
	
	override public bool Move(Vector2 position, Vector2 startPosition)
	{
		if(rect.Contains( ConvertPosition( position ) ))
		{
			if(!_downFlag)
			{
				SetMesh(downMesh);
				_downFlag = true;
			}
		}
		else 
		{
			if(_downFlag)
			{
				SetMesh(upMesh);
				_downFlag = false;
			}
		}
		return true;
	}
	
	override public void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		_LachedFinger = -1;
		if(rect.Contains( ConvertPosition( position ) ) && gameObject.active)
			_manager.Click(elementID);
		SetMesh(upMesh);
	}

	private void InitMesh()
	{
		Texture tex = _manager.materialList[materialID].mainTexture;
		_mulUV = new Vector2(1.0f/tex.width, 1.0f/tex.height);
		upMesh = CreateSpriteMesh(upRect, Color.white, _depth, rect);
		downMesh = CreateSpriteMesh(downRect, Color.white, _depth, rect);
	}
}
