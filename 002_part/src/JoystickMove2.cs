/*
 * Turns a touch inside a fixed bottom-left screen rectangle into a movement vector and a knob
 * graphic that follows the finger. Start caches the texture's inset and derives the drag range.
 * Update then walks every touch each frame: a touch in the zone claims and anchors the stick, and
 * the claimed finger's drag sets position and moves the knob. Lifting that finger, or having no
 * touches at all, calls ResetJoystick to hide the knob and zero the output.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickMove2 : MonoBehaviour {
    public Rect touchZone;
    public Vector2 position;
    private int lastFingerId;
    private Vector2 fingerDownPos;
    private GUITexture gui;
    private Rect defaultRect;
    private Boundary guiBoundary;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;

    public JoystickMove2() {
        lastFingerId = -1;
        guiBoundary = new Boundary();
    }

    public virtual void Start() {
        gui = (GUITexture)((Component)this).GetComponent(typeof(GUITexture));
        defaultRect = gui.pixelInset;
        // Full deflection is reached 35% of the texture size away from the anchor; with a
        // 100-pixel-wide texture, a 20-pixel drag gives 20/35 ≈ 0.57 and a 50-pixel drag clamps to
        // 1.
        guiTouchOffset.x = defaultRect.width * 0.35f;
        guiTouchOffset.y = defaultRect.height * 0.35f;
        // Overwrites any inspector value; touch positions are measured in pixels from the
        // bottom-left corner, so the zone is the 200 by 250 pixel block there.
        touchZone = new Rect(0f, 0f, 200f, 250f);
        ResetJoystick();
    }

    public virtual void Disable() {
        ((Component)this).gameObject.active = false;
    }

    public virtual void ResetJoystick() {
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
        Color color = gui.color;
        color.a = 0f;
        gui.color = color;
    }

    public virtual void Update() {
        int touchCount = Input.touchCount;
        if (!(touchCount == 0)) {
            int index = 0;
            while (index < touchCount) {
                Touch touch = Input.GetTouch(index);
                if (touchZone.Contains(touch.position)) {
                    // True for any in-zone touch from a finger other than the tracked one, so a
                    // second finger landing in the zone takes over and re-anchors the stick.
                    if (lastFingerId == -1 || lastFingerId != touch.fingerId) {
                        Color color = gui.color;
                        color.a = 1f;
                        gui.color = color;
                        guiBoundary.min.x = touch.position.x - guiTouchOffset.x;
                        guiBoundary.max.x = touch.position.x + guiTouchOffset.x;
                        guiBoundary.min.y = touch.position.y - guiTouchOffset.y;
                        guiBoundary.max.y = touch.position.y + guiTouchOffset.y;
                        lastFingerId = touch.fingerId;
                        fingerDownPos = touch.position;
                    }
                }
                if (lastFingerId == touch.fingerId) {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        ResetJoystick();
                    else {
                        position.x = Mathf.Clamp((touch.position.x - fingerDownPos.x) / guiTouchOffset.x, -1f, 1f);
                        position.y = Mathf.Clamp((touch.position.y - fingerDownPos.y) / guiTouchOffset.y, -1f, 1f);
                        // Clamps the knob to the box around the anchor and subtracts half the
                        // width so the texture's centre, not its corner, sits on the clamped
                        // point; pixelInset is a struct, so it is copied, changed and assigned
                        // back.
                        float insetX = Mathf.Clamp(touch.position.x, guiBoundary.min.x, guiBoundary.max.x) - gui.pixelInset.width / 2f;
                        Rect rect = gui.pixelInset;
                        rect.x = insetX;
                        gui.pixelInset = rect;
                        float insetY = Mathf.Clamp(touch.position.y, guiBoundary.min.y, guiBoundary.max.y) - gui.pixelInset.height / 2f;
                        Rect rect2 = gui.pixelInset;
                        rect2.y = insetY;
                        gui.pixelInset = rect2;
                    }
                }
                index = checked(index + 1);
            }
        } else
            ResetJoystick();
    }
}
