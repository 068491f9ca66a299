/*
 * Shrinks the GUITexture's screen rectangle once at startup by dividing its position and size by
 * zaltaLinManager.iPhoneMul, and removes the texture on the macOS standalone player.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickResize : MonoBehaviour {
    private GUITexture gui;

    public JoystickResize() {
    }

    public virtual void Start() {
        gui = (GUITexture)((Component)this).GetComponent(typeof(GUITexture));
        // Each field is read, divided and written back through a copy because pixelInset is a
        // struct; with a divisor of 2, an inset of (100, 40, 128, 128) becomes (50, 20, 64, 64).
        float x = gui.pixelInset.x / zaltaLinManager.iPhoneMul;
        Rect pixelInset = gui.pixelInset;
        pixelInset.x = x;
        gui.pixelInset = pixelInset;
        float y = gui.pixelInset.y / zaltaLinManager.iPhoneMul;
        Rect pixelInset3 = gui.pixelInset;
        pixelInset3.y = y;
        gui.pixelInset = pixelInset3;
        float width = gui.pixelInset.width / zaltaLinManager.iPhoneMul;
        Rect pixelInset5 = gui.pixelInset;
        pixelInset5.width = width;
        gui.pixelInset = pixelInset5;
        float height = gui.pixelInset.height / zaltaLinManager.iPhoneMul;
        Rect pixelInset7 = gui.pixelInset;
        pixelInset7.height = height;
        gui.pixelInset = pixelInset7;
        if (Application.platform == RuntimePlatform.OSXPlayer) gui.texture = null;
    }
}
