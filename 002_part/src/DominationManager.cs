/*
 * Keeps the team scores for domination mode by polling every DominationPoint for full ownership.
 * In network games only the server scores, and it pushes the totals to clients once a second
 * through an RPC. Single-player games score locally. Start finds all points in the scene and
 * schedules the repeating calls, so UpdatePoints depends on Start having run.
 */
using UnityEngine;
using System;

[Serializable]
public class DominationManager : MonoBehaviour
{

    /// <summary>
    /// Shared list of every DominationPoint found at Start; it is refilled each time a manager
    /// starts.
    /// </summary>
    public static DominationPoint[] dominationPoints;
    public float pointsSpeedFromOne;
    public float redTeamPoints;
    public float blueTeamPoints;
    public static float k1 = 100f;
    public static float k2 = 40f;
    public static float k3 = 30f;
    public static float k4 = 60f;
    public static float k5 = 20f;
    public static float k6 = 30f;
    public static float k7 = 25f;

    public static float k8 = 0.4f;
    public static float k9 = 60f;

    public static float MakeDecisionRate = 1f;

    public DominationManager()
    {
        pointsSpeedFromOne = 1;
    }

    public virtual void Start()
    {
        // Scoring and broadcasting both start after 1 s. Scoring then repeats every 0.5 s and
        // broadcasting every 1 s.
        dominationPoints = (DominationPoint[]) FindObjectsOfType(typeof (DominationPoint));
        redTeamPoints = 0;
        blueTeamPoints = 0;

        if (NetworkOptions.isNetworkGame)
        {
            if (Network.isServer)
            {
                InvokeRepeating("SendPointsToClients", 1f, 1f);
                InvokeRepeating("UpdatePoints", 1f, 0.5f);
            }
        }
        else
        {
            InvokeRepeating("UpdatePoints", 1f, 0.5f);
        }
    }

    /// <summary>
    /// Only fully owned points score: owning -1 counts for blue and +1 for red. Each tick adds 0.5
    /// × pointsSpeedFromOne, so with the default of 1, each held point earns 1 point per second.
    /// Partly captured points earn nothing, and nothing is scored during warm-up.
    /// </summary>
    public virtual void UpdatePoints()
    {
        if (NetworkOptions.inWarmUp)
            return;
        foreach (DominationPoint dominationPoint in dominationPoints)
        {
            if (dominationPoint.owning == -1)
                blueTeamPoints += 0.5f*pointsSpeedFromOne;
            else if (dominationPoint.owning == 1)
                redTeamPoints += 0.5f*pointsSpeedFromOne;
        }
    }

    public virtual void SendPointsToClients()
    {
        // The RPC goes to all peers, including the server, which ignores it in RPCSetPointsTo.
        networkView.RPC("RPCSetPointsTo", RPCMode.All, redTeamPoints, blueTeamPoints);
    }

	[RPC]
	public virtual void RPCSetPointsTo(float _redTP, float _blueTP)
	{
	    // The server's own totals are authoritative, so it ignores the echo.
	    if (Network.isServer)
	        return;
	    redTeamPoints = _redTP;
	    blueTeamPoints = _blueTP;
	}
	public virtual void Main() {}
}
