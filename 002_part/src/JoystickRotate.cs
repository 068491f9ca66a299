/*
 * An aiming stick whose output is the touch's offset from a fixed centre, with tap-to-fire. A
 * finger is captured only if it lands on the texture outside a small central circle. Releasing it
 * within tapTimeDelta seconds of capture fires the weapon when its shot interval allows. Start
 * shifts the texture left by its own width and computes the centre; ResetJoystick restores the
 * texture and zeroes the output on release or when no touches exist. Setting stopMoving freezes
 * all of this, including the shot timer.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickRotate : MonoBehaviour {
    public float tapTimeDelta;
    public WeaponScript playerWeapon;
    private float timeIntervalBetweenShots;
    public Vector2 position;
    public float centerSquarePercent;
    private int lastFingerId;
    private float tapTimeWindow;
    private GUITexture gui;
    private Rect defaultRect;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;
    public bool stopMoving;

    public JoystickRotate() {
        tapTimeDelta = 0.15f;
        centerSquarePercent = 0.4f;
        lastFingerId = -1;
    }

    public virtual void Start() {
        gui = (GUITexture)((Component)this).GetComponent(typeof(GUITexture));
        float x = -1 * gui.pixelInset.width;
        Rect pixelInset = gui.pixelInset;
        pixelInset.x = x;
        gui.pixelInset = pixelInset;
        defaultRect = gui.pixelInset;
        guiTouchOffset.x = defaultRect.width * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;
        Vector3 position = ((Component)gui).transform.position;
        // The transform position is a viewport fraction: x 1.0 on a 960-pixel screen with a
        // 128-pixel texture gives 960 - 64 = 896, and y 0 gives 0 + 64 = 64.
        guiCenter.x = position.x * Screen.width - guiTouchOffset.x;
        guiCenter.y = position.y * Screen.height + guiTouchOffset.y;
        this.position = Vector2.zero;
        timeIntervalBetweenShots = 1f;
    }

    public virtual void Disable() {
        ((Component)this).gameObject.active = false;
    }

    public virtual void ResetJoystick() {
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
    }

    public virtual void setJoystickPosition(Vector2 TouchPosition) {
        // Not clamped: a touch one half-width to the right of the centre gives x = 1, and a touch
        // farther out gives more.
        position.x = (TouchPosition.x - guiCenter.x) / guiTouchOffset.x;
        position.y = (TouchPosition.y - guiCenter.y) / guiTouchOffset.y;
    }

    public virtual void Update() {
        if (!stopMoving) {
            int touchCount = Input.touchCount;
            timeIntervalBetweenShots += Time.deltaTime;
            if (touchCount == 0)
                ResetJoystick();
            else {
                int index = 0;
                while (index < touchCount) {
                    Touch touch = Input.GetTouch(index);
                    if (((GUIElement)gui).HitTest(touch.position)) {
                        if (lastFingerId == -1 || lastFingerId != touch.fingerId) {
                            // Touches within 40% of the half-width of the centre cannot capture
                            // the stick, so resting near the middle neither aims nor shoots.
                            if (!(Vector2.Distance(touch.position, guiCenter) <= guiTouchOffset.x * centerSquarePercent)) {
                                lastFingerId = touch.fingerId;
                                // The tap window starts at 0.15 s and shrinks only on frames where
                                // the captured finger is still held; at 60 frames per second,
                                // about nine frames pass before a release stops firing.
                                tapTimeWindow = tapTimeDelta;
                            }
                        }
                    }
                    if (lastFingerId == touch.fingerId) {
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                            // Release is handled before the position update below, so a lifted
                            // finger never moves the stick on its last frame; the shot timer is
                            // zeroed only when a shot actually starts.
                            if (!(tapTimeWindow <= 0f) && playerWeapon.canIShootWithInterval(timeIntervalBetweenShots)) {
                                timeIntervalBetweenShots = 0f;
                                playerWeapon.StartCoroutine_Auto(playerWeapon.Shoot());
                            }
                            ResetJoystick();
                        }
                    }
                    if (lastFingerId == touch.fingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
                        setJoystickPosition(touch.position);
                        if (!(tapTimeWindow <= 0f))
                            tapTimeWindow -= Time.deltaTime;
                    }
                    index = checked(index + 1);
                }
            }
        }
    }
}
