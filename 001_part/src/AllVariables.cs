using System;

public static class AllVariables
{
	// Weapon numbers as a shot message carries them: WeaponScript.weaponType - 1, the numbers of
	// WEAPON_TYPES. The grenade and the acid gun (whose shot lies on the ground like a mine) are
	// the shots sent with a position; ServerUDPManager and ClientUDPManager test them as 3 and 5.
	public static class WeaponType
	{
		public const int GRENADE = 3;
		public const int LANDMINE = 5;
	}
}
