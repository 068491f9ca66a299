/*
 * Turns touches, or arrow and WASD keys in the editor and macOS player when no finger is down,
 * into a movement vector in position and slides the joystick texture to match. Start shrinks the
 * texture's inset by zaltaLinManager.iPhoneMul, records that rect as the rest position, and
 * derives from it the travel range, the touch zone and the fixed centre that touches are measured
 * from. Each Update either eases position toward the keyboard direction or follows the one finger
 * that claimed the joystick, applying a dead circle, and ResetJoystick returns everything to rest
 * when that finger lifts. Callers read position, whose length is scaled by 1.4 and so runs from 0
 * to 1.4, and getFingerID reports the claiming finger or -1.
 */
using UnityEngine;

[System.Serializable]
public class Boundary {
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}

[System.Serializable][UnityEngine.RequireComponent(typeof(GUITexture))]
public class JoystickMove : MonoBehaviour {

    public Vector2 position;
    public float deathCirclePercents = 0.3f;

    /// <summary>
    /// -1 means no finger currently controls the joystick.
    /// </summary>
    private int lastFingerId = -1;
    private Vector2 fingerDownPos;

    private GUITexture gui;
    private Rect defaultRect;

    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;
    
    private Rect touchZone;

    public virtual int getFingerID() {
        return this.lastFingerId;
    }

    public virtual void Start() {
        this.gui = (GUITexture)GetComponent(typeof(GUITexture));
        Rect scaledInset = this.gui.pixelInset;
        // Each field of the inset is divided by zaltaLinManager.iPhoneMul separately, because
        // pixelInset returns a Rect copy that must be assigned back.
        scaledInset.x = this.gui.pixelInset.x / zaltaLinManager.iPhoneMul;
        this.gui.pixelInset = scaledInset;
        scaledInset = this.gui.pixelInset;
        scaledInset.y = this.gui.pixelInset.y / zaltaLinManager.iPhoneMul;
        this.gui.pixelInset = scaledInset;
        scaledInset = this.gui.pixelInset;
        scaledInset.width = this.gui.pixelInset.width / zaltaLinManager.iPhoneMul;
        this.gui.pixelInset = scaledInset;
        scaledInset = this.gui.pixelInset;
        scaledInset.height = this.gui.pixelInset.height / zaltaLinManager.iPhoneMul;
        this.gui.pixelInset = scaledInset;
        // On the macOS player the texture is removed, so the joystick is invisible but still
        // reacts to input.
        if (Application.platform == RuntimePlatform.OSXPlayer) this.gui.texture = null;

        this.defaultRect = this.gui.pixelInset;
        // The texture can travel 60% of its width and height from rest; at a width of 100 that is
        // 60 pixels.
        this.guiTouchOffset.x = this.defaultRect.width * 0.6f;
        this.guiTouchOffset.y = this.defaultRect.height * 0.6f;
        // Touches only claim the joystick inside this rectangle from the screen origin; with x =
        // 20 and width 100 it is 90 pixels wide.
        this.touchZone = new Rect(0, 0, this.defaultRect.x * 2 + this.defaultRect.width * 0.5f, this.defaultRect.y * 2 + this.defaultRect.height * 0.5f);
        // Touches are measured from this centre of the rest rect, which is fixed here and not
        // moved when a finger goes down.
        this.fingerDownPos = new Vector2(this.defaultRect.x + this.defaultRect.width * 0.5f, this.defaultRect.y + this.defaultRect.height * 0.5f);
        this.deathCirclePercents = 0.3f;
    }

    public virtual void Disable() {
        this.gameObject.active = false;
    }

    public virtual void ResetJoystick() {
        this.lastFingerId = -1;
        this.position = Vector2.zero;
        Color color = this.gui.color;
        // Alpha 0.2 marks the idle state; a claiming touch raises it to 0.5.
        color.a = 0.2f;
        this.gui.color = color;
        this.gui.pixelInset = this.defaultRect;
    }

