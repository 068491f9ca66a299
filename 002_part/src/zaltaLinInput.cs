/*
 * Name entry field: claims one finger on press inside rect, opens the on-screen keyboard on
 * release inside it, and each Render copies keyboard text, cut to maxLength, into the label and
 * the stored player name.
 */
using UnityEngine;
using System;


[System.Serializable]
public class zaltaLinInput : zaltaLinLabel {
	public int maxLength = 10;
	
	public GameObject cursor;
	private iPhoneKeyboard _keyboard;
	private int _LachedFinger = -1;
	
    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer) {
    	if (text.Length > maxLength) text = text.Substring(0,maxLength);

		base.Init(manager, leftUpPosition, depth, layer);

		SetText(GUIManagerMainScene.GetPlayerName());
		Destroy(cursor);
	}

	public override zaltaLinElement Press(int fingerId, Vector2 position) {
	    // _LachedFinger blocks other fingers until Release resets it to -1.
	    if (_LachedFinger < 0 && rect.Contains(ConvertPosition(position))) {
	        _LachedFinger = fingerId;
	        return this;
	    }
		return null;
	}

	public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed) {
	    _LachedFinger  = -1;
		if (rect.Contains(ConvertPosition(position)) && gameObject.active) _keyboard = iPhoneKeyboard.Open(GetText(),iPhoneKeyboardType.NamePhonePad,false,false,false,true,"");
	}
		
	public override void Render(float deltaTime) {
		string scrText = null;
		if (_keyboard != null) {
			scrText = _keyboard.text;
			// Only the shown and stored name are cut; the keyboard keeps its longer text.
			if (scrText.Length > maxLength) scrText = scrText.Substring(0,maxLength);
			SetText(scrText);
			GUIManagerMainScene.SetPlayerName(scrText);
		}
	}
}
