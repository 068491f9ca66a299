/*
 * Turns a touch on the GUITexture into a joystick vector in position, measured from a computed
 * center and scaled by half the texture size. Update latches a finger that hits the texture
 * outside a small central circle, tracks it until it ends, and resets when no finger is down.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(GUITexture))]


public class JoystickRotate2 : MonoBehaviour {
    public WeaponScript playerWeapon;
    float timeIntervalBetweenShots;
    public Vector2 position = Vector2.zero;
    public float centerSquarePercent = 0.40f;
    private int lastFingerId = -1;
    private GUITexture gui;
    private Rect defaultRect;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;
    public bool stopMoving = false;

    public virtual void Start() {
        gui = (GUITexture)GetComponent(typeof(GUITexture));
        // Moving the inset left by its full width puts the graphic's right edge at the transform's
        // screen point. That is why guiCenter.x subtracts half the width, while guiCenter.y adds
        // half the height.
        float inset = -1 * gui.pixelInset.width;
        Rect temp = gui.pixelInset;
        temp.x = inset;
        gui.pixelInset = temp;
        defaultRect = gui.pixelInset;
        guiTouchOffset.x = defaultRect.width * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;
        Vector3 tempPos = gui.transform.position;
        guiCenter.x = tempPos.x * Screen.width - guiTouchOffset.x;
        guiCenter.y = tempPos.y * Screen.height + guiTouchOffset.y;
		position = Vector2.zero;
        // Starting the timer at 1.0 lets the first Shoot call pass an elapsed time of at least one
        // second.
        timeIntervalBetweenShots = 1.0f;
    }

	
	public virtual void Disable(){
		gameObject.active = false;
	}

    public virtual void ResetJoystick()
    {
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero; 
    }

    public virtual void setJoystickPosition(Vector2 TouchPosition)
    {
        // The result is not clamped. A touch 50 pixels right of center on a 200-pixel-wide graphic
        // gives x = 0.5, and touches past the edge give values above 1.
        position.x = (TouchPosition.x - guiCenter.x) / (guiTouchOffset.x);
        position.y = (TouchPosition.y - guiCenter.y) / (guiTouchOffset.y);
    }
    
    
    public virtual void Shoot(){
            if(playerWeapon.canIShootWithInterval(timeIntervalBetweenShots)){
                timeIntervalBetweenShots = 0;
                playerWeapon.StartCoroutine(playerWeapon.Shoot());
            }   
    }

    public virtual void Update() {
        // Returning here also stops the shot timer from advancing while stopMoving is set.
        if(stopMoving)
            return;
    		
        int count = Input.touchCount;
		timeIntervalBetweenShots += Time.deltaTime;
							
        if (count == 0) ResetJoystick();
        else {
            for (int i = 0; i < count; i++) {
                Touch touch = Input.GetTouch(i);
                    
                if (gui.HitTest(touch.position))
                    //Catching the finger that pushed the joystick
                    if (lastFingerId == -1 || lastFingerId != touch.fingerId)
                        if (Vector2.Distance(touch.position, guiCenter) > guiTouchOffset.x * centerSquarePercent)
                            lastFingerId = touch.fingerId;


                if (lastFingerId == touch.fingerId) {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
                        ResetJoystick();
                    else
                        setJoystickPosition(touch.position);
                }
            }
        }  
    }
}
