using System;

/// <summary>
/// WeaponScript.weaponType, counted from 1: type n is haveWeapons[n-1], Bullets[n-1] and
/// WEAPON_TYPES/GUN_TYPE n-1 (Tommy is PISTOL, TommyGun MINIGUN, Handgun SHOTGUN and so on).
/// </summary>
[Serializable]
public enum weaponTypes
{
    Tommy = 1,
    TommyGun = 2,
    Handgun = 3,
    GrenadeLauncher = 4,
    RocketLauncher = 5,
    AcidShotGun = 6,
    GravitationalGun = 7,
    PlasmaLauncher = 8
}
