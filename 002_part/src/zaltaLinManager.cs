/*
 * Sets up a UI layer drawn by its own orthographic camera, then routes touches to, and renders,
 * the zaltaLinElement children of this object. Awake reads the screen size and calls Init, then
 * InitElements. That order matters: Init sets the static zaltaLinElement._manager and computes
 * _leftUpPosition, and elements need both when they initialize. Each frame, Update gives each
 * finger id to the child that accepted its press, and LateUpdate renders the active children. Menu
 * activation, visibility, messages and lookups are passed to the direct children in transform
 * order.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinManager : MonoBehaviour
{
	/// <summary>
	/// Filled from Screen in Awake and read by Init to choose scale factors; being static, the last
	/// manager to wake sets them.
	/// </summary>
	public static float SCREEN_WIDTH;
	public static float SCREEN_HEIGHT;

	/// <summary>
	/// World units per screen pixel, so a 1000-pixel-wide screen spans 10 world units.
	/// </summary>
	public static float PIXEL_SIZE = 0.01f;
	/// <summary>
	/// Init sets 2 for widths below 500 and 1.25 for widths below 900; otherwise it leaves the
	/// current static value, which starts at 1.
	/// </summary>
	public static float iPhoneMul = 1f;
	/// <summary>
	/// Starts true; Init only ever sets it to false, for widths below 1000.
	/// </summary>
	public static bool iPad = true;

	/// <summary>
	/// Size of the per-finger arrays; InputUpdate skips touches with a fingerId of 11 or more.
	/// </summary>
	private static int MAX_TOUCH_COUNT = 11;

	public Material[] materialList;
	public int layer;

	private Camera _GUICamera;
	/// <summary>
	/// World position of the screen's top-left corner, passed to every element as its origin.
	/// </summary>
	private Vector3 _leftUpPosition;

	/// <summary>
	/// These three arrays are indexed by fingerId; a null in _processingElement means that finger
	/// has captured no element.
	/// </summary>
	private Vector2[] _startTouchPosition;
	private Vector2[] _previousTouchPosition;
	private zaltaLinElement[] _processingElement;

	public virtual void Init()
	{
		// Must be set before InitElements, because element Init code reads materialList through
		// this static reference.
		zaltaLinElement._manager = this;

		if (SCREEN_WIDTH < 500) iPhoneMul = 2f;
		else if (SCREEN_WIDTH < 900) iPhoneMul = 1.25f;
		if (SCREEN_WIDTH < 1000) iPad = false;

		// Removes the UI layer from every camera that exists at this point; the GUI camera is
		// added afterwards, so the loop does not touch it.
		foreach (Camera cam in Camera.allCameras)
			cam.cullingMask = cam.cullingMask & ~(1 << layer);

		_GUICamera = (Camera)this.gameObject.AddComponent(typeof(Camera));
		_GUICamera.orthographic = true;
		// Half the screen height in world units: a 480x320 screen gives 320 * 0.01 * 0.5 * 2 =
		// 3.2.
		_GUICamera.orthographicSize = SCREEN_HEIGHT * PIXEL_SIZE * 0.5f * iPhoneMul;
		_GUICamera.depth = 1;
		_GUICamera.cullingMask = 1 << layer;
		// Clears only depth, so at depth 1 the UI draws over cameras with lower depth.
		_GUICamera.clearFlags = CameraClearFlags.Depth;
		// The 0 to 10 clip range contains the depth of 9.9 that InitElements passes to elements.
		_GUICamera.farClipPlane = 10;
		_GUICamera.nearClipPlane = 0;

		// For a 480x320 screen this is (-2.4, 1.6, 0); iPhoneMul is not applied here.
		_leftUpPosition = new Vector3(-SCREEN_WIDTH * PIXEL_SIZE * 0.5f, SCREEN_HEIGHT * PIXEL_SIZE * 0.5f, 0);
	}

	public virtual void InitElements()
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			// Children without a zaltaLinElement component are skipped.
			if (element) element.Init(this, (Vector2)_leftUpPosition, 9.9f, layer);
		}
	}

	public virtual void Awake()
	{
		// The arrays are allocated before Init, so touch state exists before any element is set
		// up.
		_startTouchPosition = new Vector2[MAX_TOUCH_COUNT];
		_previousTouchPosition = new Vector2[MAX_TOUCH_COUNT];
		_processingElement = new zaltaLinElement[MAX_TOUCH_COUNT];

		SCREEN_WIDTH = Screen.width;
		SCREEN_HEIGHT = Screen.height;

		Init();
		InitElements();
	}

	public virtual void Update()
	{
		InputUpdate(Time.deltaTime);
	}

	public virtual void LateUpdate()
	{
		Render(Time.deltaTime);
	}

	public virtual void Render(float deltaTime)
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			if (element && transform.gameObject.active) element.Render(deltaTime);
		}
	}

	private void InputUpdate(float deltaTime)
	{
		int touchCount = Input.touchCount;
		for (int ind = 0; ind < touchCount; ind++)
		{
			Touch touch = Input.GetTouch(ind);
			if (touch.fingerId >= MAX_TOUCH_COUNT) continue;

			Vector2 position = touch.position;
			// Flips y so that it grows downward from the top edge: with a height of 320, a touch
			// at y 300 becomes 20.
			position.y = SCREEN_HEIGHT - position.y;

			if (touch.phase == TouchPhase.Began) StartTouch(touch.fingerId, position);
			else if (touch.phase == TouchPhase.Moved) MoveTouch(touch.fingerId, position, deltaTime);
			else if (touch.phase == TouchPhase.Stationary) _previousTouchPosition[touch.fingerId] = position;
			else if (touch.phase == TouchPhase.Ended) EndTouch(touch.fingerId, position, deltaTime);
			else if (touch.phase == TouchPhase.Canceled) EndTouch(touch.fingerId, position, deltaTime);
		}
	}

	private void StartTouch(int fingerId, Vector2 position)
	{
		print("StartTouch begin: fingerID = " + fingerId + " position = (" + position.x + ", " + position.y + ")");
		_startTouchPosition[fingerId] = _previousTouchPosition[fingerId] = position;

		print("reset element");
		// A finger that still holds an element keeps it, and no new search is made.
		if (_processingElement[fingerId] != null) return;

		print("start find element");
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			if (element && element.gameObject.active)
			{
				// The first active child whose Press returns an element captures the finger; the
				// element returned may be a child element, not this child itself.
				_processingElement[fingerId] = element.Press(fingerId, position);
				if (_processingElement[fingerId])
				{
					print("find " + _processingElement[fingerId].name);
					break; //COMMENT IF YOU WANT TO COATCH TOUCH ON DIFFERENT ELEMENTS
				}
			}
		}
		print("StartTouch end");
	}

	private void MoveTouch(int fingerId, Vector2 position, float deltaTime)
	{
		if (position != _previousTouchPosition[fingerId] && _processingElement[fingerId])
		{

			// The capture is dropped when the element has become inactive or its Move returns
			// false; only the inactive case calls Release first, through EndTouch.
			if (!_processingElement[fingerId].gameObject.active || !_processingElement[fingerId].Move(position, _startTouchPosition[fingerId]))
			{
				if (!_processingElement[fingerId].gameObject.active) EndTouch(fingerId, position, deltaTime);
				_processingElement[fingerId] = null;
			}

			_previousTouchPosition[fingerId] = position;
		}
	}

	private void EndTouch(int fingerId, Vector2 position, float deltaTime)
	{
		print("EndTouch begin: fingerID = " + fingerId + " position = (" + position.x + ", " + position.y + ") deltaTime = " + deltaTime.ToString());

		if (_processingElement[fingerId])
		{
			print("element " + _processingElement[fingerId].name);
			// Release speed is the movement since the last recorded position divided by the frame
			// time: 10 pixels over 0.02 s gives 500 pixels per second.
			_processingElement[fingerId].Release(position, _startTouchPosition[fingerId], (position - _previousTouchPosition[fingerId]) / deltaTime);
			_processingElement[fingerId] = null;
		}

		print("EndTouch end");
	}

	public virtual void Click(int elementID)
	{
		Click(elementID, -1);
	}

	public virtual void Click(int elementID, int value)
	{
		// The base manager only logs clicks; scene managers override this to react.
		print("Click: elementID = " + elementID + " value = " + value);
	}

	public virtual void ActivateMenu(int elementID)
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			// Children whose elementID matches, and children with a negative elementID, are made
			// active; all other children are made inactive.
			if (element) Active.SetRecursive(element, (element.elementID == elementID) || element.elementID < 0);
		}
	}

	public virtual void SetVisibility(int elementID, bool isVisible)
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			if (element) element.SetVisibility(elementID, isVisible);
		}
	}

	public virtual void SendMsg(int elementID, int value)
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			if (element) element.SendMsg(elementID, value);
		}
	}

	public virtual zaltaLinElement GetElement(int elementID)
	{
		foreach (Transform transform in this.transform)
		{
			zaltaLinElement element = (zaltaLinElement)transform.GetComponent(typeof(zaltaLinElement));
			if (element)
			{
				zaltaLinElement returnElement = element.GetElement(elementID);
				// Returns the first match in child order; it returns null when no child finds the
				// ID.
				if (returnElement) return returnElement;
			}
		}
		return null;
	}

	// Overridden by the scene managers that have them; the base manager does nothing.
	public virtual void Click()
	{
	}

	public virtual void PauseGame()
	{
	}

	public virtual System.Collections.IEnumerator ResumeGame()
	{
		yield break;
	}

	public virtual void RestartCampaignLevel()
	{
	}

	public virtual void NextCampaignLevel()
	{
	}

	public virtual void LeaveGame()
	{
	}

	public virtual void StartGame()
	{
	}

	public virtual void ChangeTeam()
	{
	}

	public virtual void EndGame(bool isPlayerWon)
	{
	}

	public virtual void Main()
	{
	}

}
