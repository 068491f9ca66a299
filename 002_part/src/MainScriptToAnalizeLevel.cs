/*
 * Builds the round-point graph by walking a CharacterController over the level, starting at
 * startRoundPoint. MainLoop takes queued points in order, starts each point's own MainSearch
 * coroutine with this script, and waits until that point stops searching before taking the next.
 * Points added through AddToQueue are processed in turn, and AddRoundPoint records each point's
 * transform so SearchForPreviousRoundPointsIn can reuse points near an already-known position.
 * Movement is one step per StartMovingTo call, halted by a stop flag that collisions with walls or
 * leaving the analysis cube set and only InitializeMoving clears. OnDrawGizmos draws every
 * recorded connection with a direction arrow.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class MainScriptToAnalizeLevel : MonoBehaviour
{
    public float distanceBetweenPoints;
    public PointScript startRoundPoint;
    public GameObject prefab;
    /// <summary>
    /// Six headings 60 degrees apart.
    /// </summary>
    public float[] angles;
    public float EPSILON = 0.5f;
    public float movingSpeed = 3;
    public bool flagOfStopingMoving;
    public float heightFromCharacterCenter = 0;
    private CharacterController Character;
    /// <summary>
    /// Transforms of all known points, used for the proximity search, link removal and gizmos.
    /// </summary>
    private UnityScript.Lang.Array AllPoints; 
    /// <summary>
    /// Points waiting to run their search; MainLoop takes them first in, first out.
    /// </summary>
    private UnityScript.Lang.Array PointsQueue;

    public bool drawPaths = true;


    public virtual void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.tag == "CubeForAnalyzingScript")
        {
            // Debug.Break pauses the editor so the point where the walker left the cube can be
            // inspected.
            Debug.Break();
            Debug.Log("End CubeForAnalyzingScript");
            flagOfStopingMoving = true;
        }
    }


    public virtual void OnCollisionStay(Collision other)
    {
        // Forwarded so that lasting contact with a wall keeps setting the stop flag, not just the
        // first touch.
        OnCollisionEnter(other);
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "CollidingWall")
        {
            Debug.Log("In OnCollisionEnter!!! other.gameObject.name = " + other.gameObject.name);
            flagOfStopingMoving = true;
        }
    }

    public virtual IEnumerator Start()
    {
        angles = new float[]
       {         90, //0

                 30, //60

                -30, //120

                -90, //180

               -150, //240

                150  //300
       };

        Character = (CharacterController)GetComponent(typeof(CharacterController));

        AllPoints = new UnityScript.Lang.Array();
        AllPoints.Add(startRoundPoint.transform);

        PointsQueue = new UnityScript.Lang.Array();
        PointsQueue.Add(startRoundPoint);

        yield return StartCoroutine("MainLoop");
    }

    public virtual IEnumerator MainLoop()
    {
        while (PointsQueue.length > 0)
        {
            Debug.Log("Starting new Loop");
            PointScript nextPoint = (PointScript)PointsQueue.Shift();

            Debug.Log("PointsQueue.length = " + PointsQueue.length);

            // The coroutine is started on the point's own component, so it keeps running while
            // this loop polls isSearching each frame.
            nextPoint.StartCoroutine(nextPoint.MainSearch(this, null));

            while (nextPoint.isSearching)
                yield return null;
        }
    }

   
    public virtual void InitializeMoving()
    {
        flagOfStopingMoving = false;
    }

    /// <summary>
    /// Applies one step toward pointToMove and returns true; returns false once stopped by the flag
    /// or when within EPSILON in x–z. Example: EPSILON 0.5 and 0.4 units away gives false without
    /// moving.
    /// </summary>
    public virtual bool StartMovingTo(Vector3 pointToMove)
    {
        if (flagOfStopingMoving)
            return false;

       if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(pointToMove.x, pointToMove.z)) < EPSILON)
        return false;
         
        transform.rotation = Quaternion.identity;
        
        //compute velocity

        Vector3 direction = pointToMove - transform.position;
        // Zeroing y keeps the step horizontal; SimpleMove applies gravity itself and takes speed
        // in units per second.
        direction.y = 0;
        Vector3 velocity = direction.normalized * movingSpeed;
        
        Character.SimpleMove(velocity);
 
        return true;
    }

    /// <summary>
    /// Places the walker over the point, raised by heightFromCharacterCenter; the three assignments
    /// together set x, y and z.
    /// </summary>
    public virtual void ReturnToPoint(Transform pointTransform)
    {
        float newX = pointTransform.position.x;
        Vector3 NewPosition = transform.position;
        NewPosition.x = newX;
        transform.position = NewPosition;

        float newY = pointTransform.position.y + heightFromCharacterCenter;
        NewPosition = transform.position;
        NewPosition.y = newY;
        transform.position = NewPosition;
       
        float newZ = pointTransform.position.z;
        NewPosition = transform.position;
        NewPosition.z = newZ;
        transform.position = NewPosition;
    }

    /// <summary>
    /// Returns the first known point within EPSILON of researchPoint in x–z, ignoring height, or
    /// null when none is near.
    /// </summary>
    public virtual GameObject SearchForPreviousRoundPointsIn(Vector3 researchPoint)
    {
        Vector2 research2dPoint = new Vector2(researchPoint.x, researchPoint.z);
        foreach (Transform point in AllPoints)
        {
            float EuclideanDistance = Vector2.Distance(research2dPoint, new Vector2(point.position.x, point.position.z));
            if (EuclideanDistance < EPSILON)
            {
                return point.gameObject;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Replaces every link to pointToDelete with null rather than shrinking the arrays, so
    /// connectedPoints keeps its length and readers must skip null entries.
    /// </summary>
    public virtual void  DeletePointFromConnected( PointScript pointToDelete)
    {
	    PointScript script = null;
	    foreach (Transform point in AllPoints)
	    {
		    script = (PointScript)point.gameObject.GetComponent(typeof(PointScript));
		    for (int i=0; i < script.connectedPoints.Length; i++)
		    {
			    if (script.connectedPoints[i] == pointToDelete)
			    {
				    Debug.Break();
				    Debug.Log("FIND CONNECTION");
				    script.connectedPoints[i] = null;
			    }
		    }
	    }
    }
    
    public virtual void AddToQueue(PointScript newPointScript)
    {
	    PointsQueue.Add(newPointScript);
    }

    public virtual void AddRoundPoint(PointScript newRoundPoint)
    {
	    AllPoints.Add(newRoundPoint.transform);
    }
    
    public virtual void OnDrawGizmos()
    {
        // Squared length of the arrowhead's side offset; its length is the square root, about
        // 0.41.
        float EPS = 1 / 6f;

        if (drawPaths && AllPoints != null)
        {
            foreach (Transform point in AllPoints)
            {
                PointScript script = (PointScript)point.gameObject.GetComponent(typeof(PointScript));
                Gizmos.color = Color.red;

                if (script.connectedPoints != null)
                {
                    foreach( PointScript next in script.connectedPoints)
                    if (next != null)
                    {
                        Gizmos.DrawLine(next.transform.position, script.transform.position);
                        // The arrow tip sits 60% of the way from this point toward next, just past
                        // the midpoint, so the arrow points toward next.
                        Vector3 startPoint = next.transform.position * 0.6f + script.transform.position * 0.4f;
                        Vector3 direction = next.transform.position - script.transform.position;
                        Vector3 centerPoint = (next.transform.position + script.transform.position) / 2f;
                        Vector3 perpen = new Vector3();

                        if (direction.x != 0)
                        {
                            // Gives a horizontal vector perpendicular to direction with squared
                            // length EPS. Example: direction (1,0,1) gives tmp ≈ 0.289 and perpen
                            // (-0.289, 0, 0.289).
                            float tmp = Mathf.Sqrt(EPS / (1 + direction.z * direction.z / (direction.x * direction.x)));
                            perpen = new Vector3(-tmp * direction.z / direction.x, 0, tmp);
                        }
                        else
                            perpen = new Vector3(Mathf.Sqrt(EPS), 0, 0);

                        Gizmos.DrawLine(startPoint, centerPoint + perpen);
                        Gizmos.DrawLine(startPoint, centerPoint - perpen);
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }

}
