/*
 * Builds a navigation graph over the scene's waypoints: each waypoint keeps the others it can
 * reach by an unobstructed line, and FindClosest returns the nearest visible one. Both methods
 * read WayPointManager.waypoints, so that list has to be filled first. Border waypoints may also
 * link across zones, but only to zones that their parent's ZoneScript lists.
 */
using System;
using UnityEngine;

[Serializable()]
public class AutoWayPoint : MonoBehaviour
{
	public AutoWayPoint[] connected;
	public Boolean toCalculateConnected;
	public Boolean isBorderPoint;
	public float maxConnectionDistance;

	public AutoWayPoint ()
	{
		this.toCalculateConnected = true;
        // A negative limit means connections are not limited by distance.
        this.maxConnectionDistance = -1;
    }

	public static AutoWayPoint FindClosest (Vector3 pos)
	{
		AutoWayPoint nearest = null;
		var found = true;
		var minDist = 999999999999999.0f;
		var layerMask = 3584;
		// Inverting the mask makes the linecast test every layer except the ones in the constant.
		layerMask = ~layerMask;
		foreach (AutoWayPoint wayPoint in WayPointManager.waypoints)
		{
			if (!Physics.Linecast (pos, wayPoint.transform.position, layerMask))
			{
				var dist = Vector3.Distance (wayPoint.transform.position, pos);
				if (dist < minDist)
				{
					minDist = dist;
					nearest = wayPoint;
					found = false;
				}
			}
		}
		// if nearest wayPoint is not found
		if(found)
		{
			Debug.Log("No nearest wayPoint was found!!!!! pos="+pos);
		}
		return nearest;
	}

	public virtual bool isInAllowedWayPointsZone (string wayPointName)
	{
// find zone
		ZoneScript zoneScript;
		// The waypoint must have a parent that carries a ZoneScript, because connectedZones is
		// read from it.
		zoneScript = ((ZoneScript) transform.parent.gameObject.GetComponent(typeof(ZoneScript)));
		foreach (string waypoint in zoneScript.connectedZones)
		{
			if(waypoint == wayPointName)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void RecalculateConnectedWaypoints ()
	{
		var connections = new UnityScript.Lang.Array();
		foreach (AutoWayPoint waypoint in WayPointManager.waypoints)
		{
			if (waypoint == this)
			{
				continue;
			}
			var hit = new RaycastHit();
			var layerMask = 512;
			layerMask = ~layerMask;
			// A link is allowed when both objects share a name (the same zone), or when both are
			// border points and the other waypoint's name is in this parent's connectedZones.
			if (gameObject.name == waypoint.gameObject.name || (isBorderPoint && waypoint.isBorderPoint && isInAllowedWayPointsZone(waypoint.gameObject.name)))
				if (!Physics.Linecast (transform.position, waypoint.transform.position, out hit, layerMask))
			{
				var dist = Vector3.Distance(transform.position, waypoint.transform.position);
				// Example: with a limit of 10, a neighbour 12 units away is dropped and one 8
				// units away is kept.
				if(maxConnectionDistance < 0 || dist <= maxConnectionDistance)
				connections.Add(waypoint);
			}
		}
		connected = (AutoWayPoint[])new UnityScript.Lang.Array(connections.length).ToBuiltin(typeof(AutoWayPoint));
		for (var c=0; c<connections.length; c++)
		{
			connected[c] = (((AutoWayPoint) connections[c]));
		}
	}

	public virtual void  Main ()
	{}
}
