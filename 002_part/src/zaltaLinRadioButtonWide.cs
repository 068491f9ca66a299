/*
 * Acts as one option of a radio group of wide buttons. A press inside rect latches an idle finger
 * and shows downMesh. Dragging off shows upMesh unless the button is selected. Releasing inside
 * while active reports Click(elementID, value) to the manager and keeps the button down. Buttons
 * with the same elementID each receive the manager's broadcast SendMsg and select themselves only
 * when the message value equals their own value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class zaltaLinRadioButtonWide : zaltaLinButtonWide
{
	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		zaltaLinElement result;
		if (_LachedFinger < 0 && rect.Contains(ConvertPosition(startTouchPosition)))
		{
			_LachedFinger = fingerId;
			SetMesh(downMesh);
			_currentDownFlag = true;
			result = this;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public override bool Move(Vector2 position, Vector2 startPosition)
	{
		if (rect.Contains(ConvertPosition(position)))
		{
			if (!_currentDownFlag)
			{
				SetMesh(downMesh);
				_currentDownFlag = true;
			}
		}
		else if (_currentDownFlag && !_downFlag)
		{
			SetMesh(upMesh);
			_currentDownFlag = false;
		}
		// Always true, so the manager keeps this button captured even while the finger is outside
		// rect.
		return true;
	}

	public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		// Unlatches first, so the next press is accepted whichever branch runs.
		_LachedFinger = -1;
		if (rect.Contains(ConvertPosition(position)))
		{
			if (gameObject.active)
			{
				zaltaLinElement._manager.Click(elementID, value);
				_currentDownFlag = true;
				SetMesh(downMesh);
			}
			else if (!_downFlag)
			{
				SetMesh(upMesh);
			}
		}
		else if (!_downFlag)
		{
			_currentDownFlag = false;
			SetMesh(upMesh);
		}
	}

	public override void SendMsg(int elementID, int value)
	{
		if (elementID == this.elementID)
		{
			// Messages for other IDs are ignored here and are not passed to the base class.
			if (value == this.value)
			{
				SetMesh(downMesh);
				_downFlag = true;
			}
			else
			{
				SetMesh(upMesh);
				_downFlag = false;
			}
		}
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// Sent with Click on release and compared in SendMsg to decide selection.
	/// </summary>
	public int value;

	/// <summary>
	/// True while the down mesh is shown because of touch; the base-class _downFlag holds the
	/// selected state.
	/// </summary>
	private bool _currentDownFlag;
}
