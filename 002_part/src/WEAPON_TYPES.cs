/*
 * Serializable enum of eight weapon kinds valued 0 to 7, matching GUN_TYPE name for name.
 */
using System;

[Serializable]
public enum WEAPON_TYPES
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
