/*
 * Horizontal slider whose knob is one textured quad moved along the element's rect. Init reads the
 * stored value from PlayerPrefsAM, builds the mesh with both a normal and a pressed UV set, and
 * then positions the knob. Touches set the value from the finger's x, and every value change moves
 * the quad and writes the value back under playerPrefsKey. Press swaps to the pressed UVs and
 * Release swaps back.
 */
using UnityEngine;

[System.Serializable]
//simple not curved slider
public class zaltaLinSlider : zaltaLinElement
{
	public Rect sliderRect;
	public Rect pressedSliderRect;
	public SLIDER_ORIENTATION orientation = SLIDER_ORIENTATION.HORISONTAL;
	public string playerPrefsKey;
	public float defaultValue; //the value that will be set on til start, if no settings exists in PlayerPrefs 
	/// <summary>
	/// Normalised knob position: 0 puts its left edge at rect.x, and 1 puts its right edge at
	/// rect.xMax.
	/// </summary>
	private float _value = 1.0f; //[0-1] value of slider

	//use in Press(), Release()
	private int _LachedFinger = -1;

	//use in Init(), Remove()
	private Mesh _mesh;

	//use in UpdateMesh()
	private Vector2[] _UV;
	private Vector2[] _pressedUV;

	public override void Init (zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init (manager, leftUpPosition, depth, layer);

		// Clamped because a stored value outside [0,1] would place the knob outside the track.
		_value = Mathf.Clamp(PlayerPrefsAM.GetFloat(playerPrefsKey, defaultValue), 0.0f, 1.0f); //default

		InitMesh();
		UpdateMesh();
	}

	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		startTouchPosition = ConvertPosition(startTouchPosition);

		// Only a touch that starts inside rect, while no finger is latched, claims the slider.
		// Move and Release then act on whatever positions they receive.
		if ((_LachedFinger<0)&&(rect.Contains(startTouchPosition)))
		{
			_LachedFinger = fingerId;

			SetValue(startTouchPosition);
			SetUVPressed();

			return this;
		}

		return null;
	}
	
	public override bool Move(Vector2 position, Vector2 startPosition)
	{
		position = ConvertPosition(position);

		SetValue(position);

		return true;
	}

	public override void Release (Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		_LachedFinger = -1;

		position = ConvertPosition(position);
		
		SetValue(position);
		
		SetUVUnpressed();
	}

	//set slider _value by the other events
	private void SetValue (Vector2 position)
	{
		// Maps the finger to the knob centre over the free travel. Example: rect.x 0, width 200
		// and knob 40 give 0 at x 20, 0.5 at x 100 and 1 at x 180.
		_value = Mathf.Clamp((position.x - rect.x - sliderRect.width * 0.5f)/(rect.width - sliderRect.width), 0.0f, 1.0f);

		UpdateMesh();
	}

	private void InitMesh()
	{
		Texture texture = _manager.materialList[materialID].mainTexture;
		// Reciprocal of the texture size, which turns atlas pixel rects into UV coordinates.
		_mulUV = new Vector2(1.0f/texture.width, 1.0f/texture.height);
		
		_mesh = new Mesh();
		
		// Knob offset in whole pixels; for example, width 200, knob 40 and value 0.5 give 80. Rect
		// y is negated because it grows downward while world y grows upward.
		float XOut = Mathf.Round((rect.width - sliderRect.width)* _value); 
		_mesh.vertices = new Vector3[]
		{new Vector3((rect.x + XOut) * zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
			new Vector3((rect.x + XOut) * zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition, 
				new Vector3((rect.x + XOut + sliderRect.width) * zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
					new Vector3((rect.x + XOut+ sliderRect.width) * zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition};
		
		_mesh.colors = new Color[]{Color.white, Color.white, Color.white, Color.white};
		
		Rect uv;
		
		//UV for unpressed slider
		uv = new Rect(sliderRect.x * _mulUV.x, sliderRect.y * _mulUV.y,
		            sliderRect.width * _mulUV.x, sliderRect.height * _mulUV.y);
		
		// Vertex order is bottom-left, top-left, top-right, bottom-right, matching the triangles
		// below. V is flipped because atlas rects count from the top of the texture.
		_UV = new Vector2[]{ new Vector2(uv.xMin, 1.0f - uv.yMax), new Vector2(uv.xMin, 1.0f - uv.yMin),
			new Vector2(uv.xMax, 1.0f - uv.yMin), new Vector2(uv.xMax, 1.0f - uv.yMax)};
		
		//UV for pressed slider
		uv = new Rect(pressedSliderRect.x * _mulUV.x, pressedSliderRect.y * _mulUV.y,
		            pressedSliderRect.width * _mulUV.x, pressedSliderRect.height * _mulUV.y);
		
		_pressedUV = new Vector2[]{ new Vector2(uv.xMin, 1.0f - uv.yMax), new Vector2(uv.xMin, 1.0f - uv.yMin),
			new Vector2(uv.xMax, 1.0f - uv.yMin), new Vector2(uv.xMax, 1.0f - uv.yMax)};
		
		// Both UV arrays are built once, so pressing only reassigns mesh.uv.
		SetUVUnpressed();
		
		_mesh.triangles = new int[]{0,1,2,2,3,0};
		
		SetMesh(_mesh);
	}
	
	private void UpdateMesh()
	{
		// Saves on every value change, so each drag step writes to PlayerPrefsAM.
		PlayerPrefsAM.SetFloat(playerPrefsKey, _value);

		// Only the vertices move; the UVs and triangles set in InitMesh stay, so InitMesh must run
		// first.
		float XOut = Mathf.Round((rect.width - sliderRect.width)* _value);
		
		_mesh.vertices = new Vector3[]
		{new Vector3((rect.x + XOut) * zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
			new Vector3((rect.x + XOut) * zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition, 
				new Vector3((rect.x + XOut + sliderRect.width) * zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition,
					new Vector3((rect.x + XOut+ sliderRect.width) * zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE, _depth) + _leftUpPosition};
	}

	private void SetUVPressed()
	{
		_mesh.uv = _pressedUV;
	}
	
	private void SetUVUnpressed()
	{
		_mesh.uv = _UV;
	}

}
