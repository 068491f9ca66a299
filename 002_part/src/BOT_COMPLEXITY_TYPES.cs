/*
 * Serializable enum naming three bot difficulty levels, implicitly valued 0 to 2.
 */
using System;

[Serializable]
public enum BOT_COMPLEXITY_TYPES
{
    EASY_BOT,
    MEDIUM_BOT,
    HARD_BOT
}
