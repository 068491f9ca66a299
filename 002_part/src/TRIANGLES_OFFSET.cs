/*
 * Start offsets into the triangle index list of a mesh of gun, ammo, health, armor, bar and time
 * parts; each gap is a multiple of six, the index count of one two-triangle quad, e.g. GUN_1 −
 * GUN_0 = 6 and AMMO_1 − AMMO_0 = 18.
 */
using System;

[Serializable]
public enum TRIANGLES_OFFSET
{
    GUN_0 = 0,
    GUN_1 = 6,
    GUN_2 = 12,
    GUN_3 = 18,
    GUN_4 = 24,
    GUN_5 = 30,
    GUN_6 = 36,
    GUN_7 = 42,
    AMMO_0 = 48,
    AMMO_1 = 66,
    AMMO_2 = 84,
    AMMO_3 = 102,
    AMMO_4 = 120,
    AMMO_5 = 138,
    AMMO_6 = 156,
    AMMO_7 = 174,
    HEALTH_ICON = 192,
    HEALTH_CROSS = 198,
    HEALTH_DIGIT_0 = 204,
    HEALTH_DIGIT_1 = 210,
    HEALTH_DIGIT_2 = 216,
    ARMOR_ICON = 222,
    ARMOR_DIGIT_0 = 228,
    ARMOR_DIGIT_1 = 234,
    ARMOR_DIGIT_2 = 240,
    BAR_LEFT = 246,
    BAR_LEFT_DIGIT_0 = 264,
    BAR_LEFT_DIGIT_1 = 270,
    BAR_LEFT_DIGIT_2 = 276,
    /// <summary>
    /// In value BAR_RIGHT (282) lies before BAR_LEFT_PROGRESS (300), though it is declared after
    /// it.
    /// </summary>
    BAR_LEFT_PROGRESS = 300,
    BAR_RIGHT = 282,
    BAR_RIGHT_DIGIT_0 = 318,
    BAR_RIGHT_DIGIT_1 = 324,
    BAR_RIGHT_DIGIT_2 = 330,
    BAR_RIGHT_PROGRESS = 336,
    TIME_BACK = 354,
    TIME_MIN_DIGIT_1 = 372,
    TIME_MIN_DIGIT_2 = 378,
    TIME_SEC_DIGIT_1 = 384,
    TIME_SEC_DIGIT_2 = 390,
    TWO = 396,
    /// <summary>
    /// TOTAL 402 is the end of TWO's six indices (396 + 6).
    /// </summary>
    TOTAL = 402
}
