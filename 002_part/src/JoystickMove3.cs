/*
 * The same touch-zone movement stick, but with a dead zone: small drags from the anchor give zero,
 * and larger ones are rescaled so the output still spans 0 to 1. Start only caches the inset and
 * drag range and does not hide the knob, so the texture's own alpha shows until the first
 * ResetJoystick. ResetJoystick hides the knob and clears the finger and the output, but leaves the
 * inset where the last drag put it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickMove3 : MonoBehaviour {
    public Rect touchZone;
    public Vector2 position;
    public int tapCount;
    public float deathCirclePercents;
    private int lastFingerId;
    private Vector2 fingerDownPos;
    private GUITexture gui;
    private Rect defaultRect;
    private Boundary guiBoundary;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;

    public JoystickMove3() {
        // Fraction of the drag range treated as dead; it must stay below 1 because the rescale
        // divides by 1 minus it.
        deathCirclePercents = 0.3f;
        lastFingerId = -1;
        guiBoundary = new Boundary();
    }

    public virtual void Start() {
        gui = (GUITexture)((Component)this).GetComponent(typeof(GUITexture));
        defaultRect = gui.pixelInset;
        guiTouchOffset.x = defaultRect.width * 0.35f;
        guiTouchOffset.y = defaultRect.height * 0.35f;
        touchZone = new Rect(0f, 0f, 200f, 250f);
    }

    public virtual void Disable() {
        ((Component)this).gameObject.active = false;
    }

    public virtual void ResetJoystick() {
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
                    // Any in-zone touch from a different finger re-anchors the stick at its own
                    // position.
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
                        // Raw offsets are in drag-range units and are not yet clamped, so they can
                        // exceed 1 before the dead zone is applied.
                        float offsetX = (touch.position.x - fingerDownPos.x) / guiTouchOffset.x;
                        float offsetY = (touch.position.y - fingerDownPos.y) / guiTouchOffset.y;
                        // Shifts the magnitude down by the dead zone and stretches the rest back
                        // to full range, keeping the sign: with 0.3, an offset of 0.65 gives
                        // 0.35/0.7 = 0.5, and -1.3 gives -1.43, which is then clamped to -1.
                        float scaledX = (Mathf.Abs(offsetX) - deathCirclePercents) * Mathf.Sign(offsetX) / (1f - deathCirclePercents);
                        float scaledY = (Mathf.Abs(offsetY) - deathCirclePercents) * Mathf.Sign(offsetY) / (1f - deathCirclePercents);
                        // Each axis is tested on its own: an offset under 0.3 on one axis zeroes
                        // that axis even when the other axis is far out.
                        position.x = Mathf.Clamp(Mathf.Abs(offsetX) >= deathCirclePercents ? scaledX : 0f, -1f, 1f);
                        position.y = Mathf.Clamp(Mathf.Abs(offsetY) >= deathCirclePercents ? scaledY : 0f, -1f, 1f);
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
