/*
 * Touch button using one texture rectangle for both states, showing the pressed state by color
 * alone: upColor on the up mesh, downColor on the down mesh. Press, Move and Release follow the
 * same latch, hover and click cycle as zaltaLinButton, with print calls tracing each step. The
 * state fields are protected so zaltaLinButtonColorValue can override Release with them.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinButtonColor : zaltaLinElement
{
	// texture coords and colors
	public Rect textureRect;
	public Color upColor;
	public Color downColor;
	
	protected bool _downFlag = false;
	protected int _LachedFinger = -1;
	protected Mesh upMesh, downMesh;
	
	override public void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init (manager, leftUpPosition, depth, layer);

		InitMesh();
		SetMesh(upMesh);
	}
	
	override public zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		print ("Press (" + name + "): fingerId = " + fingerId + " startTouchPosition = (" + startTouchPosition.x + ", " + startTouchPosition.y + ")");
		// Same latching rule as zaltaLinButton: one finger at a time, press must start inside the
		// rect.
		if(_LachedFinger < 0 && rect.Contains( ConvertPosition( startTouchPosition ) ))
		{
			print ("latch finger");
			_LachedFinger = fingerId;
			print ("set mesh");
			SetMesh(downMesh);
			_downFlag = true;
			print ("Press OK");
			return this;
		}
		print ("Press NO");
		return null;
	}
	
	override public bool Move(Vector2 position, Vector2 startPosition)
	{
		if(rect.Contains( ConvertPosition( position ) ))
		{
			if(!_downFlag)
			{
				print ("Move (" + name + "): true");
				SetMesh(downMesh);
				_downFlag = true;
			}
		}
		else 
		{
			if(_downFlag)
			{
				print ("Move (" + name + "): false");
				SetMesh(upMesh);
				_downFlag = false;
			}
		}
		return true;
	}
	
	override public void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		// Release is not matched against the latched finger id: any call clears the latch and
		// restores the up mesh.
		_LachedFinger = -1;
		if(rect.Contains( ConvertPosition( position ) ) && gameObject.active)
			_manager.Click(elementID);
		SetMesh(upMesh);
	}

	private void InitMesh()
	{
		Texture tex = _manager.materialList[materialID].mainTexture;
		// Per-pixel UV scale of the material's main texture, e.g. 1/512 for a texture 512 pixels
		// wide, set before both meshes are built.
		_mulUV = new Vector2(1.0f/tex.width, 1.0f/tex.height);
		upMesh = CreateSpriteMesh(textureRect, upColor, _depth, rect);
		downMesh = CreateSpriteMesh(textureRect, downColor, _depth, rect);
	}
}
