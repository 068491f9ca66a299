/*
 * Serializable enum of in-game interface element ids grouped by tens: 0 to 5 menus and screens,
 * 10s and 20s buttons, 30s end and pause items, 40s lists, 50s texts, 60s hint parts.
 */
using System;

[Serializable]
public enum GAME_ELEMENT_ID
{
    GAME_MENU = 0,
    PAUSE_END_TEAM_MENU = 1,
    PAUSE_END_DEATH_MENU = 2,
    HINT_MENU = 3,
    COMPLETE = 4,
    COUNTDOWN = 5,
    /// <summary>
    /// Values jump from 5 to 10, leaving 6 to 9 unused.
    /// </summary>
    PAUSE_BUTTON = 10,
    CHANGE_TEAM = 11,
    START_GAME = 12,
    WARM_UP = 13,
    START = 14,
    RESUME_BUTTON = 20,
    LEAVE_BUTTON = 21,
    RESTART_BUTTON = 22,
    NEXT_BUTTON = 23,
    END_TEAM = 30,
    PAUSE_TEAM = 31,
    END_DEATH = 32,
    PAUSE_DEATH = 33,
    NEXT_TEAM = 34,
    NEXT_DEATH = 35,
    RESTART_TEAM = 36,
    RESTART_DEATH = 37,
    DEATH_LIST = 40,
    TEAM_LIST = 41,
    TEXT_TEAM_RED = 50,
    TEXT_TEAM_BLUE = 51,
    TEXT_DEATH = 52,
    TEXT_POINTS = 53,
    TEXT_TEAM_RED_POINTS = 54,
    TEXT_TEAM_BLUE_POINTS = 55,
    CAPTION_DEATH = 56,
    CAPTION_TEAM = 57,
    HINT_CAPTION = 60,
    HINT_ICON = 61,
    NEXT_HINT = 62,
    PREV_HINT = 63,
    HINT_CONTENT = 64
}
