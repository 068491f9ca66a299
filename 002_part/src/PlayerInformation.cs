using System;
using UnityEngine;

// This is object need to save information about players in LAN game

// That class mean information store
[Serializable]
public class PlayerInformation
{
    /// <summary>
    /// Kill count for this player or bot in the LAN game; starts at 0.
    /// </summary>
    public int frags;
    public NetworkViewID networkViewID;
    public bool isPlayer;
    public BallHealthSystem healthSystem;

    //TeamBased game variables
    public int place;

    public PlayerInformation(NetworkViewID _networkViewID, bool _isPlayer, BallHealthSystem _healthSystem)
    {
        healthSystem = _healthSystem;
        networkViewID = _networkViewID;
        isPlayer = _isPlayer;
        frags = 0;
        place = 1;
    }
}
