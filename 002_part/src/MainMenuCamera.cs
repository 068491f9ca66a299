/*
 * Drives an orthographic menu camera over a grid of pages: drags pan and snap to whole pages, a
 * pinch or the scroll wheel zooms between page view and an overview, and a tap in the overview
 * zooms into the tapped page. Update runs a mode machine. A first touch is latched; then a drag
 * past MOVE_ZONE starts MOVE, a second finger starts ZOOM, and a release counts as a click.
 * Releasing a drag or pinch sets up a cubic ease (GetCoef3) in END_MOVE or END_ZOOM, which Update
 * plays out before reading input, ending in Reset.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MainMenuCamera : MonoBehaviour
{
	/// <summary>
	/// Supplies page lookups by world position, and the overview position that every zoom blends
	/// toward at large sizes.
	/// </summary>
	public MenuContainer container;

	/// <summary>
	/// Screen size in pixels, set in Start; MenuContainer divides by these, so page lookups need
	/// Start to have run. One page spans SCREEN_WIDTH*PIXEL_SIZE by SCREEN_HEIGHT*PIXEL_SIZE world
	/// units, e.g. 4.8 by 3.2 on a 480x320 screen.
	/// </summary>
	public static float SCREEN_WIDTH;
	public static float SCREEN_HEIGHT;

	/// <summary>
	/// World units per screen pixel; turns finger travel into camera travel and sets the grid
	/// FinishingMoveCamera rounds to.
	/// </summary>
	public static float PIXEL_SIZE = 0.01f;
	/// <summary>
	/// Pixels a touch may stray on each axis and still count as a tap.
	/// </summary>
	public static float MOVE_ZONE = 3;

	/// <summary>
	/// Fling speed caps in world units per second, applied when a drag is released.
	/// </summary>
	public static float MAX_CAMERA_SPEED_HORISONTAL = 30;
	public static float MAX_CAMERA_SPEED_VERTICAL = 20;
	/// <summary>
	/// Their midpoint, 4.8, separates page view (below) from overview (above) in Update and Click.
	/// </summary>
	public static float MIN_CAMERA_SIZE = 1.6f;
	public static float MAX_CAMERA_SIZE = 8;

	private MODE _mode = MODE.WAIT_FOR_FIRST_TOUCH;
	private MOVE_DIRECTION _moveDirection;

	/// <summary>
	/// -2 means no finger latched; the mouse path latches -1.
	/// </summary>
	private int _latchedFinger1 = -2;
	private int _latchedFinger2 = -2;

	private Vector2 _startTouchPosition1 = Vector2.zero;
	private Vector2 _startTouchPosition2 = Vector2.zero;

	private Vector3 _oldCameraPosition;
	private Vector2 _oldMousePosition;
	private Vector2 _oldVelocity;

	private float _cameraVelocity;
	private Vector3 _cameraPosition;
	private Vector2 _position1;
	private Vector2 _position2;

	private Vector3 _zoomPosition;
	private float _nearestPosition;
	/// <summary>
	/// _deltaTime is the time left in the running ease, counted down by the Finishing methods, and
	/// _coef holds the cubic's two coefficients from GetCoef3.
	/// </summary>
	private float[] _coef;
	private float _deltaTime;
	/// <summary>
	/// _oldCameraSize is the size when the pinch began; _newDistance is the last spread ZoomCamera
	/// saw, used by EndZoomCamera to measure release speed.
	/// </summary>
	private float _oldCameraSize;
	private float _newDistance;
	private float _targetZoom;

	/// <summary>
	/// Returns to waiting for a first touch and clears the fling velocity; camera position and size
	/// stay as they are.
	/// </summary>
	public virtual void Reset()
	{
		_mode      = MODE.WAIT_FOR_FIRST_TOUCH;
		_latchedFinger1      = -2;
		_latchedFinger2      = -2;
		_oldVelocity = Vector2.zero;
	}

	public virtual void Start()
	{
		SCREEN_WIDTH         = Screen.width;
		SCREEN_HEIGHT        = Screen.height;
		Reset();
	}

	public virtual void Update()
	{
		// END OF MOVING / ZOOMING
		if (_mode == MODE.END_MOVE)
		{
			// The END modes are handled before any input, so an ease plays out even while touches
			// arrive, and the zero-touch Reset below cannot cut it short.
			FinishingMoveCamera();
			return;
		}

		if (_mode == MODE.END_ZOOM)
		{
			FinishingZoomCamera();
			return;
		}

		// Only the macOS editor uses the mouse as one finger plus the scroll wheel; every other
		// platform reads touches.
		if ( Application.platform == RuntimePlatform.OSXEditor )
		{
			Vector2 position    = Input.mousePosition;
			var distanceFingers = 0.0f;

			// WAIT FOR TOUCH
			if( _mode == MODE.WAIT_FOR_FIRST_TOUCH ) {
				if (Input.GetMouseButtonDown(0))
					LatchFinger(1, position, -1);
				// ATTENTION CODE DUPLICATION
				else if (Input.GetAxis("Mouse ScrollWheel") < 0 && this.camera.orthographicSize < ( MIN_CAMERA_SIZE+MAX_CAMERA_SIZE )/2.0f ) {
					// D = 1.6 - 8 = -6.4, so the ease starts at size 1.6 and runs 0.1*(2+6.4) =
					// 0.84 s up to 8, starting at the mean speed 6.4/0.84, about 7.6.
					_targetZoom = MAX_CAMERA_SIZE;
					distanceFingers = MIN_CAMERA_SIZE - MAX_CAMERA_SIZE;

					_deltaTime = (float) 0.1*(2+Mathf.Abs(distanceFingers));
					var V1 = -distanceFingers/_deltaTime;
					_coef = GetCoef3(V1, distanceFingers, _deltaTime);

					_mode = MODE.END_ZOOM;
					_zoomPosition = transform.position;
				} else
				if (Input.GetAxis("Mouse ScrollWheel") > 0 && this.camera.orthographicSize > ( MIN_CAMERA_SIZE+MAX_CAMERA_SIZE )/2.0f ) {
					// Mirror case: D = 6.4, easing from size 8 down to 1.6.
					_targetZoom = MIN_CAMERA_SIZE;
					distanceFingers = MAX_CAMERA_SIZE - MIN_CAMERA_SIZE;

					_deltaTime = (float) 0.1*(2+Mathf.Abs(distanceFingers));
					var V2 = -distanceFingers/_deltaTime;
					_coef = GetCoef3(V2, distanceFingers, _deltaTime);

					_mode = MODE.END_ZOOM;
					_zoomPosition = transform.position;
				}
			}

			// WAIT FOR MOVE / ZOOM / CLICK
			if( _mode == MODE.WAIT_FOR_SECOND_TOUCH ) {
				// Panning only happens in page view; StartMoveCamera leaves the mode unchanged
				// until the pointer leaves the MOVE_ZONE square.
				if (this.camera.orthographicSize < ( MIN_CAMERA_SIZE+MAX_CAMERA_SIZE )/2.0f )
					StartMoveCamera(position);

				if( Input.GetMouseButtonUp(0) ) {
					Click( position );
				}
			}

			// MOVING
			if( _mode == MODE.MOVE ) {
				MoveCamera(position);
				if (Input.GetMouseButtonUp(0))
				{
					// World units per second along the camera's travel, from the last frame's
					// pointer motion; _oldVelocity is only updated here, so after a Reset this
					// gives half the last frame's speed.
					var velocity = (_oldMousePosition - position) / Time.deltaTime * PIXEL_SIZE;
					_oldVelocity = ( _oldVelocity + velocity )/2.0f;
					EndMoveCamera(_oldVelocity);
				}
			}
			// Kept every frame so the release frame can measure motion since the previous one.
			_oldMousePosition = position;
		} else {

			var touchCount = Input.touchCount;

			// With no touches the gesture is dropped.
			if( touchCount == 0 )
				Reset();

			var i = 0;
			var touch = default(Touch);

			// WAIT FOR TOUCH
			if( _mode == MODE.WAIT_FOR_FIRST_TOUCH ) {
				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					// If several touches begin together, the last one in the list ends up as
					// finger one.
					if (touch.phase == TouchPhase.Began) {
						LatchFinger(1, touch.position, touch.fingerId);
					}
				}
			}

			// WAIT FOR MOVE / ZOOM / CLICK
			if( _mode == MODE.WAIT_FOR_SECOND_TOUCH ) {
				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					// Finger one lifting before a drag or a second finger is a click; the return
					// skips the checks below.
					if (touch.fingerId == _latchedFinger1 &&
						(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
					{
						Click( touch.position );
						return;
					}
				}

				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					if (touch.fingerId != _latchedFinger1 && touch.phase == TouchPhase.Began)
					{
						LatchFinger(2, touch.position, touch.fingerId);
					}
				}
			}

			// Runs after the latch loops, so a second finger in the same frame wins over starting
			// a pan.
			if( _mode == MODE.WAIT_FOR_SECOND_TOUCH && this.camera.orthographicSize < ( MIN_CAMERA_SIZE+MAX_CAMERA_SIZE )/2.0f ) {
				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					if (touch.fingerId == _latchedFinger1 &&
						touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						StartMoveCamera(touch.position);
					}
				}
			}

			// MOVING
			if( _mode == MODE.MOVE ) {
				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					if (touch.fingerId == _latchedFinger1 )
					{
						// Smoothed by averaging with the previous value: from 0, speeds 10 then 20
						// give 5 then 12.5.
						var velocity1 = -touch.deltaPosition / Time.deltaTime * PIXEL_SIZE;
						_oldVelocity = ( _oldVelocity + velocity1 )/2.0f;

						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
							EndMoveCamera(_oldVelocity);
						} else {
							MoveCamera(touch.position);
						}
					}
				}
			}

			// ZOOMING
			var zoomFinished = false;
			if( _mode == MODE.ZOOM ) {
				for (i = 0; i < touchCount; i++)  {
					touch = Input.GetTouch(i);

					// A finger not reported this frame keeps its earlier position; either finger
					// lifting ends the pinch.
					if (touch.fingerId == _latchedFinger1 ) {
						_position1 = touch.position;
						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							zoomFinished = true;
					}
					if (touch.fingerId == _latchedFinger2) {
						_position2 = touch.position;
						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							zoomFinished = true;
					}
				}
				// Runs once both fingers' positions of this frame are in.
				var distanceFingers = (_position1 - _position2).magnitude;
				if (zoomFinished) EndZoomCamera(distanceFingers);
				else ZoomCamera(distanceFingers);
			}
		}
	}

	/// <summary>
	/// In the overview the screen is cut into 5 columns and 5 rows, and the tapped cell's index is
	/// scaled to page size in world units.
	/// </summary>
	private void Click( Vector2 position )
		{
		if (this.camera.orthographicSize > ( MIN_CAMERA_SIZE+MAX_CAMERA_SIZE )/2.0f ) {
			// A tap at x 200 on a 480-wide screen: floor(200/480*5) = 2, so x = 2*4.8 = 9.6.
			_zoomPosition.x = Mathf.Floor(position.x / SCREEN_WIDTH * 5) * SCREEN_WIDTH * PIXEL_SIZE;
			// Row index is shifted by 3: a tap at y 100 on a 320-high screen gives floor(1.5625-3)
			// = -2, so y = -6.4, which MenuContainer reads as row 2.
			_zoomPosition.y = Mathf.Floor((position.y / SCREEN_HEIGHT) * 5 - 5 + 2) * SCREEN_HEIGHT * PIXEL_SIZE;

			if( !container.GetPageFromCoord(_zoomPosition) ) {
				Reset();
				return;
			}

			// Zooms in with the fixed 6.4 span from size 8, ending over the tapped page now held
			// in _zoomPosition.
			_targetZoom = MIN_CAMERA_SIZE;
			var distanceFingers = MAX_CAMERA_SIZE - MIN_CAMERA_SIZE;

			_deltaTime = (float) 0.1*(2+Mathf.Abs(distanceFingers));
			var V3 = -distanceFingers/_deltaTime;
			_coef = GetCoef3(V3, distanceFingers, _deltaTime);

			_mode = MODE.END_ZOOM;
		} else {
			// In page view a tap only ends the gesture.
			Reset();
		}
	}

	/// <summary>
	/// Finger one waits for a drag, a second finger or a release; finger two records the size and
	/// position the pinch scales and blends from.
	/// </summary>
	private void LatchFinger(int number, Vector2 position, int fingerID ) 
	{
		if( number == 1 ) {
			_mode = MODE.WAIT_FOR_SECOND_TOUCH;
			_latchedFinger1 = fingerID;
			_startTouchPosition1 = position;
		}

		if( number == 2 ) {
			_latchedFinger2 = fingerID;
			_startTouchPosition2 = position;
			_oldCameraSize = this.camera.orthographicSize;
			_mode = MODE.ZOOM;
			_zoomPosition = transform.position;
		}
	}

	// MOVE CAMERA
	private void StartMoveCamera(Vector2 position) 
	{
		// Start minus current, in pixels: start (100,100), now (105,102) gives |-5| > 3 with x
		// dominant, so the pan stays horizontal for the whole gesture.
		var distance = _startTouchPosition1-position;
		if (Mathf.Abs(distance.x) <= MOVE_ZONE && Mathf.Abs(distance.y) <= MOVE_ZONE)
			return;

		if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
			_moveDirection = MOVE_DIRECTION.HORISONTAL;
		else
			_moveDirection = MOVE_DIRECTION.VERTICAL;

		_mode = MODE.MOVE;
		// Pan offsets are taken from this position each frame, not accumulated.
		_oldCameraPosition = transform.position;
	}

	private void MoveCamera(Vector2 position) 
	{
		// Start minus current, so dragging left moves the camera right and the content follows the
		// finger.
		var distance = (_startTouchPosition1-position);

		if (_moveDirection == MOVE_DIRECTION.HORISONTAL) {
			// With no page one screen away in the drag direction the offset is cut to a third: a
			// 90-pixel drag moves 0.3 world units instead of 0.9.
			if (!container.GetPageFromCoord(_oldCameraPosition + Mathf.Sign(distance.x) * Vector3.right * SCREEN_WIDTH * PIXEL_SIZE))
				distance.x = distance.x / 3;
			distance.y = 0;
		}

		if (_moveDirection == MOVE_DIRECTION.VERTICAL) {
			if (!container.GetPageFromCoord(_oldCameraPosition + Mathf.Sign(distance.y) * Vector3.up * SCREEN_HEIGHT * PIXEL_SIZE))
				distance.y = distance.y / 3;
			distance.x = 0;
		}

		transform.position = _oldCameraPosition	+ (Vector3) (distance * PIXEL_SIZE);
	}

	/// <summary>
	/// Returns a = (2D+Vt)/t³ and b = (3D+Vt)/t² for target - (a·τ - b)·τ², τ being time left: at τ
	/// = t this is target + D moving at V, at τ = 0 it is target at rest.
	/// </summary>
	private static float[] GetCoef3(float V, float D, float t) {
		return new float[] {(2*D+V*t)/t/t/t, (3*D+V*t)/t/t};
	}


	/// <summary>
	/// Picks the page to settle on and sets an ease that starts at the current position with the
	/// capped fling velocity.
	/// </summary>
	private void EndMoveCamera(Vector2 velocity) {
		_cameraPosition = transform.position;

		var distance = 0.0f;

		if (_moveDirection == MOVE_DIRECTION.HORISONTAL) {
			_cameraVelocity = velocity.x;
			_cameraVelocity = Mathf.Max(-MAX_CAMERA_SPEED_HORISONTAL, Mathf.Min(MAX_CAMERA_SPEED_HORISONTAL, _cameraVelocity));

			// With 4.8-wide pages, x = 6.0 gives floor(1.25+0.5)*4.8 = 4.8.
			_nearestPosition = Mathf.Floor(_cameraPosition.x / (SCREEN_WIDTH * PIXEL_SIZE) + 0.5f) * (SCREEN_WIDTH * PIXEL_SIZE);

			// If the drag would snap back to its start page, a flick the same way as the drag
			// toward an existing neighbour goes one page on: from 4.8 to 6.0 at positive speed,
			// the target becomes 9.6.
			if (Mathf.Abs(_oldCameraPosition.x - _nearestPosition) < 1) {
				if (container.GetPageFromCoord(_cameraPosition + Mathf.Sign(_cameraVelocity) * Vector3.right * SCREEN_WIDTH * PIXEL_SIZE)) {
					if (_cameraPosition.x > _oldCameraPosition.x && _cameraVelocity > 0) {
						_nearestPosition += SCREEN_WIDTH * PIXEL_SIZE;
					}
					if (_cameraPosition.x < _oldCameraPosition.x && _cameraVelocity < 0) {
						_nearestPosition -= SCREEN_WIDTH * PIXEL_SIZE;
					}
				}
			}

			distance = (_cameraPosition.x - _nearestPosition);
		}

		if (_moveDirection == MOVE_DIRECTION.VERTICAL) {
			// Same rules on y, with page height and the lower speed cap.
			_cameraVelocity = velocity.y;
			_cameraVelocity = Mathf.Max(-MAX_CAMERA_SPEED_VERTICAL, Mathf.Min(MAX_CAMERA_SPEED_VERTICAL, _cameraVelocity));
			_nearestPosition = Mathf.Floor(_cameraPosition.y / (SCREEN_HEIGHT * PIXEL_SIZE) + 0.5f) * (SCREEN_HEIGHT * PIXEL_SIZE);

			if (Mathf.Abs(_oldCameraPosition.y - _nearestPosition) < 1) {
				if (container.GetPageFromCoord(_cameraPosition + Mathf.Sign(_cameraVelocity) * Vector3.up * SCREEN_HEIGHT * PIXEL_SIZE)) {
					if (_cameraPosition.y > _oldCameraPosition.y && _cameraVelocity > 0) {
						_nearestPosition += SCREEN_HEIGHT * PIXEL_SIZE;
					}
					if (_cameraPosition.y < _oldCameraPosition.y && _cameraVelocity < 0) {
						_nearestPosition -= SCREEN_HEIGHT * PIXEL_SIZE;
					}
				}
			}

			distance = (_cameraPosition.y - _nearestPosition);
		}

		// 0.2 s plus 0.1 s per world unit: 3.6 units gives 0.56 s.
		_deltaTime = (float) 0.1*(2+Mathf.Abs(distance));
        _coef = GetCoef3(_cameraVelocity, distance, _deltaTime);

		_mode = MODE.END_MOVE;
	}

	/// <summary>
	/// When time runs out it is clamped to 0, so the last frame lands exactly on the target, and
	/// Reset returns control to input.
	/// </summary>
	private void FinishingMoveCamera() {
		_deltaTime = _deltaTime - Time.deltaTime;
		if (_deltaTime < 0) {
			_deltaTime = 0;
			Reset();
		}

		if (_moveDirection == MOVE_DIRECTION.HORISONTAL)
			_cameraPosition.x = _nearestPosition - (_coef[0] * _deltaTime - _coef[1]) * _deltaTime * _deltaTime;
		else
			_cameraPosition.y = _nearestPosition - (_coef[0] * _deltaTime - _coef[1]) * _deltaTime * _deltaTime;

		transform.position = _cameraPosition;

		var roundedPosition = transform.position;
		// Snaps to whole screen pixels.
		roundedPosition.x = Mathf.Round(roundedPosition.x/PIXEL_SIZE)*PIXEL_SIZE;
		roundedPosition.y = Mathf.Round(roundedPosition.y/PIXEL_SIZE)*PIXEL_SIZE;
		transform.position = roundedPosition;
	}

	/// <summary>
	/// Size scales with inverse spread: 6.4 at a 100-pixel start becomes 3.2 at 200 pixels, clamped
	/// to 1.6..6.4.
	/// </summary>
	private void ZoomCamera(float distance) {
		var oldDist = (_startTouchPosition1-_startTouchPosition2).magnitude;
		_newDistance = distance;

		var cameraOrthographicSize = _oldCameraSize * oldDist / _newDistance;
		cameraOrthographicSize = Mathf.Clamp(cameraOrthographicSize, 1.6f, 6.4f);
		this.camera.orthographicSize = cameraOrthographicSize;

		// Позиция камеры интерполируется от центральной точки зуммирования к целевой точке зуммирования
		var coef = (this.camera.orthographicSize - MIN_CAMERA_SIZE)/(MAX_CAMERA_SIZE - MIN_CAMERA_SIZE);
		// Size 3.2 gives coef (3.2-1.6)/6.4 = 0.25, a quarter of the way to
		// container.zoomPosition.
		transform.position = (1-coef) * _zoomPosition + coef * container.zoomPosition;
	}

	// Вычисляет скорость и длину маневра выравнивания
	private void EndZoomCamera(float distance) {
		var oldDist = (_startTouchPosition1-_startTouchPosition2).magnitude;

		// Last frame's size comes from _newDistance and this frame's from the release spread;
		// their difference gives the rate.
		var newSize = _oldCameraSize * oldDist / distance;
		newSize = Mathf.Clamp(newSize, 1.6f, 6.4f);
		var size = Mathf.Clamp(_oldCameraSize * oldDist / _newDistance, 1.6f, 6.4f);
		var velocity = (newSize - size) / Time.deltaTime;

		// Growing heads to 8, shrinking to 1.6, and a still pinch goes to whichever side of 4.8 it
		// is on.
		if (velocity > 0) _targetZoom = MAX_CAMERA_SIZE;
		else if (velocity < 0) _targetZoom = MIN_CAMERA_SIZE;
		else if (newSize > (MIN_CAMERA_SIZE+MAX_CAMERA_SIZE)/2.0f) _targetZoom = MAX_CAMERA_SIZE;
		else _targetZoom = MIN_CAMERA_SIZE;

		// The ease starts from the current size at mean speed -D/t; size 4 heading to 8 gives D =
		// -4 and t = 0.6 s.
		var distanceFingers = newSize - _targetZoom;

		_deltaTime = (float) 0.1*(2+Mathf.Abs(distanceFingers));
		velocity = -distanceFingers/_deltaTime;
		_coef = GetCoef3(velocity, distanceFingers, _deltaTime);

		_mode = MODE.END_ZOOM;
	}

	// Маневр выравнивания
	private void FinishingZoomCamera() {
		_deltaTime = _deltaTime - Time.deltaTime;
		if (_deltaTime < 0) {
			_deltaTime = 0;
			Reset();
		}

		// Same countdown as FinishingMoveCamera, applied to the size.
		this.camera.orthographicSize = _targetZoom - (_coef[0] * _deltaTime - _coef[1]) * _deltaTime * _deltaTime;

		// Позиция камеры интерполируется от центральной точки зуммирования к целевой точке зуммирования
		var coef = (this.camera.orthographicSize - MIN_CAMERA_SIZE)/(MAX_CAMERA_SIZE - MIN_CAMERA_SIZE);
		// At size 1.6 the camera sits at _zoomPosition, at 8 at container.zoomPosition.
		transform.position = (1-coef) * _zoomPosition + coef * container.zoomPosition;
	}
}
