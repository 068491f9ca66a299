/*
 * Drum-style spinner that shows visibleElementsCount rows of a vertical texture strip holding
 * elementsCount items. It is scrolled by a fractional item index _value that wraps around the
 * strip. A drag moves _value with the finger; on release a target item is chosen from the fling
 * speed and reported through _manager.Click, and Render eases _value to it along a cubic curve.
 * UpdateMesh cuts the strip window into one quad, or into two when it wraps past an end, and
 * SendMsg sets the item or the item count.
 */
using UnityEngine;

[System.Serializable]
public class zaltaLinSpinner : zaltaLinElement
{
	public bool isLoop = true;

	/// <summary>
	/// Texture strip in atlas pixels. Its height / elementsCount is one item's height, the unit
	/// that drags are divided by.
	/// </summary>
	public Rect elementsRect;
	public int elementsCount;
	public float visibleElementsCount;
	
	private SPINNER_ORIENTATION orientation = SPINNER_ORIENTATION.VERTICAL;
	public string playerPrefsKey;
	public float defaultValue;
	/// <summary>
	/// Position in items. It is not wrapped while dragging; UpdateMesh wraps it into [0,
	/// elementsCount).
	/// </summary>
	private float _value;

	//use in Press(), Release()
	private int _LachedFinger = -1;
	private float _startValue;
	/// <summary>
	/// Deceleration in items per second squared, used for both the fling distance and the ease
	/// length.
	/// </summary>
	private float _friction = 30.0f;
	private float[] _coef;
	/// <summary>
	/// Remaining ease time in seconds. It is above zero only after Release has set _coef.
	/// </summary>
	private float _deltaTime;
	
	//use in Init(), Remove()
	private Mesh _mesh1;
	private Mesh _mesh2;

	public override void Init (zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init (manager, leftUpPosition, depth, layer);

		InitMesh();
		UpdateMesh();
	}
	
	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		startTouchPosition = ConvertPosition(startTouchPosition);

		if ((_LachedFinger<0)&&(rect.Contains(startTouchPosition)))
		{
			// Snaps to the nearest 1/itemHeight step, one texel of the strip. Example: item height
			// 40 and _value 2.013 give 81/40 = 2.025.
			_startValue = _value = Mathf.Round(_value*(elementsRect.height/elementsCount)) / (elementsRect.height/elementsCount);
			//spinner selection fix, otherwise it remembers past infinite setting and somes times doesn't let change button selection

			_LachedFinger = fingerId;

			// Zeroing this halts any running ease, so the drag starts from a still drum.
			_deltaTime = 0;

			UpdateMesh();
			

			return this;
		}
		
