/*
 * Collects every AutoWayPoint in the scene into a static list and then builds each waypoint's
 * connections. It also records the distinct waypoint object names as zones and can draw the
 * resulting links in the editor.
 */
using System;
using UnityEngine;

[Serializable()]
public class WayPointManager : MonoBehaviour
{
	public static AutoWayPoint[] waypoints;
	public UnityScript.Lang.Array waypointsZones;
	/** Draw lines between a waypoint and its allowed neighs ? 
	If set to true lines will be drawn between each connected waypoint. */
	public Boolean drawGizmo;

	public WayPointManager ()
	{
	}

	public void Awake ()
	{
		RebuildWaypointList();
	}

	public void OnDrawGizmos ()
	{
		if (!drawGizmo || waypoints == null || waypointsZones == null)
		{
			return ;
		}
		
		foreach (AutoWayPoint myWay1 in waypoints)
		{
			// Blue lines join waypoints in the same zone (same name), and red lines join waypoints
			// in different zones.
			foreach (AutoWayPoint myWay2 in myWay1.connected)
			{
				if(myWay1.gameObject.name == myWay2.gameObject.name)
					Gizmos.color = Color.blue;
				else
					Gizmos.color = Color.red;
				Gizmos.DrawLine (myWay1.transform.position, myWay2.transform.position);
			}
		}
	}

	/// <summary>
	/// Linear search returning the index of str in arr, or -1 if it is absent.
	/// </summary>
	public int isIn (String str, UnityScript.Lang.Array arr)
	{
		int n=0;
		for(n=0; n<arr.length;n++)
		{
			string st = ((String) arr[n]);
			if(st==str)
			{
				return n;
			}
		}
		return -1;
	}

	public void RebuildWaypointList ()
	{
		// The static list is assigned before the loop because RecalculateConnectedWaypoints reads
		// it.
		waypoints = (AutoWayPoint[])new UnityScript.Lang.Array(FindObjectsOfType(typeof(AutoWayPoint))).ToBuiltin(typeof(AutoWayPoint));
		waypointsZones = new UnityScript.Lang.Array();
		foreach (AutoWayPoint myWay in waypoints)
		{
			if (myWay.toCalculateConnected)
				myWay.RecalculateConnectedWaypoints ();
			// Names are added only once, so waypointsZones holds each zone name a single time, in
			// first-seen order.
			if(isIn(myWay.gameObject.name, waypointsZones)==-1)
				waypointsZones.Add(myWay.gameObject.name);
		}
	}

	public virtual void  Main ()
	{}
}
