/*
 * Moves a crosshair texture around its starting point in the direction given by
 * playerControl.crossPosition, always at a fixed distance in pixels.
 */
using UnityEngine;

[System.Serializable]
public class GunCroosScript : MonoBehaviour {

    public PlayerRelativeControl playerControl;
    public float distance = 40;

    private GUITexture gui;
    private Vector2 originCenter;
    private Vector2 oldRotatePosition;

    public virtual void Start() {
        gui = (GUITexture)GetComponent(typeof(GUITexture));
        // The inset corner found in the scene is kept as the centre of the circle the crosshair
        // moves on, and the crosshair starts distance pixels above it.
        originCenter.x = gui.pixelInset.x;
        originCenter.y = gui.pixelInset.y;
        Rect startInset = gui.pixelInset;
        startInset.y = originCenter.y + distance;
        gui.pixelInset = startInset;
        this.oldRotatePosition = Vector2.zero;
    }

    public virtual void Update() {
        Vector2 v = playerControl.crossPosition;
        // A zero vector keeps the last placement, which also avoids dividing by a zero magnitude
        // below.
        if (v.x != 0 || v.y != 0) {
            if (oldRotatePosition != v) {
                // Scales the direction to length distance; for v = (3, 4) and distance 40, koef is
                // 8 and the offset is (24, 32).
                float koef = distance / v.magnitude;
                float deltaX = v.x * koef;
                float deltaY = v.y * koef;

                // pixelInset is a Rect struct, so each change is made on a copy and assigned back.
                Rect insetX = gui.pixelInset;
                insetX.x = originCenter.x + deltaX;
                gui.pixelInset = insetX;
                Rect insetY = gui.pixelInset;
                insetY.y = originCenter.y + deltaY;
                gui.pixelInset = insetY;
                oldRotatePosition = v;
            }
        }
    }
}