		return null;
	}
	
	public override bool Move(Vector2 position, Vector2 startPosition)
	{
		position = ConvertPosition(position);
		startPosition = ConvertPosition(startPosition);


		// Dragging up (smaller y) raises _value by one for each item height moved.
		if (orientation == SPINNER_ORIENTATION.VERTICAL) _value = _startValue + (startPosition.y - position.y) / (elementsRect.height/elementsCount);
		else 											_value = _startValue + (startPosition.x - position.x) / (elementsRect.height/elementsCount);
		UpdateMesh();

		return true;
	}
	
	public override void Release (Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		position = ConvertPosition(position);
		startPosition = ConvertPosition(startPosition);

		_LachedFinger = -1;

		if (orientation == SPINNER_ORIENTATION.VERTICAL)
		{
			_value = _startValue + (startPosition.y - position.y) / (elementsRect.height/elementsCount);


			// Fling speed in items per second, with the sign flipped to match the drag direction
			// and the size capped at 30.
			float delta = -Mathf.Clamp(speed.y / (elementsRect.height/elementsCount), -30, 30);
			// The target is the nearest whole item after a distance of delta² / (4 * friction).
			// Example: delta 20 and _value 5.2 give 400 / 120 = 3.33, so 8.53 rounds to 9.
			_startValue = Mathf.Round(_value + delta*delta/_friction/4 * Mathf.Sign(delta));
			_coef = GetCoef3(delta, _value-_startValue);

			// Mathf.Repeat wraps the target into [0, elementsCount), so -1 with 10 items reports
			// 9.
			_manager.Click(elementID, (int)Mathf.Repeat(_startValue, elementsCount));
		
		}
	}

	private float[] GetCoef3(float V, float D)
	{
		// Ease time T = |V| / friction, at least 0.2 s.
		_deltaTime = Mathf.Max(Mathf.Abs(V)/_friction, 0.2f);

		// Coefficients of value(t) = target - (a t - b) t², where t is the time left. At t = T
		// this equals the release value moving at V items per second, and at t = 0 it reaches the
		// target at rest.
		return new float[]{(2*D + V*_deltaTime)/_deltaTime/_deltaTime/_deltaTime, (3*D + V*_deltaTime)/_deltaTime/_deltaTime};
	}

	public override void Render (float deltaTime)
	{
		if (_deltaTime > 0) 
		{
			_deltaTime -= deltaTime;
			_value = _startValue-(_coef[0]*_deltaTime-_coef[1])*_deltaTime*_deltaTime;

			// Once the time runs out, _value is set to the wrapped target, which drops the
			// overshot step.
			if (_deltaTime<0) {_deltaTime = 0; _value = Mathf.Repeat(_startValue, elementsCount);}


			UpdateMesh();
		}
	}

	private void InitMesh()
	{
		Texture texture = _manager.materialList[materialID].mainTexture;
		_mulUV = new Vector2(1.0f/texture.width, 1.0f/texture.height);
		
		_mesh1 = new Mesh();
		// Two meshes keep the 4-vertex and 8-vertex layouts apart, so UpdateMesh can hand either
		// one to SetMesh without resizing it.
		_mesh2 = new Mesh();
		
	}
	
	private void UpdateMesh()
	{
		float value = Mathf.Repeat(_value, elementsCount);

		Rect meshPosition1 = new Rect(rect.x + (rect.width - elementsRect.width) * 0.5f, //x
		                             rect.y, //y
		                             elementsRect.width, //width
		                             rect.height); //height

		
		// half = (visibleElementsCount - 1) / 2. When value lies at least half an item count from
		// both ends, the window fits inside the strip and one quad shows the rows starting at
		// value - half.
		if ((value >= (visibleElementsCount-1) * 0.5f) && (elementsCount-1-value >= (visibleElementsCount-1) * 0.5f))
		{
			Rect uv1 = new Rect(elementsRect.x * _mulUV.x, (elementsRect.y + (value - (visibleElementsCount-1) * 0.5f) * elementsRect.height / elementsCount) * _mulUV.y, 
			                    elementsRect.width * _mulUV.x, elementsRect.height / elementsCount * visibleElementsCount * _mulUV.y);

			_mesh1.vertices = new Vector3[]
			{new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMax * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMin * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMin * zaltaLinManager.PIXEL_SIZE, _depth),
					new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMax * zaltaLinManager.PIXEL_SIZE, _depth)};

			_mesh1.colors = new Color[]{Color.white, Color.white, Color.white, Color.white};
			
			_mesh1.uv = new Vector2[]{new Vector2(uv1.xMin, 1.0f - uv1.yMax), new Vector2(uv1.xMin, 1.0f - uv1.yMin),
				new Vector2(uv1.xMax, 1.0f - uv1.yMin), new Vector2(uv1.xMax, 1.0f - uv1.yMax)};

			
			_mesh1.triangles = new int[]{0,1,2,2,3,0};
			
			SetMesh(_mesh1);
		
		} else
		{
			// When value sits within half of the last item, it is shifted down by elementsCount,
			// so that subtracting half below gives a window start before the strip's first item.
			if (!(elementsCount-1-value >= (visibleElementsCount-1) * 0.5f)) value -= elementsCount;

			// Example: 10 items, 3 visible and value 0.4 give -0.6, so the top piece shows the
			// strip's last 0.6 items and the bottom piece its first 2.4. Value 9.5 gives -1.5, a
			// split of 1.5 and 1.5.
			value -= (visibleElementsCount-1) * 0.5f;
			
			Rect[] uv2 = new Rect[]{new Rect(elementsRect.x * _mulUV.x, (elementsRect.y + elementsRect.height + value * elementsRect.height / elementsCount) * _mulUV.y, 
			                       elementsRect.width * _mulUV.x, -value * elementsRect.height / elementsCount * _mulUV.y),
									new Rect(elementsRect.x * _mulUV.x, (elementsRect.y) * _mulUV.y, 
					                       elementsRect.width * _mulUV.x, (visibleElementsCount + value) * elementsRect.height / elementsCount * _mulUV.y)};
			
			// Share of the rect height taken by the wrapped top piece; this is 0.2 in the first
			// example above.
			float percentPart1 = -value / visibleElementsCount;
			
			// Quad 0 runs from the split line up to the top edge and shows the strip's tail; quad
			// 1 runs from the bottom edge up to the split and shows its head.
			_mesh2.vertices = new Vector3[]
			{new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -(percentPart1 * meshPosition1.yMax + (1.0f-percentPart1) * meshPosition1.yMin) * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMin * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMin * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -(percentPart1 * meshPosition1.yMax + (1.0f-percentPart1) * meshPosition1.yMin) * zaltaLinManager.PIXEL_SIZE, _depth),
					new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMax * zaltaLinManager.PIXEL_SIZE, _depth),
					new Vector3(meshPosition1.xMin * zaltaLinManager.PIXEL_SIZE, -(percentPart1 * meshPosition1.yMax + (1.0f-percentPart1) * meshPosition1.yMin) * zaltaLinManager.PIXEL_SIZE, _depth),
				new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -(percentPart1 * meshPosition1.yMax + (1.0f-percentPart1) * meshPosition1.yMin) * zaltaLinManager.PIXEL_SIZE, _depth),
					new Vector3(meshPosition1.xMax * zaltaLinManager.PIXEL_SIZE, -meshPosition1.yMax * zaltaLinManager.PIXEL_SIZE, _depth),
			};
			
			_mesh2.colors = new Color[]{Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white};
			
			_mesh2.uv = new Vector2[]{new Vector2(uv2[0].xMin, 1.0f - uv2[0].yMax), new Vector2(uv2[0].xMin, 1.0f - uv2[0].yMin), new Vector2(uv2[0].xMax, 1.0f - uv2[0].yMin), new Vector2(uv2[0].xMax, 1.0f - uv2[0].yMax),
				new Vector2(uv2[1].xMin, 1.0f - uv2[1].yMax), new Vector2(uv2[1].xMin, 1.0f - uv2[1].yMin), new Vector2(uv2[1].xMax, 1.0f - uv2[1].yMin), new Vector2(uv2[1].xMax, 1.0f - uv2[1].yMax)};
			
			
			_mesh2.triangles = new int[]{0,1,2,2,3,0, 4,5,6,6,7,4};
			
			SetMesh(_mesh2);
		}
	}

	public override void SendMsg (int elementID, int value)
	{
		if (elementID == this.elementID)
		{
			if (value >= 0)
			{
				// A non-negative value selects that item, clamped to the strip, and cancels any
				// ease.
				_value = Mathf.Clamp(value, 0, elementsCount-1);
				_deltaTime = 0;
			} else
			{
				// A negative value sets the item count to -value and scales the strip height so
				// each item keeps its height. Example: height 400 and 10 items with message -5
				// give height 200 and 5 items.
				elementsRect.height = elementsRect.height * ((0-value)*1f/elementsCount);
				elementsCount = 0-value;
				_value = Mathf.Clamp(_value, 0, elementsCount-1);
			}

			UpdateMesh();
		}
	}

	/// <summary>
	/// Static helpers that pass the request through _manager.SendMsg: SetValue sends the item as it
	/// is, and SetMaxValue sends the count negated.
	/// </summary>
	public static void SetValue(int elementID, int value)
	{
		_manager.SendMsg(elementID, value);
	}

	public static void SetMaxValue(int elementID, int maxValue)
	{
		_manager.SendMsg(elementID, -maxValue);
	}

}
