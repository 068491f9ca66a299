/*
 * Static values shared program-wide: match mode and team counts, server identity and end
 * conditions, the free port that LookForServer picks, interpolation limits that NetworkRigidbody
 * copies, and version numbers.
 */
using UnityEngine;


public class NetworkOptions
{
	public static bool isNetworkGame;
	public static bool isDominationGame;
	public static bool isTeamDeathmatch;
	public static int redPlayers;	
	public static int bluePlayers;	
	
	public static bool amIServer;
	public static string serverName;
	public static string serverLevelName;
	public static int countOfFragsToEndLevel;
	public static float targetDominationPoints;
	public static float gameTimeAmount;
    public static bool  inWarmUp;
	public static int lastLevelPrefix;
	/// <summary>
	/// Set by LookForServer to the base port plus the index of a slot with no announcement.
	/// </summary>
	public static int emptyPortNumber;
	
	
	/// <summary>
	/// NetworkRigidbody copies these in Awake, so later changes don't reach objects already
	/// created.
	/// </summary>
	public static float m_ExtrapolationLimit = 0.15f;
	public static float m_InterpolationBackTime = 0.09f;
	public static int NetGamePlayersCount = 4;
	public static int redAll = 2;
    public static int blueAll = 2;
	
	public static float currentVersion = 1.1f;
	public static float minimumSupportingVersion = 1.1f;
}
