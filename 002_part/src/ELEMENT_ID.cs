/*
 * Serializable enum giving each menu, button and setting control a fixed integer id; every value
 * is explicit, so declaration order does not set it.
 */
using System;

[Serializable]
public enum ELEMENT_ID
{
    START_MENU = 0,
    QUICK_MENU = 1,
    SIGLE_PLAYER_MENU = 2,
    MULTI_PLAYER_MENU = 3,
    OPTIONS_MENU = 4,
    /// <summary>
    /// PLAYER_MENU is 150 though it is declared among members valued 0 to 6, so value order differs
    /// from declaration order.
    /// </summary>
    PLAYER_MENU = 150,
    SCORES_MENU = 5,
    ABOUT_MENU = 6,
    LOADING_SCREEN = 28,
    BUY_MENU = 34,
    WAIT_MENU = 38,
    ERROR_MENU = 41,
    HOST_WIFI_MENU = 60,
    JOIN_WIFI_MENU = 61,
    EXIT_MENU = 99,
    HOST_WIFI_BUTTON_MENU = 50,
    JOIN_WIFI_BUTTON_MENU = 51,
    HINT_MENU = 200,
    HINT_BUTTON = 201,
    HINT_CONTENT = 202,
    QUICK_GAME_BUTTON = 7,
    SINGLE_PLAYER_BUTTON = 8,
    MULTI_PLAYER_BUTTON = 9,
    OPTIONS_BUTTON = 10,
    PLAYER_OPTIONS_BUTTON = 30,
    SCORES_BUTTON = 11,
    ABOUT_BUTTON = 12,
    START_MENU_BUTTON = 13,
    GAME_TYPE = 14,
    ENEMIES_COUNT = 15,
    ENEMIES_DIFFICULT = 16,
    FRAG_LIMIT = 17,
    POINT_LIMIT = 24,
    TIME_LIMIT = 22,
    LEVELS_LIST = 21,
    SCORE_SHARING = 18,
    MUSIC = 19,
    SOUND = 20,
    PLAYER_ICON = 33,
    CAMPAIGN_LEVELS_LIST = 23,
    CAMPAIGN_CHAPTER = 25,
    MP_LEVELS_LIST = 26,
    JOIN_LIST = 32,
    CONNECTION = 27,
    LOADING_PROGRESS = 29,
    SCORE_TYPE = 31,
    SCORE_LIST = 100,
    BUY_1 = 35,
    BUY_2 = 36,
    PURCHASED1 = 39,
    PURCHASED2 = 40,
    BACK_BUTTON = 37,
    LINK = 151,
    /// <summary>
    /// Values 0 through 41 are each used once and TOTAL is 42, one past them; the remaining members
    /// take separate values from 50 up to 202, above TOTAL.
    /// </summary>
    TOTAL = 42
}
