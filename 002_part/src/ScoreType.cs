using System;

/// <summary>
/// Which leaderboard table the score list shows: the campaign records or the network ones.
/// </summary>
[Serializable]
public enum ScoreType
{
    Campaign = 0,
    Network = 1
}
