using System;

/// <summary>
/// NetAI's names for BaseAI.AIState; the numbers are the cases of BaseAI.EnemyLoop. The same
/// names in AIStates (AI) hold other numbers, e.g. SEARCH_PLAYER is 1 here and 2 there.
/// </summary>
public static class AI_STATE
{
    public const int PATROL = 0;
    public const int SEARCH_PLAYER = 1;
    public const int WATCH_FOR_PLAYER = 2;
    public const int ATTACK_BASE_TO_BASE = 3;
    public const int ATTACK_PLAYER = 4;
}
