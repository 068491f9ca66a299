using System;

/// <summary>
/// NetAI's names for BaseAI.RoundingState: START is the idle state a bot starts from (0), and
/// TARAN is set while a path to the ram target is being searched (4).
/// </summary>
public static class ROUNDING_STATES
{
    public const int START = 0;
    public const int TARAN = 4;
}
