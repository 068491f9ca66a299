using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class JoystickRotate3 : MonoBehaviour
{
	public float tapTimeDelta = 0.15f;
	public WeaponScript playerWeapon;

	public Vector2 position;	//position of joystick from center
	public int tapCount;
	public bool normalize = false;			// normalize output after the dead-zone?
	public Vector2 deadZone = Vector2.zero;		// control when position is output

	public Rect touchZone;
	private int lastFingerId = -1;		// idd of the finger that's dragging the joystick
	private float tapTimeWindow;

	private GUITexture gui;				// joystick graphic
	private Rect defaultRect;				// joystick graphic default position & extents
	private Boundary guiBoundary = new Boundary();	// boundary for gui position
	private Vector2 guiTouchOffset;		// offset from finger position to center of joystick
	private Vector2 guiCenter;			// center of joystick

	private Rect MoveJoystRect;

	public virtual void Start() {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		defaultRect = gui.pixelInset;
		
		// calculated constant(s)
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		// store center
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;

		guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
		guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
		guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
		guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
		
		// Touches inside this screen rectangle (350 by 400 px from the bottom-left corner) never
		// latch this joystick, even over its graphic.
		MoveJoystRect = new Rect(0, 0, 350f, 400f);
	}


	public virtual void Disable(){		//activate = false
		gameObject.active = false;
	}

	public virtual void ResetJoystick() {
		gui.pixelInset = defaultRect;
		lastFingerId = -1;
		position = Vector2.zero; 
	}

	public virtual bool IsFingerDown() {
		return (lastFingerId != -1);
	}

	/// <summary>
	/// Releases only if the given finger is the one this joystick holds; other fingers leave it
	/// untouched.
	/// </summary>
	public virtual void LatchedFinger(int fingerId) {
		// if another joystick has latched this finger, then we must release it
		if (lastFingerId == fingerId) ResetJoystick();
	}

	public virtual void setJoystickPosition(Vector2 TouchPosition) {
		// Output is in units of half the graphic size and is not clamped, so it can exceed ±1.
		position.x = (TouchPosition.x - guiCenter.x) / guiTouchOffset.x;
		position.y = (TouchPosition.y - guiCenter.y) / guiTouchOffset.y;
	}


	public virtual void Update() {
	    int count = Input.touchCount;
					
		if (count == 0) ResetJoystick();
		else {
			for (int i = 0; i < count; i++) {
				Touch touch = Input.GetTouch(i);
				if (gui.HitTest(touch.position)  && !MoveJoystRect.Contains(touch.position)) {
					// Any different finger that hits the graphic replaces the current one.
					if (lastFingerId == -1 || lastFingerId != touch.fingerId) {
						// latch the finger if this is a new touch
						lastFingerId = touch.fingerId;
	    				tapTimeWindow = tapTimeDelta;
					}
				}
			
				if (lastFingerId == touch.fingerId) {
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
						lastFingerId = -1;
						// A release fires a shot only while the tap window is still positive.
						if (tapTimeWindow > 0) {
							playerWeapon.StartCoroutine(playerWeapon.Shoot());					}
						ResetJoystick();
					} else {
						setJoystickPosition(touch.position);
						if (tapTimeWindow > 0)
							tapTimeWindow -= Time.deltaTime;
					}
				}
			}
		}  
	}
}

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class JoystickRotatePolar : MonoBehaviour
{
	public WeaponScript playerWeapon;

	public Vector2 position;	//position of joystick from center
	public int tapCount;
	public bool normalize = false;			// normalize output after the dead-zone?
	public float tapTimeDelta = 0.15f;    		// length of time in seconds allowed for a tap
	public Vector2 deadZone = Vector2.zero;		// control when position is output

	public Rect touchZone;
	private int lastFingerId = -1;		// idd of the finger that's dragging the joystick
	private float tapTimeWindow;

	private GUITexture gui;				// joystick graphic
	private Rect defaultRect;				// joystick graphic default position & extents
	private Boundary guiBoundary = new Boundary();	// boundary for gui position
	private Vector2 guiTouchOffset;		// offset from finger position to center of joystick
	private Vector2 guiCenter;			// center of joystick
	private Vector2 firstInterpolatePoint;
	private Vector2 secondInterpolatePoint;
	private float lastAngle;
	private bool lastAngleModified;

	public virtual void Start() {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		defaultRect = gui.pixelInset;
		
		ResetJoystick();
		
		// The starting aim is straight up. lastAngle must match position, because position is
		// rebuilt from lastAngle.
		position.x = 0;
		position.y = 1;
		lastAngle = Mathf.PI / 2;
	}


	public virtual void Disable(){		//activate = false
		gameObject.active = false;
	}


	/// <summary>
	/// Position is kept, so the last aim direction survives a release.
	/// </summary>
	public virtual void ResetJoystick() {
		gui.pixelInset = defaultRect;
		lastFingerId = -1;
		
	}

	/// <summary>
	/// Returns the angle in radians within (-π, π]. Axis cases are handled first to avoid dividing
	/// by zero. For example, (-1,1) gives atan(-1) + π = 3π/4, and (-1,-1) gives π/4 - π = -3π/4.
	/// </summary>
	public virtual float GetPolarAngle(Vector2 vector){
	    if(vector.x == 0)
	        if(vector.y <= 0)
	            return -Mathf.PI / 2f;
	        else
	            return Mathf.PI / 2f;
	        
	    if(vector.y == 0)
	        if(vector.x <= 0)
	            return Mathf.PI;
	        else
	            return 0;
	    
	    float tempAlpha = 0;
	    
	    if(vector.x < 0){
	        if(vector.y > 0)
	            tempAlpha = Mathf.PI;
	        else
	            tempAlpha = -Mathf.PI;
	    }
	    
	    return Mathf.Atan(vector.y/vector.x) + tempAlpha;
	}

	public virtual void Update() {
	    int count = Input.touchCount;
					
		if (count == 0) ResetJoystick();
		else {
			for (int i = 0; i < count; i++) {
				Touch touch = Input.GetTouch(i);
				if (gui.HitTest(touch.position)) {
					if (lastFingerId == -1 || lastFingerId != touch.fingerId) {
						// latch the finger if this is a new touch
						lastFingerId = touch.fingerId;
						// A new latch stores the first sample. The angle cannot change until two
						// more distinct positions arrive.
						firstInterpolatePoint = touch.position;
						lastAngleModified = false;
	    				tapTimeWindow = tapTimeDelta;
					}
				}
			
				if (lastFingerId == touch.fingerId) {
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
						lastFingerId = -1;
						if (tapTimeWindow > 0) {
							playerWeapon.StartCoroutine(playerWeapon.Shoot());
						}
						ResetJoystick();
					} else {
					    if(!lastAngleModified){
					        // The second sample is stored only once the finger has moved off the
					        // first one.
					        if(touch.position != firstInterpolatePoint){
					            secondInterpolatePoint = touch.position;
	    				        lastAngleModified = true;
	    				    }
					    }else{
					        if( touch.position != firstInterpolatePoint && 
					            touch.position != secondInterpolatePoint )
					        {
	          // For samples p1, p2 and the current point p: firstVector = p2 - p, and deltaVector
	          // = p1 - p2, the step between the two older samples.
	          Vector2 firstVector = secondInterpolatePoint-touch.position;
	          Vector2 secondVector = firstInterpolatePoint-touch.position;
	          Vector2 deltaVector = secondVector - firstVector;
					        
					        float cosDeltaAlpha = 0.0f;
					        
					        if (deltaVector != Vector2.zero)
	                           cosDeltaAlpha = Vector2.Dot(firstVector, deltaVector) / 
	                                                firstVector.magnitude / deltaVector.magnitude;
	                        
					        Debug.Log("cosDeltaAlpha="+cosDeltaAlpha);
	                        float temp = 1-cosDeltaAlpha*cosDeltaAlpha;
	                    // Near-collinear samples give |cos| of 1, or slightly over after rounding.
	                    // Skipping them keeps Sqrt and Asin from returning NaN.
	                    if(temp>0){
	                        // The turn added is acos(|cos|), signed by the cross product of the two
	                        // steps: a bend to the left adds it, a bend to the right subtracts it. For
	                        // example, cos 0.5 turns by π/3 ≈ 1.047 rad.
	                        float sinDeltaAlpha = Mathf.Sign(deltaVector.x*firstVector.y - deltaVector.y*firstVector.x)*Mathf.Sqrt(temp);
	                        
	                        Debug.Log("sinDeltaAlpha="+sinDeltaAlpha);
	                        lastAngle += Mathf.Asin(sinDeltaAlpha);
	                        
	                        position.x = Mathf.Cos(lastAngle);
	                        position.y = Mathf.Sin(lastAngle);
	                    }        
	                        
					        
					        // Slides the window so the next frame uses the two latest samples.
					        firstInterpolatePoint = secondInterpolatePoint;
	                        secondInterpolatePoint = touch.position;
	    				        
					        }
					    }
					    // The window counts down only while the finger is held. Releasing within
					    // about tapTimeDelta seconds counts as a tap.
					    if (tapTimeWindow > 0)
	                        tapTimeWindow -= Time.deltaTime;
	    				}
				}
			}
		}  
	}
}