    public virtual void Update() {
        int fingerCount = Input.touchCount;
        // The else on the following line belongs to the platform check, so with no touches on
        // other platforms the joystick is reset each frame, and the final else handles the touch
        // case.
        if (fingerCount == 0) if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer) {
            float tapCount = (Input.GetKey(KeyCode.World2) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) ? 1 : 0;
            tapCount -= (Input.GetKey(KeyCode.World0) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) ? 1 : 0;
            float t = (Input.GetKey(KeyCode.World12) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) ? 1 : 0;
            t -= (Input.GetKey(KeyCode.World1) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) ? 1 : 0;
            // Undoes the 1.4 scaling applied at the end of the previous frame before easing toward
            // the key direction.
            this.position /= 1.4f;
            // The step is about deltaTime * 5 in the key direction, shrinking as the gap closes;
            // at deltaTime 0.02 position moves about 0.1 per frame and reaches full deflection in
            // roughly 10 frames.
            this.position += (new Vector2(tapCount, t) - this.position) * Time.deltaTime * 5 / ((new Vector2(tapCount, t) - this.position).magnitude + 0.1f);
            if (!(this.position.magnitude <= 1)) this.position = this.position.normalized;
            float x = this.position.x * this.guiTouchOffset.x + this.defaultRect.x;
            Rect rectX = this.gui.pixelInset;
            rectX.x = x;
            this.gui.pixelInset = rectX;
            float y = this.position.y * this.guiTouchOffset.y + this.defaultRect.y;
            Rect rectY = this.gui.pixelInset;
            rectY.y = y;
            this.gui.pixelInset = rectY;
            this.position *= 1.4f;
        }
        else this.ResetJoystick();
        else {
            for (int i = 0; i < fingerCount; i = i + 1) {
                Touch touch = Input.GetTouch(i);
                Vector2 position = touch.position;
                // Any touch that begins inside the zone takes over the joystick, even if another
                // finger was already controlling it.
                if (touch.phase == TouchPhase.Began && this.touchZone.Contains(position)) if (this.lastFingerId == -1 || this.lastFingerId != touch.fingerId) {
                    Color color = this.gui.color;
                    color.a = 0.5f;
                    this.gui.color = color;
                    this.lastFingerId = touch.fingerId;
                }
                // The else below pairs with the ended/canceled check, so it only runs for the
                // claiming finger while it is still down.
                if (this.lastFingerId == touch.fingerId) if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) this.ResetJoystick();
                else {
                    // Offsets are in units of the travel range; with a 60 pixel range a touch 30
                    // pixels right of centre gives x = 0.5.
                    Vector2 curPos = new Vector2((position.x - this.fingerDownPos.x) / this.guiTouchOffset.x, (position.y - this.fingerDownPos.y) / this.guiTouchOffset.y);
                    float magnitude = curPos.magnitude;
                    // Inside the dead circle (magnitude below 0.3 by default) the joystick reads
                    // zero and the texture rests.
                    if (!(magnitude >= this.deathCirclePercents)) {
                        this.position = Vector2.zero;
                        this.gui.pixelInset = this.defaultRect;
                    }
                    else {
                        if (!(magnitude <= 1f)) curPos = curPos.normalized;
                        float x = curPos.x * this.guiTouchOffset.x + this.defaultRect.x;
                        Rect rectX = this.gui.pixelInset;
                        rectX.x = x;
                        this.gui.pixelInset = rectX;
                        float y = curPos.y * this.guiTouchOffset.y + this.defaultRect.y;
                        Rect rectY = this.gui.pixelInset;
                        rectY.y = y;
                        this.gui.pixelInset = rectY;
                        // Between the dead circle and the edge, the vector is scaled down; at
                        // magnitude 0.65 the factor is (0.65 - 0.3) / 0.7 = 0.5, giving length
                        // 0.325, which becomes 0.455 after the 1.4 scaling.
                        if (!(magnitude >= 1f)) this.position = curPos * (magnitude - this.deathCirclePercents) / (1 - this.deathCirclePercents); else this.position = curPos;
                    }
                    this.position *= 1.4f;
                }
            }
        }
    }

}
