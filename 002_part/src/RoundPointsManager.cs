/*
 * Prepares the round-point navigation graph when the scene wakes. Awake runs optional passes over
 * every object tagged RoundPoint: deleting points with no links, stripping or adding sphere
 * meshes, relinking by distance and line of sight, and removing near-duplicates. It then fills the
 * static roundPointList by each point's ID and builds and saves, or loads, the distance matrix
 * through SaveDistances. Several passes call Debug.Break, pausing the editor afterwards.
 * OnDrawGizmos draws each link with an arrowhead when drawPaths is set.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RoundPointsManager : MonoBehaviour {
	/// <summary>
	/// Indexed by PointScript.ID, so IDs must be unique and below the number of tagged points.
	/// </summary>
	public static PointScript[] roundPointList;
	public bool drawPaths;
	public string levelName;
	public bool reassignPointsId;
	public bool deleteDeadends;
	public bool deletePointsMeshes;
	public bool createPointsMeshes;
	public bool reconnectPoints;
	/// <summary>
	/// Maximum XZ-plane distance for links made by the reconnect pass.
	/// </summary>
	public float distanceForReconnect = 3;
	public bool createMatrixFlag;
	public bool loadMatrixFlag = true;
	public bool killDublicates;
	/// <summary>
	/// A point within this 3D distance of an earlier point in the tag search is destroyed.
	/// </summary>
	public float killDublicatesDistance = 0.5f;
	public virtual void  Awake (){
		GameObject[] pointsObjects = null;
		if(deleteDeadends)
		{
			pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
			for(var i=0;i<pointsObjects.Length;i++)
			{
				PointScript ps = (PointScript)pointsObjects[i].GetComponent(typeof(PointScript));
				bool _canBeDestroyed = true;
				// A point is kept if any one of its slots is non-null.
				foreach(PointScript cp in ps.connectedPoints)
					if(cp != null)
					{
						_canBeDestroyed = false;
						break;
					}
				// Destroy waits for the end of the frame; deactivating keeps the point out of the
				// tag searches below.
				if(_canBeDestroyed)
				{
					pointsObjects[i].active = false;
					Destroy(pointsObjects[i]);
				}
			}
			Debug.Break();
		}
		if(deletePointsMeshes)
		{
			pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
			for(var i=0;i<pointsObjects.Length;i++)
			{
				MeshFilter _mf = (MeshFilter)pointsObjects[i].GetComponent(typeof(MeshFilter));
				MeshRenderer _mr = (MeshRenderer)pointsObjects[i].GetComponent(typeof(MeshRenderer));
				
				Destroy(_mf);
				Destroy(_mr);
			}
			Debug.Break();
		}
		if(createPointsMeshes)
		{
			pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
			// The temporary sphere only supplies its mesh and is destroyed once that mesh is
			// shared.
			GameObject tempGameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			MeshFilter tempGameObjectMeshFilter = (MeshFilter)tempGameObject.GetComponent(typeof(MeshFilter));
			for(var i=0;i<pointsObjects.Length;i++)
			{
				MeshFilter _mf = (MeshFilter)pointsObjects[i].AddComponent(typeof(MeshFilter));
				_mf.mesh = tempGameObjectMeshFilter.mesh;
				MeshRenderer _mr = (MeshRenderer)pointsObjects[i].AddComponent(typeof(MeshRenderer));
			}
			Destroy(tempGameObject);
			Debug.Break();
		}
		if(reconnectPoints)
		{
			pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
			for(var i=0;i<pointsObjects.Length;i++)
			{
				GameObject pointObject = pointsObjects[i];
				PointScript pointScript = (PointScript)pointObject.GetComponent(typeof(PointScript));
				UnityScript.Lang.Array listsOfPointiScript = new UnityScript.Lang.Array();
				for(var j=0;j<pointsObjects.Length;j++)
				{
					GameObject pointObject2 = pointsObjects[j];
					PointScript pointScript2 = (PointScript)pointObject2.GetComponent(typeof(PointScript));
					// The comparison is by ID, so two points sharing an ID also skip each other.
					if(pointScript2.ID == pointScript.ID) //we can't reconnect point to itself
						continue;
					if(BaseAStarAlgorythm.DistanceIn2D(pointObject.transform.position, pointObject2.transform.position) >= distanceForReconnect)
						continue;
					// Moving the target to the first point's height keeps the line cast level
					// between the two points.
					Vector3 pointFromFirstIt2 = pointObject2.transform.position;
					pointFromFirstIt2.y = pointObject.transform.position.y;
					if(Physics.Linecast(pointObject.transform.position, pointFromFirstIt2))
						continue; //Cannot connect: there is wall or floor between them
					listsOfPointiScript.Add(pointScript2);
				}
				// Replaces the whole link array, so links made by MainSearch are discarded.
				pointScript.connectedPoints = (PointScript[])listsOfPointiScript.ToBuiltin(typeof(PointScript));
			}
		}
		if(killDublicates)
		{
			pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
			UnityScript.Lang.Array pointtoRemove = new UnityScript.Lang.Array();
			for(var i=0;i<pointsObjects.Length;i++)
			{
				Vector3 firstPoint = pointsObjects[i].transform.position;
				// Only the later point of each close pair is removed; e.g. with the default 0.5,
				// points 0.3 apart at indices 2 and 5 lose index 5.
				for(var j=pointsObjects.Length-1;j>i;j--)
				{
					Vector3 secondPoint = pointsObjects[j].transform.position;
					float distanceBetweenFirstAndSecond = Vector3.Distance(firstPoint, secondPoint);
					if(distanceBetweenFirstAndSecond <= killDublicatesDistance)
					{
						pointsObjects[j].active = false;
						Destroy(pointsObjects[j]);
						Debug.Log("Dist between " + i + " and " + j + " = " + distanceBetweenFirstAndSecond);
					}
				}
			}
			Debug.Log(pointtoRemove.length);
			for(var i=pointtoRemove.length-1;i>=0;i--)
			{
				Destroy(pointsObjects[i]);
			}
		}
		// Searched again so that points deactivated by the passes above are left out.
		pointsObjects = GameObject.FindGameObjectsWithTag("RoundPoint");
		roundPointList = (PointScript[])new UnityScript.Lang.Array((pointsObjects.Length)).ToBuiltin(typeof(PointScript));
		bool[] _isRoundPointIdCreated = null;
		_isRoundPointIdCreated = (bool[])new UnityScript.Lang.Array((pointsObjects.Length)).ToBuiltin(typeof(bool));
		for(var i=0;i<pointsObjects.Length;i++)_isRoundPointIdCreated[i]=false;
		Debug.Log("There are " + pointsObjects.Length + " roundPoints");
		for(var i=0;i<pointsObjects.Length;i++)
		{
			PointScript _pointScript = (PointScript)pointsObjects[i].GetComponent(typeof(PointScript));
			// With reassignPointsId set, IDs follow the tag-search order, which makes them unique
			// and in range.
			if(reassignPointsId)
				_pointScript.ID = i;
			roundPointList[_pointScript.ID] = _pointScript; //It is PointScript because we created IDs for PointScript, not for base Point
			// A second point claiming the same ID is logged and pauses the editor.
			if(_isRoundPointIdCreated[_pointScript.ID])
			{
				Debug.Log("Error IN RoundPointsManager!!!");
				Debug.Break();
			}
			else
				_isRoundPointIdCreated[_pointScript.ID] = true;
			pointsObjects[i].name = pointsObjects[i].name + "_" + _pointScript.ID + "ID";
		}
		// The matrix reads roundPointList, so this step comes last; creating takes priority over
		// loading.
		if(createMatrixFlag)
			SaveDistances.CreateAndSaveMatrix(levelName + ".xml");
		else
			if(loadMatrixFlag)
				SaveDistances.LoadSavedMatrix(levelName + ".xml");
	}
	public	virtual void  OnDrawGizmos (){
		// ALPHA is the squared half-width of the arrowhead, which is why its square root is used
		// when the link runs along Z.
		float ALPHA = 1.0f/6.0f;
		if(drawPaths)
		{
			if(!(roundPointList == null))
				foreach(PointScript cur in roundPointList)
				{
					Gizmos.color = Color.red;
					Gizmos.color = Color.green;
					if(cur.connectedPoints == null)
					{
						Debug.Log("cur.connectedPoints is null!!!");
						continue;
					}
					foreach(PointScript curNeigb in cur.connectedPoints)
					{
						if(curNeigb == null)
							continue;
						Gizmos.DrawLine(curNeigb.transform.position, cur.transform.position);
						//for arrow---------------------------------------------------------------
						Vector3 point1 = curNeigb.transform.position*0.6f + cur.transform.position*0.4f;
						Vector3 arrowOnXZ = curNeigb.transform.position - cur.transform.position;
						Vector3 middleLine = (curNeigb.transform.position + cur.transform.position)/2;
						Vector3 diffVect = new Vector3();
						if(arrowOnXZ.x != 0)
						{
							// diffVect is perpendicular to the link in XZ with squared length
							// ALPHA; e.g. a link along X gives diffOnX = sqrt(1/6), about 0.41,
							// and diffOnZ = 0.
							float diffOnX = Mathf.Sqrt(ALPHA/(1 + (arrowOnXZ.z*arrowOnXZ.z)/(arrowOnXZ.x*arrowOnXZ.x)));
							float diffOnZ = diffOnX*(-arrowOnXZ.z)/arrowOnXZ.x;
							diffVect = new Vector3(diffOnZ, 0, diffOnX);
						}
						else
						{
							diffVect = new Vector3(Mathf.Sqrt(ALPHA), 0, 0);
						}
						Gizmos.DrawLine(point1, middleLine + diffVect);
						Gizmos.DrawLine(point1, middleLine - diffVect);
					}
				}
		}
	}
}
