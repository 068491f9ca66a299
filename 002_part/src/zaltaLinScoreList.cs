/*
 * Shows a scrollable leaderboard, with the local player's row drawn by its own labels. _value is
 * the scroll position in rows, and 42 units of position equal one row. Press snaps the position
 * and latches a finger; Move follows the vertical drag. Release works out a flick target and a
 * cubic ease that Render plays back over time. UpdateList reads the campaign or network table,
 * depending on the score type, and rebuilds the label text, the y offsets and the per-line fade
 * colors.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class zaltaLinScoreList : zaltaLinElement
{
	public zaltaLinScoreList()
	{
		elementsCount = 5;
		// One color per text line; UpdateList changes only indices 0, 1, 4 and 5.
		_col = new Color[]
		{
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white
		};
		_LachedFinger = -1;
		// A larger friction shortens both the flick distance and its duration.
		_friction = 30f;
	}

	public override void UpdateList()
	{
		// With elementsCount 5, _value stays in the range 0 to 4.
		_value = Mathf.Clamp(_value, 0f, (float)(elementsCount - 1));
		string otherPlayerName = string.Empty;
		string otherPlayerScoreString = string.Empty;
		DatabaseCell databaseCell = null;
		int num;
		int points;
		if (GUIManagerMainScene.GetScoreType() == ScoreType.Campaign)
		{
			num = GamePlayOptions.database.GetMyCampaignPosition();
			points = GamePlayOptions.database.GetCampaignCellAtIndex(num).points;
			if (num == 11)
			{
				// When the player's own index is 11, the scroll range widens to 0 through 5.
				elementsCount = 6;
			}
			for (int i = 0; i < 6; i++)
			{
				// At _value 2.3, Floor(1.8) = 1, so slots 0 to 5 show indices 2 to 7; at _value 0,
				// Floor(-0.5) = -1, so they show indices 0 to 5.
				int num2 = (int)((float)i + Mathf.Floor(_value - 0.5f) + 1f);
				databaseCell = GamePlayOptions.database.GetCampaignCellAtIndex(num2);
				if (num2 == 0)
				{
					otherPlayerName = otherPlayerName + " ";
				}
				if (num2 == num)
				{
					// The player's own index is left blank here, because myPlayerName and
					// myPlayerScore draw it.
					otherPlayerName += "\n";
					otherPlayerScoreString += "\n";
				}
				else if ((i == 5 && num + 1 > num2) || (i == 0 && num <= num2))
				{
					otherPlayerName += "\n";
					otherPlayerScoreString += "\n";
				}
				else
				{
					// Displayed rank is the index plus one.
					otherPlayerName = otherPlayerName + (num2 + 1) + ". " + databaseCell.playerName + "\n";
					otherPlayerScoreString = otherPlayerScoreString + databaseCell.points + "\n";
				}
			}
		}
		else
		{
			num = GamePlayOptions.database.GetMyNetworkPosition();
			points = GamePlayOptions.database.GetNetworkCellAtIndex(num).points;
			if (num == 11)
			{
				elementsCount = 6;
			}
			for (int i = 0; i < 6; i++)
			{
				int num2 = (int)((float)i + Mathf.Floor(_value - 0.5f) + 1f);
				databaseCell = GamePlayOptions.database.GetNetworkCellAtIndex(num2);
				if (num2 == 0)
				{
					otherPlayerName = otherPlayerName + " ";
				}
				if (num2 == num)
				{
					otherPlayerName += "\n";
					otherPlayerScoreString += "\n";
				}
				else if ((i == 5 && num + 1 > num2) || (i == 0 && num <= num2))
				{
					otherPlayerName += "\n";
					otherPlayerScoreString += "\n";
				}
				else
				{
					otherPlayerName = otherPlayerName + (num2 + 1) + ". " + databaseCell.playerName + "\n";
					otherPlayerScoreString = otherPlayerScoreString + databaseCell.points + "\n";
				}
			}
		}
		string text = GUIManagerMainScene.GetPlayerName();
		if (text.Length > 13)
		{
			text = text.Substring(0, 13);
		}
		// Own row y = Clamp(num - _value - 1, -1, 4) * 42; with num 3 and _value 1 this gives 42,
		// and the clamp keeps the row in view while scrolling.
		myPlayerScore.rect.y = (myPlayerName.rect.y = (Mathf.Clamp((float)num - _value - 1f, -1f, 4f) * 42f));
		myPlayerName.SetText((num != 0 ? string.Empty : " ") + (num + 1) + ". " + text, new Color(0.88f, 1f, 0.41f, 1f), true);
		myPlayerScore.SetText(points.ToString(), new Color(0.88f, 1f, 0.41f, 1f), true);
		// The fraction of _value + 0.5: at _value 2.3 this is 0.8, so the lists sit at (-0.5 -
		// 0.8) * 42 = -54.6.
		float num3 = (_value + 0.5f) % 1f;
		otherPlayerScores.rect.y = (otherPlayerNames.rect.y = (-0.5f - num3) * 42f);
		if (num3 <= 0.5f)
		{
			_col[1] = (_col[0] = Color.white);
			// Alpha is num3 * 4 - 1, so num3 0.3 gives 0.2; at 0.25 or below the alpha is zero or
			// less.
			_col[5] = new Color(1f, 1f, 1f, num3 * 4f - 1f);
			if (num - Mathf.Floor(_value - 0.5f) >= 6f)
			{
				_col[4] = _col[5];
			}
		}
		else
		{
			// num3 0.8 gives (0.2) * 4 - 1 = -0.2.
			_col[0] = new Color(1f, 1f, 1f, (1f - num3) * 4f - 1f);
			if (num - Mathf.Floor(_value - 0.5f) <= 1f)
			{
				_col[1] = _col[0];
			}
			_col[4] = (_col[5] = Color.white);
		}
		otherPlayerNames.SetText(otherPlayerName, _col, true);
		otherPlayerScores.SetText(otherPlayerScoreString, _col, true);
	}

	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		startTouchPosition = ConvertPosition(startTouchPosition);
		zaltaLinElement result;
		if (_LachedFinger < 0 && rect.Contains(startTouchPosition))
		{
			// Snapping _value to 1/42 steps and zeroing _deltaTime stops any running flick,
			// because Render then returns early.
			_startValue = (_value = Mathf.Round(_value * 42f) / 42f);
			_LachedFinger = fingerId;
			_deltaTime = 0f;
			UpdateList();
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
		position = ConvertPosition(position);
		startPosition = ConvertPosition(startPosition);
		// Dragging up 84 units from the start point adds 2 rows.
		_value = _startValue + (startPosition.y - position.y) / 42f;
		_value = Mathf.Clamp(_value, 0f, (float)(elementsCount - 1));
		UpdateList();
		return true;
	}

	public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		position = ConvertPosition(position);
		startPosition = ConvertPosition(startPosition);
		_LachedFinger = -1;
		_value = _startValue + (startPosition.y - position.y) / 42f;
		_value = Mathf.Clamp(_value, 0f, (float)(elementsCount - 1));
		// Speed becomes rows per second with its sign reversed and is clamped to ±30.
		float num = -Mathf.Clamp(speed.y / 42f, -30f, 30f);
		// Flick distance is V² / friction / 4 in the direction of V: at V = 20 this is 400 / 30 /
		// 4 ≈ 3.33, so _value 1.2 aims at round(4.53) = 5, which the clamp holds at 4 for five
		// elements.
		_startValue = Mathf.Round(_value + num * num / _friction / 4f * Mathf.Sign(num));
		_startValue = Mathf.Clamp(_startValue, 0f, (float)(elementsCount - 1));
		_coef = GetCoef3(num, _value - _startValue);
	}

	private float[] GetCoef3(float V, float D)
	{
		// The ease lasts |V| / friction seconds, but at least 0.2 s; V = 20 gives about 0.67 s.
		_deltaTime = Mathf.Max(Mathf.Abs(V) / _friction, 0.2f);
		return new float[]
		{
			(2f * D + V * _deltaTime) / _deltaTime / _deltaTime / _deltaTime,
			(3f * D + V * _deltaTime) / _deltaTime / _deltaTime
		};
	}

	public override void Render(float deltaTime)
	{
		// A zero or negative value means no ease is running.
		if (_deltaTime <= 0f)
		{
			return;
		}
		_deltaTime -= deltaTime;
		_value = _startValue - (_coef[0] * _deltaTime - _coef[1]) * _deltaTime * _deltaTime;
		// Once the remaining time passes zero, the value is set exactly to the target.
		if (_deltaTime < 0f)
		{
			_deltaTime = 0f;
			_value = _startValue;
		}
		UpdateList();
	}

	public virtual void Main()
	{
	}

	public zaltaLinLabel otherPlayerNames;

	public zaltaLinLabel myPlayerName;

	public zaltaLinLabel otherPlayerScores;

	public zaltaLinLabel myPlayerScore;

	public int elementsCount;

	public float _value;

	private Color[] _col;

	/// <summary>
	/// Holds the latched finger id, or -1 when none; Release resets it.
	/// </summary>
	private int _LachedFinger;

	private float _startValue;

	private float _friction;

	private float[] _coef;

	private float _deltaTime;
}
