/*
 * Explores open space around one navigation point as a coroutine, growing a graph of round points.
 * For each entry in angles, MainSearch returns the mainScript mover to this point and steps it
 * toward a target distanceBetweenPoints away along that angle, yielding a frame at a time. A stop
 * flagged as a wall collision leaves that direction unlinked. Otherwise the target is matched to
 * an existing round point, or a new one is spawned, registered and queued.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PointScript : MonoBehaviour 
{		
	/// <summary>
	/// One slot per angle, index-aligned with angles; null marks a direction that hit a wall.
	/// </summary>
	public PointScript[] connectedPoints;
	public bool wasInThisPoint;
	/// <summary>
	/// True only while MainSearch is running.
	/// </summary>
	public bool isSearching;
	public int ID;
	public float af, ag, ah;//for A*
	public PointScript creator;//generator of round point
	public bool isTeleportPoint;
	public TeleportScript teleportObject;
	//-------------------------------
	public float[] angles;
    //------------------------------
	
	public virtual IEnumerator MainSearch(MainScriptToAnalizeLevel mainScript, PointScript _parentPoint)
	{
		isSearching = true;
		int i;
		// Rebuilt on every search, so any earlier links from this point are dropped.
		connectedPoints = new PointScript[angles.Length];
		for(i=0; i<angles.Length;i++)
			connectedPoints[i] = null;
		Debug.Log("Next point transform position = (" + transform.position.x + " " + transform.position.y + " " + transform.position.z + ")");
		for(i=0;i<angles.Length;i++)
		{
			Debug.Log("Starting i=" + i + " angle");
			mainScript.ReturnToPoint(transform);//returning to center, because for some reason we returned from the loop
			mainScript.InitializeMoving();
					// Angles are in degrees on the XZ plane; e.g. 90 with distance 2 gives an
					// offset of about (0, 0, 2).
					Vector3 newRoundPointPosition = transform.position + new Vector3(mainScript.distanceBetweenPoints * Mathf.Cos(angles[i]*Mathf.PI/180), 0, mainScript.distanceBetweenPoints * Mathf.Sin(angles[i]*Mathf.PI/180));
		Debug.Log("newRoundPointPosition = (" + newRoundPointPosition.x + " " + " " + newRoundPointPosition.y + " " + newRoundPointPosition.z + ")");
			// Yields one frame per step until the mover reports it has stopped.
			while(mainScript.StartMovingTo(newRoundPointPosition))//check wall in front
				yield return null;
			Debug.Log("Stop move");
			if(mainScript.flagOfStopingMoving)
			{
				Debug.Log("WE COLLIDE WALL");// because in this func we wouldn't find any new round points
				connectedPoints[i] = null; //Because we collide the wall and we can't connect to null point
			}
			else
			{
				Debug.Log("Connect this point");
					GameObject newPoint = mainScript.SearchForPreviousRoundPointsIn(newRoundPointPosition);
					if(newPoint == null)
					{
						Debug.Log("Remmember this point");
						GameObject _newObject = MonoBehaviour.Instantiate(mainScript.prefab, newRoundPointPosition, Quaternion.identity) as GameObject;
						_newObject.name = "RoundPointObject";
						_newObject.tag = "RoundPoint";
						connectedPoints[i] = (PointScript)_newObject.GetComponent(typeof(PointScript));
						// New points get the mover's height minus heightFromCharacterCenter,
						// whatever height they were spawned at.
						float yPositionFromIdentity =  mainScript.transform.position.y - mainScript.heightFromCharacterCenter;
						Vector3 newPositionOfConnectedPoint;
						newPositionOfConnectedPoint = connectedPoints[i].transform.position;
						newPositionOfConnectedPoint.y = yPositionFromIdentity;
			connectedPoints[i].transform.position = newPositionOfConnectedPoint;
		
						mainScript.AddRoundPoint(connectedPoints[i]);
						// Only newly created points are registered and queued; matched existing
						// points are just linked.
						mainScript.AddToQueue(connectedPoints[i]);
					}
					else
					{
						connectedPoints[i] = (PointScript)newPoint.GetComponent(typeof(PointScript));
						Debug.Log("Don't remmember this point");
					}
			}

		}
		isSearching = false;
	}
}
