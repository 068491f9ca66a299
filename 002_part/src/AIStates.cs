using System;

/// <summary>
/// AI's names for BaseAI.AIState; the numbers are the cases of BaseAI.EnemyLoop. NetAI names the
/// same numbers differently (AI_STATE).
/// </summary>
public static class AIStates
{
    public const int PATROLING = 0;
    public const int ATTACK_PLAYER = 1;
    public const int SEARCH_PLAYER = 2;
    public const int SEARCHING_BONUS = 3;
    public const int SEARCHING_BONUS_WITH_TARGET = 4;
}
