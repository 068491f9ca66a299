/*
 * Lists the zone names that border waypoints under this object may link to.
 */
using System;
using UnityEngine;

[Serializable()]
public class ZoneScript : MonoBehaviour
{
	public String[] connectedZones;

	public ZoneScript ()
	{}

	public virtual void  Main ()
	{}
}
