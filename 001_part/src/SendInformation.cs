/*
 * Holds one network message, either a movement update or a shot, with isBullet selecting which
 * fields are meaningful. TCPSendThread encodes these fields as text and TCPReceiveThread rebuilds
 * objects through the constructors. View IDs are stored as "AllocatedID: " plus a number. The
 * Integer getters strip that prefix for the wire, and GetViewIDFrom adds it back. ShootInformation
 * is a separate shot record whose constructors set isHighShoot according to whether a target was
 * given.
 */
using UnityEngine;
using System;

[Serializable]
public class SendInformation
{	
	public long timestamp;
	public bool isBullet;
	public int weapType;
	public bool isHighShoot;
	
	/// <summary>
	/// May hold "unassigned", which travels on the wire as "ua".
	/// </summary>
	public string targetViewID;
	public string viewID;
	//pos
	public float posX;
	public float posY;
	public float posZ;
	//rot
	public float rotX;
	public float rotY;
	public float rotZ;
	//vel
	public float velX;
	public float velY;
	public float velZ;
	
	/// <summary>
	/// Movement form; the receiver's timestamp field carries this value.
	/// </summary>
	public SendInformation(string _viewID, Vector3 _pos, Vector3 _rot, Vector3 _vel, long _timestamp)
	{
		viewID = _viewID;
		posX  = _pos.x;
		posY = _pos.y;
		posZ = _pos.z;
		rotX = _rot.x;
		rotY = _rot.y;
		rotZ = _rot.z;
		velX = _vel.x;
		velY = _vel.y;
		velZ = _vel.z;
		timestamp = _timestamp;
		isBullet = false;
	}
	
	public SendInformation(string _viewID, string _targetViewID, int weapType)
	{
        viewID = _viewID;
		this.weapType = weapType;
		targetViewID = _targetViewID;		
		isBullet = true;
	}
	
	/// <summary>
	/// The encoder sends a shot's position only for grenade and landmine weapon types.
	/// </summary>
	public SendInformation(Vector3 _pos, string _viewID, string _targetViewID, int weapType)
	{
        viewID = _viewID;		
        this.weapType = weapType;
		targetViewID = _targetViewID;
		posX  = _pos.x;
		posY = _pos.y;
		posZ = _pos.z;
		isBullet = true;
	}
	
	
	public string GetViewID()
	{
		return viewID;
	}
	
	public string GetIntegerViewID()
	{
		// Replace removes every occurrence, so "AllocatedID: 7" becomes "7".
		return viewID.Replace("AllocatedID: ", "");
	}
	
	public string GetIntegerTargetViewID()
	{
		return	targetViewID.Replace("AllocatedID: ", "");
	}
	
	public static string GetViewIDFrom(string number)
	{
		return "AllocatedID: " + number;
	}
	
	public Vector3 GetPos()
	{
		return new Vector3(posX, posY, posZ);
	}
	
	public Vector3 GetRot()
	{
		return new Vector3(rotX, rotY, rotZ);
	}
	
	public Vector3 GetVel()
	{
		return new Vector3(velX, velY, velZ);
	}
}


public class ShootInformation
{
	public Vector3 position;
	public int weaponType;
	public Vector3 rotation;
	public string targetViewID;
	public bool isHighShoot;
	
	
	public ShootInformation(Vector3 _pos, string targetViewIDStr, int weapType)
	{
		position = _pos; 

		weaponType = weapType;
		targetViewID = targetViewIDStr;
		isHighShoot = true;
	}
	
	public ShootInformation(string targetViewIDStr, int weapType)
	{
		weaponType = weapType;
		targetViewID = targetViewIDStr;
		isHighShoot = false;
	}
	
	/// <summary>
	/// isHighShoot stays at its default false here.
	/// </summary>
	public ShootInformation(Vector3 _pos, Vector3 _rot, int weapType)
	{
		position = _pos;
		rotation = _rot;
		weaponType = weapType;
	}
}
