using System;

/// <summary>
/// AI's names for BaseAI.RoundingState: 0 is idle, and 4 is set while a path to the target is
/// being searched.
/// </summary>
public static class RoundType
{
    public const int NONE = 0;
    public const int TO_TARGET = 4;
}
