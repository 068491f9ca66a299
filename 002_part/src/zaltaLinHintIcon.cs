/*
 * Picks icon cell number / 7 as column and number % 7 as row; 9 gives column 1, row 2.
 */
using UnityEngine;
using System;


[System.Serializable]
public class zaltaLinHintIcon : zaltaLinPictire {
    public zaltaLinHintIcon() {
    }
    
	public override void SetIcon(int number) {
		pictureRect.x = pictureRect.width * (number / 7);
    	pictureRect.y = pictureRect.height * (number % 7);
        _mesh = CreateSpriteMesh(pictureRect, Color.white, _depth, rect);
        SetMesh(_mesh);
    }
}
