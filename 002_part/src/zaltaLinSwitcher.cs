/*
 * Toggle element that keeps a boolean in PlayerPrefsAM under playerPrefsKey and draws one quad
 * whose UV window slides across a texture strip. Press latches a finger and, from the value and
 * touch x, picks tap mode or drag mode, which uses the pressed texture region. In drag mode Move
 * slides the window with the finger and Release sets the value by release position; in tap mode
 * Release flips it. Render then animates the offset to the end matching the value.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public class zaltaLinSwitcher : zaltaLinElement
{
	public Rect switcherRect;
	public Rect pressedSwitcherRect;
	public SWITCHER_ORIENTATION orientation = SWITCHER_ORIENTATION.HORISONTAL;
	public string playerPrefsKey;
	public bool defaultValue;
	
	private bool _value;
	private int _LachedFinger = -1;
	private bool _switchMode = true;
	private int _direction;
	private float _speed;
	private bool _wasMove;
	private Mesh _mesh;
	private float _offset;
	
	public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init(manager, leftUpPosition, depth, layer);
		_value =  PlayerPrefsAM.GetInt(playerPrefsKey, defaultValue ? 1 : 0) > 0;
		InitMesh();
		UpdateMesh();
		// Speed lets the window cross the whole slide range in a quarter second.
		_speed = (switcherRect.width - rect.width) * 4;
	}
	
	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		startTouchPosition = ConvertPosition(startTouchPosition);
		if (_LachedFinger < 0 && rect.Contains(startTouchPosition))
		{
			_LachedFinger = fingerId;
			// With switcherRect.width 100 and rect.width 60 the range is 40: if true, touches
			// under 40 px from the left edge tap; if false, touches past 20 px tap; other touches
			// drag.
			_switchMode = _value && startTouchPosition.x - rect.x < switcherRect.width - rect.width ||
						!_value && startTouchPosition.x - rect.x > 2*rect.width - switcherRect.width;
			UpdateMesh();
			_wasMove = false;
			return this;
		}
		return null;
	}
	
	public override bool Move(Vector2 position, Vector2 startPosition)
	{
		_wasMove = true;
		position = ConvertPosition(position);
		if (!_switchMode)
		{
			// Places the touch at the middle of the strip, clamped to the slide range.
			_offset = Mathf.Clamp(0.5f* switcherRect.width - position.x + rect.x, 0, switcherRect.width - rect.width);
			UpdateMesh();
		}
		return true;
	}
	
	public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		if (!_switchMode && _wasMove)
		{
			position = ConvertPosition(position);
			_value = position.x - rect.x > rect.width * 0.5f;
		}
		else _value = !_value;
		
		PlayerPrefsAM.SetInt(playerPrefsKey, _value? 1: 0);

		// True animates the offset toward 0, the same end InitMesh uses for true.
		_direction = _value? -1: 1;
		_switchMode = true;
		UpdateMesh();
	}
	
	public override void Render(float deltaTime)
	{
		if (_direction != 0)
		{
			_offset += _direction * deltaTime * _speed;
			if (_offset < 0 || _offset > switcherRect.width - rect.width)
			{
				_offset = Mathf.Clamp(_offset, 0, switcherRect.width - rect.width);
				
				// The finger is unlatched only here, so Press refuses new touches until the slide
				// animation reaches an end.
				_LachedFinger = -1;
				_direction = 0;
			}
			UpdateMesh();
		}
	}
	
	
	private void InitMesh()
	{
		_offset = _value? 0: switcherRect.width - rect.width;
		Texture tex = _manager.materialList[materialID].mainTexture;
		_mulUV = new Vector2(1f / tex.width, 1f / tex.height);
		
		_mesh = new Mesh();
		_mesh.vertices = new Vector3[]{
			new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
			new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
			new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
			new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition 
		};
		
		_mesh.colors = new Color[] {Color.white, Color.white, Color.white, Color.white};
		
		_mesh.triangles = new int[]{0,1,2, 2, 3, 0};
		
		SetMesh(_mesh);
	}
	
	private void UpdateMesh()
	{
		Rect uvRect = new Rect();
		if (_switchMode) 
			uvRect = new Rect((switcherRect.x + _offset) * _mulUV.x, switcherRect.y * _mulUV.y, rect.width * _mulUV.x, rect.height * _mulUV.y);
		else 
			uvRect = new Rect((pressedSwitcherRect.x + _offset) * _mulUV.x, pressedSwitcherRect.y * _mulUV.y, rect.width * _mulUV.x, rect.height * _mulUV.y);
		
		// V is flipped with 1 minus y because the rects are measured top-down in pixels.
		_mesh.uv = new Vector2[]{
			new Vector2(uvRect.xMin, 1- uvRect.yMax),
			new Vector2(uvRect.xMin, 1- uvRect.yMin),
			new Vector2(uvRect.xMax, 1- uvRect.yMin), 
			new Vector2(uvRect.xMax, 1- uvRect.yMax)
		};
	}
}
