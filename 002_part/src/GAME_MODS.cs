/*
 * Serializable enum of four game modes, valued 0 to 3.
 */
using System;

[Serializable]
public enum GAME_MODS
{
    DM = 0,
    TDM = 1,
    DOM = 2,
    CAMPAIGN = 3
}
