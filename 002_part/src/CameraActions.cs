/*
 * Moves the camera between menu views using screen input, with the mouse in the macOS editor and
 * touches on other platforms. A press and release less than 50 pixels apart counts as a tap: a ray
 * is cast from this camera through the release point, and TouchUp is called on the MenuItemScript
 * of whatever it hits. A longer drag is matched to the nearest of four screen directions. If
 * currentView has a connected view at that index, that view becomes current and the Translation
 * coroutine glides the camera to its cameraPoint. A two-finger gesture moves the camera to
 * FarPoint or back, and inFarPoint records which of the two it is at.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraActions : MonoBehaviour 
{
	private int touchID = -1;	
	public float cameraSpeed = 8.0f;
	private Transform lastLevelTransform;
	private Vector2 beganPoint;
	
	public MenuViewScript currentView;
	
	private Vector3[] gesturesVectors;	

	private Vector2[] startPositionsPair;
	private Vector2[] endPositionsPair;
	private int[] touchesID; 
	private bool inFarPoint;
	private Vector2 _mouseDownPoint;
	public Material materialSelected;
	public Material materialNotSelected;
	public Transform FarPoint;



	/// <summary>
	/// Starts from the transform's current position and yields on the nested coroutine, so this one
	/// finishes only when the movement does.
	/// </summary>
	public virtual IEnumerator Translation(Transform thisTransform, Vector3 endPos, float value)
	{
		Debug.Log("In Translation");
		yield return StartCoroutine(Translation(thisTransform,thisTransform.position,endPos,value));
	}
	
	
	/// <summary>
	/// value acts as a speed in units per second, because rate divides it by the distance. For
	/// example, a distance of 16 with value 8 gives a rate of 0.5, so t reaches 1 after about 2
	/// seconds.
	/// </summary>
	public virtual IEnumerator Translation(Transform thisTransform, Vector3 startPos, Vector3 endPos, float value)
	{
		float rate = 1.0f/Vector3.Distance(startPos,endPos)*value;

        float t = 0.0f;
        while (t < 1.0f) 
        {
          t += Time.deltaTime * rate;
          // Lerp clamps t, so overshooting 1 in the last frame still lands exactly on endPos.
          thisTransform.position = Vector3.Lerp(startPos, endPos, t);
          yield return null;
        }
        
        if(t >= 1)
        {
        	transform.position = endPos;
        }        
	}
	
	
	public virtual void Start()
	{
		// The order right, up, left, down sets the index used into currentView.connectedViews, so
		// that array must follow the same order.
		gesturesVectors = new Vector3[4];
        gesturesVectors[0] = new Vector3(1.0f,0,0);
        gesturesVectors[1] = new Vector3(0,1.0f,0);
        gesturesVectors[2] = new Vector3(-1.0f,0,0);
        gesturesVectors[3] = new Vector3(0,-1.0f,0);
        
        startPositionsPair = new Vector2[2];
		startPositionsPair[0] = Vector2.zero;
		startPositionsPair[1] = Vector2.zero;
		
		endPositionsPair = new Vector2[2];
		endPositionsPair[0] = Vector2.zero;
		endPositionsPair[1] = Vector2.zero;
		
		// -1 marks a slot with no finger assigned; the pinch code tests for it both to claim a
		// slot and to see when both fingers are up.
		touchesID = new int[2];
		touchesID[0] = -1; 
		touchesID[1] = -1; 
		
		inFarPoint = false;
	}
	
	public virtual void Update () 
	{
		int touchCount = Input.touchCount;
		Touch gotTouch;
		Ray ray;
		RaycastHit hit;
		MenuItemScript p = null;
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			Vector2 endPoint = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			if(Input.GetMouseButtonDown(0))
				_mouseDownPoint = endPoint;
			if(Input.GetMouseButtonUp(0))
			{
				// This 50-pixel threshold separates a tap from a swipe, the same as the touch
				// branch below.
				if((endPoint - _mouseDownPoint).magnitude < 50)
				{
					ray = this.camera.ScreenPointToRay(endPoint);
					if (Physics.Raycast (ray, out hit)) 
					{
						p = hit.transform.gameObject.GetComponent(typeof(MenuItemScript)) as MenuItemScript;
						p.TouchUp();
					}
				}
				else
				{								
					Vector3 gestureVector = new Vector3(endPoint.x-_mouseDownPoint.x,endPoint.y-_mouseDownPoint.y,0);
					int resultID = 0;
					// The direction with the smallest angle to the drag wins. For example, a drag
					// of (60, -200) is about 17° from down and further from the other three, so
					// resultID becomes 3.
					float minRad = Mathf.Abs(Vector3.Angle(gestureVector,gesturesVectors[0]));
					for(int i = 1; i < gesturesVectors.Length; ++i)
					{
						float currRad = Mathf.Abs(Vector3.Angle(gestureVector,gesturesVectors[i]));
						if(currRad < minRad)
						{
							minRad = currRad;
							resultID = i;
						}
					}
					if(currentView.connectedViews[resultID] != null)
					{
						currentView = currentView.connectedViews[resultID];
						StartCoroutine(Translation(transform,currentView.cameraPoint.position,cameraSpeed));
					}
					else
						Debug.Log("NO CONNECTED VIEW");
				}
			}
		}
		else
		{		
		switch(touchCount)
		{
				case 1:
				    gotTouch = Input.GetTouch(0);			
					ray = this.camera.ScreenPointToRay(gotTouch.position);
				    // Only one finger is tracked at a time, and a new Began touch is ignored while
				    // touchID holds another finger.
				    if (gotTouch.phase == TouchPhase.Began && touchID == -1 ) 
				    {
				    	touchID = gotTouch.fingerId;
						beganPoint = gotTouch.position;
				    } 
				    else if(gotTouch.phase == TouchPhase.Ended && touchID == gotTouch.fingerId)
				    {
				    	touchID = -1;
				    	Vector2 endPoint = gotTouch.position;
				    	Vector3 gestureVector = new Vector3(endPoint.x-beganPoint.x,endPoint.y-beganPoint.y,0);
				    	if(gestureVector.magnitude < 50)
						{
							if (Physics.Raycast (ray, out hit)) 
							{
								Debug.Log("Catch it!!!");
								p = hit.transform.gameObject.GetComponent(typeof(MenuItemScript)) as MenuItemScript;
								p.TouchUp();
							}
						}
				    	else
				    	{				    				    		
							int resultID = 0;
							float minRad = Mathf.Abs(Vector3.Angle(gestureVector,gesturesVectors[0]));
							for(int i = 1; i < gesturesVectors.Length; ++i)
							{
								float currRad = Mathf.Abs(Vector3.Angle(gestureVector,gesturesVectors[i]));
								if(currRad < minRad)
								{
									minRad = currRad;
									resultID = i;
								}
							}
							if(currentView.connectedViews[resultID] != null)
							{
								currentView = currentView.connectedViews[resultID];
								StartCoroutine(Translation(transform,currentView.cameraPoint.position,cameraSpeed));
							}
							else
								Debug.Log("NO CONNECTED VIEW");	    		
				    	}
				    }
					break;
				case 2:
				for(int touchIndex = 0; touchIndex < 2; ++touchIndex)
				{
				    gotTouch = Input.GetTouch(touchIndex);
				    ray = this.camera.ScreenPointToRay(gotTouch.position);
					if(gotTouch.phase == TouchPhase.Began)
					{
						// Each starting finger takes the first free slot, and its start position
						// is stored under the same index.
						if(touchesID[0] == -1 || touchesID[1] == -1)
						{						
							if(touchesID[0] == -1)
							{
								startPositionsPair[0] = gotTouch.position;
								touchesID[0] = gotTouch.fingerId;
							}
							else
							{
								startPositionsPair[1] = gotTouch.position;
								touchesID[1] = gotTouch.fingerId;
							}
						}
					}
					else if(gotTouch.phase == TouchPhase.Ended)
					{
						if(touchesID[0] == gotTouch.fingerId || touchesID[1] == gotTouch.fingerId)
						{
							if(touchesID[0] == gotTouch.fingerId)
							{
								endPositionsPair[0] = gotTouch.position;
								touchesID[0] = -1;
							}
							else
							{
								endPositionsPair[1] = gotTouch.position;
								touchesID[1] = -1;
							}
							
							// The zoom is decided only when both tracked fingers have ended,
							// comparing their spacing at the start with their spacing at the end.
							if(touchesID[0] == -1 && touchesID[1] == -1)
							{
								float dist = Vector2.Distance(startPositionsPair[0],startPositionsPair[1]);
								float dist1 = Vector2.Distance(endPositionsPair[0],endPositionsPair[1]);
								// A pinch that closes by more than 5 pixels, for example from 300
								// apart to 200, goes to FarPoint. Spreading the fingers by more
								// than 5 returns to the current view, and inFarPoint stops either
								// move from repeating.
								if(dist - dist1 > 5 && !inFarPoint)
								{
									StartCoroutine(Translation(transform,FarPoint.position,cameraSpeed));
									inFarPoint = true;
								} 
								else if(dist1 - dist > 5 && inFarPoint)
								{
									StartCoroutine(Translation(transform,currentView.cameraPoint.position,cameraSpeed));
									inFarPoint = false;
								}
							}
						}
					} 
				}
				break;
			}
		}
	}
}
