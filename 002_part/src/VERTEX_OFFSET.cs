/*
 * Start offsets into the vertex list of the same named parts; gaps are multiples of four, e.g.
 * GUN_1 − GUN_0 = 4 and AMMO_1 − AMMO_0 = 8.
 */
using System;

[Serializable]
public enum VERTEX_OFFSET
{
    GUN_0 = 0,
    GUN_1 = 4,
    GUN_2 = 8,
    GUN_3 = 12,
    GUN_4 = 16,
    GUN_5 = 20,
    GUN_6 = 24,
    GUN_7 = 28,
    AMMO_0 = 32,
    AMMO_1 = 40,
    AMMO_2 = 48,
    AMMO_3 = 56,
    AMMO_4 = 64,
    AMMO_5 = 72,
    AMMO_6 = 80,
    AMMO_7 = 88,
    HEALTH_ICON = 96,
    HEALTH_CROSS = 100,
    HEALTH_DIGIT_0 = 104,
    HEALTH_DIGIT_1 = 108,
    HEALTH_DIGIT_2 = 112,
    ARMOR_ICON = 116,
    ARMOR_DIGIT_0 = 120,
    ARMOR_DIGIT_1 = 124,
    ARMOR_DIGIT_2 = 128,
    BAR_LEFT = 132,
    BAR_LEFT_DIGIT_0 = 140,
    BAR_LEFT_DIGIT_1 = 144,
    BAR_LEFT_DIGIT_2 = 148,
    /// <summary>
    /// Here BAR_LEFT_PROGRESS directly follows the left digits, with BAR_RIGHT after it at 160.
    /// </summary>
    BAR_LEFT_PROGRESS = 152,
    BAR_RIGHT = 160,
    BAR_RIGHT_DIGIT_0 = 168,
    BAR_RIGHT_DIGIT_1 = 172,
    BAR_RIGHT_DIGIT_2 = 176,
    BAR_RIGHT_PROGRESS = 180,
    TIME_BACK = 188,
    TIME_MIN_DIGIT_1 = 196,
    TIME_MIN_DIGIT_2 = 200,
    TIME_SEC_DIGIT_1 = 204,
    TIME_SEC_DIGIT_2 = 208,
    TWO = 212,
    /// <summary>
    /// TOTAL 216 is the end of TWO's four vertices (212 + 4).
    /// </summary>
    TOTAL = 216
}
