/*
 * Slides a container horizontally between x = 0 and x = -maxValue. A drag moves it with the
 * finger, a release sends it sliding toward one end, and Render carries that slide on each frame.
 * Child elements get the first chance at a press, and only an unclaimed touch latches the
 * container. SendMsg can start a slide or jump to either end while the container is idle.
 */
using UnityEngine;

//use it for the scroll/slide effect of search results in the Datasource Browser CategoryPanel
[System.Serializable]
public class zaltaLinSlideContainer : zaltaLinElement
{
	private int _LachedFinger = -1;
	private float _oldPosition;
	private float _speed;
	private float maxValue;

	public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		// Scroll range in world units, 1024 screen pixels wide. It is set before base.Init.
		maxValue = 1024 * zaltaLinManager.PIXEL_SIZE;
		base.Init (manager, leftUpPosition, depth, layer);
	}

	public override zaltaLinElement Press(int fingerId, Vector2 position)
	{
		zaltaLinElement element = base.Press(fingerId, position);

		if (element) return element;

		// A second finger is refused while one is latched; the first finger's press stops any
		// slide and sets the drag origin.
		if (_LachedFinger < 0)
		{
			_speed = 0;

			//make the button position very close to PixelPosition
			//it is possible absent of float error
			float newXposition = Mathf.Round(transform.position.x / zaltaLinManager.PIXEL_SIZE) * zaltaLinManager.PIXEL_SIZE;
			// The snapped x is stored in _oldPosition as the drag origin, and Move adds the finger
			// offset to it.
			transform.position = new Vector3((_oldPosition = newXposition), transform.position.y, transform.position.z);

			_LachedFinger = fingerId;

			return this;
		}

		return null;
	}

	public override  bool Move(Vector2 position, Vector2 startPosition)
	{
		position = ConvertPosition(position);
		startPosition = ConvertPosition(startPosition);


		// Example: _oldPosition 0 and a drag 100 px left give x = -100 * PIXEL_SIZE, which stays
		// within [-maxValue, 0].
		float xpos = Mathf.Clamp(_oldPosition + (position.x - startPosition.x) * zaltaLinManager.PIXEL_SIZE, -maxValue, 0.0f);
		transform.position = new Vector3(xpos, transform.position.y, transform.position.z); 

		return true;
	}

	public override void Release (Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		_LachedFinger = -1;
		
		// Goes left (-1) when flicked left, or when past the midpoint without a rightward flick;
		// otherwise goes right. At exactly the midpoint it goes right.
		_speed = ((transform.position.x<-maxValue*0.5f)&&(speed.x<=0)||(transform.position.x>-maxValue*0.5f)&&(speed.x<0))? -1.0f: +1.0f;
	}

	public override void Render (float deltaTime)
	{
		base.Render (deltaTime);


		// A speed of ±1 moves 2 * maxValue per second, so a slide across the whole range takes
		// half a second. On passing either end it stops and is clamped.
		if (_speed != 0)
		{
			//move by inerciat
			transform.position = new Vector3 (transform.position.x + _speed * deltaTime * 2*maxValue, transform.position.y, transform.position.z);


			//fix swing at the edges of possible scroll area
			if ((transform.position.x < -maxValue) || (transform.position.x > 0)){ _speed = 0; float xpos = Mathf.Clamp(transform.position.x, -maxValue, 0.0f); transform.position = new Vector3(xpos, transform.position.y, transform.position.z); }
		}
	}

	public override void SendMsg (int elementID, int value)
	{
		if (elementID == this.elementID)
		{
			// Messages for this element are ignored while a finger holds it or while it is
			// sliding. Value 0 slides to the far end from the current half, 1 jumps to x = 0, and
			// 2 jumps to -maxValue.
			if ((_LachedFinger==-1) && (_speed==0))
			switch (value)
			{
				case 0:
					_speed = (transform.position.x>-maxValue*0.5f)? -1.0f: +1.0f;
					break;
				case 1:
					transform.position = new Vector3 (0.0f, transform.position.y, transform.position.z); 
					break;
				case 2:
					transform.position = new Vector3 (-maxValue, transform.position.y, transform.position.z); 
					break;
				default:
					break;
			}
		} else base.SendMsg (elementID, value);

	}
}
