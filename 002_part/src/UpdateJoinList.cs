/*
 * Fills a zaltaLinList with one entry per child, each child holding a MenuItemScript for a server:
 * the caption is the server name, the frame is the level's index in _levelList, and the content
 * lists mode, player limit and victory conditions. The instance registers itself in Awake, so the
 * static Do, StartLevel and GetMinimumSupportingVersion only work after that. They all walk the
 * children in transform order, which is also the list's element order.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class UpdateJoinList : MonoBehaviour {
	public zaltaLinList list;
	static private UpdateJoinList _updateJoinList;

	static public string[] _levelList = new string[] {
										"level_01_nikNET",
										"level_02sNET",
										"level_03sNET",
										"level_04sNET",
										"level_01mNET",
										"level_02mNET",
										"level_03mNET",
										"level_04mNET",
										"level_05mNET"};

	public new virtual void Awake () {
		// A later Awake replaces the instance the statics use.
		_updateJoinList = this;
	}

	public virtual void LocalDo() { Do(); }

	static public void Do() {
		var j = 0;
		var count = _updateJoinList.transform.childCount;

		// Arrays are reallocated to the child count, dropping entries from any earlier run.
		_updateJoinList.list.elementCount = count;
		_updateJoinList.list.elementFrame = new int[count];
		_updateJoinList.list.captions = new string[count];
		_updateJoinList.list.content = new string[count];

		var k = 0;
		foreach (Transform serverTransform in _updateJoinList.transform)
		{
			var menu = (MenuItemScript) serverTransform.GetComponent(typeof(MenuItemScript));

			_updateJoinList.list.elementFrame[k] = 0;

			// A level not in _levelList keeps frame 0, the same frame as the first level.
			for(j = 0; j < 9; j++)
				if ( menu.levelToLoad == _levelList[j] )
					_updateJoinList.list.elementFrame[k] = j;

			_updateJoinList.list.captions[k] = menu.server_name;
			// content[k] starts null in the new array; C# concatenation treats null as empty, so
			// this yields just the mode tag.
			if ( menu.isNetDominationGame ) _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + "Dom ";
			else if ( menu.isNetTeamDeathmatch ) _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + "TDM ";
			else _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + "DM ";

			_updateJoinList.list.content[k] = _updateJoinList.list.content[k] + "max players " + menu.maxAllowedPlayersAmount;

			_updateJoinList.list.content[k] = _updateJoinList.list.content[k] + "\nVic: ";
			// Each victory condition appears only when positive, padded to two digits; a
			// TimeAmount of 600 shows as "10 min".
			if (menu.FragsAmount > 0) _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + menu.FragsAmount.ToString("00") + " frags ";
			if (menu.DominationPoints > 0) _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + menu.DominationPoints.ToString("00") + " pts ";
			if (menu.TimeAmount > 0) _updateJoinList.list.content[k] = _updateJoinList.list.content[k] + (menu.TimeAmount / 60).ToString("00") + " min ";

			k++;
		}
		// Called once every entry is filled.
		_updateJoinList.list.SendMsg(_updateJoinList.list.elementID, 0);
	}

	static public void StartLevel(int levelNumber) {
		var i = 0;
		// i counts children in the same order Do used; a number matching no child does nothing.
		foreach (Transform serverTransform in _updateJoinList.transform)
		{
			if ( i == levelNumber ) {
				var menu = (MenuItemScript) serverTransform.GetComponent(typeof(MenuItemScript));
				menu.TouchUp();
			}
			i++;
		}
	}

	static public float GetMinimumSupportingVersion(int levelNumber) {
		var i = 0;
		foreach (Transform serverTransform in _updateJoinList.transform)
		{
			if ( i == levelNumber ) {
				var menu = (MenuItemScript) serverTransform.GetComponent(typeof(MenuItemScript));
				var result = menu.minimumSupportingVersion;
				return result;
			}
			i++;
		}
		// 0 when levelNumber matches no child.
		return 0;
	}
}
