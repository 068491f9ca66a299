/*
 * Serializable enum of eight gun kinds valued 0 to 7, matching WEAPON_TYPES name for name.
 */
using System;

[Serializable]
public enum GUN_TYPE
{
    PISTOL = 0,
    MINIGUN = 1,
    SHOTGUN = 2,
    GRENADE = 3,
    ROCKET = 4,
    ACID = 5,
    GRAVY = 6,
    PLASMA = 7
}
