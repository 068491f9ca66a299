/*
 * Holds the campaign's per-level briefing cards as a static table and hands them out through
 * bounds-checked getters. CampaignHints.list has one CampaignLevelHints per level, indexed from
 * zero, and each holds an ordered array of CampaignHint records, each an icon id plus a caption
 * and a body. Every level's array starts with a summary card giving map, game type, enemy count
 * and victory conditions, and some levels add cards on weapons, bonuses or modes. Callers ask
 * GetLevelHintCount first, then fetch icon, caption and content by level and card index; an index
 * outside the table yields 0 or an empty string instead of throwing.
 */
using System;

[Serializable]
public class CampaignHint
{
	/// <summary>
	/// Numeric icon id for the card; the table gives every summary card of one map the same id,
	/// e.g. each TEMPLE RUINS summary uses 26 and each RIVERBED summary uses 29.
	/// </summary>
	public int iconId;
	/// <summary>
	/// Title text whose embedded line breaks and leading spaces set its layout, e.g. "\n  Moving",
	/// or "   Death \n\n   Match " spread over three lines.
	/// </summary>
	public string caption;
	/// <summary>
	/// Body text wrapped by hand: segments end in " \n" and long words are split with a trailing
	/// hyphen, so editing a sentence means re-balancing the nearby lines in the string itself.
	/// </summary>
	public string content;

	/// <summary>
	/// Stores the three values unchanged, with no null or range check.
	/// </summary>
	public CampaignHint(int iconId, string caption, string content)
	{
		this.iconId = iconId;
		this.caption = caption;
		this.content = content;
	}
}

[Serializable]
public class CampaignLevelHints
{
	/// <summary>
	/// Cards in display order for one level; in the table below index 0 is always the level
	/// summary.
	/// </summary>
	public CampaignHint[] list;

	/// <summary>
	/// Keeps the given array reference rather than a copy, so later changes to that array show
	/// through here.
	/// </summary>
	public CampaignLevelHints(CampaignHint[] list)
	{
		this.list = list;
	}
}

[Serializable]
public class CampaignHints
{
	/// <summary>
	/// One entry per campaign level, 32 in all; array index is the level ordinal minus one, so the
	/// "1st level" card is at index 0 and "32th level" at 31. Cards per level: index 0 has 8, index
	/// 1 has 3, index 2 has 4, index 3 has 5, indices 4 to 6 and 14 have 2, every other index has
	/// 1. The getters below hard-code 32 as the upper bound, so an entry added past index 31 stays
	/// unreachable through them until that constant is raised.
	/// </summary>
	public static CampaignLevelHints[] list = {
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(26, "\n  1st level",
				" MAP: TEMPLE RUINS \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 5 FRAGS"),
			new CampaignHint(4, "\n  Moving",
				" To move in the game use the left \n" +
				" joystick"),
			new CampaignHint(5, "\n Shooting",
				" The aiming is automatic and points " + "\n" +
				" at the nearest target. To  shoot " + "\n" +
				" tap the bottom right part of the " + "\n" +
				" screen"),
			new CampaignHint(11, "\n Handgun ",
				" The handgun is your basic weapon \n" +
				" and it  does  not  need  any ammu- \n" +
				" nition.  Low power and low rate of \n" +
				" fire offset the unlimited reserve"),
			new CampaignHint(12, "\n  Minigun  ",
				" The minigun is the most rapid-firing \n" +
				" weapon in the  game  able  to shoot \n" +
				" with direct pointing. Due to its high \n" +
				" rate of  fire the  minigun is rather \n" +
				" deadly weapon, the  only significant \n" +
				" disadvantage of the minigun is that \n" +
				" it uses up its ammunition very fast"),
			new CampaignHint(10, "\nAmmunition ",
				" Ammunition - all weapons, except for \n" +
				" the  handgun, need  the  ammunition \n" +
				" appropriate  for each weapon type. \n" +
				" The number  of  ammunition  to each \n" +
				" player's weapon  type  is  shown  on \n" +
				" the screen as a  bar under  a rele- \n" +
				" vant weapon"),
			new CampaignHint(21, "   Death \n\n   Match ", "" +
				"The Death Match is a game mode whe- \n" +
				"re everyone  plays  for  themselves, \n" +
				"the  goal   is  to   destroy  as  many \n" +
				"enemies as  possible, a  player  recei- \n" +
				"ves  one  frag per  each enemy killed. \n" +
				"Whonever  is  the  first  to  get  the \n" +
				"score  indicated at the beginning  of \n" +
				"the game will win"),
			new CampaignHint(2, "First-aid \n\n     Kit ", "" +
				"   The first-aid  kit  will restore  a \n" +
				"   certain  number of  health units \n" +
				"   but without exceeding  the maxi- \n" +
				"   mum"),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(26, "\n  2nd level",
				" MAP: TEMPLE RUINS \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 3 MINUTES"),
			new CampaignHint(14, "Grenade \n\nLauncher",
				" The grenade  launcher shoots gre- \n" +
				" nades at arching  trajectory,  and \n" +
				" this  allows you to throw  grenades \n" +
				" over medium sized obstacles. In or- \n" +
				" der to  ensure target  kill, you ne- \n" +
				" ed to accurately observe  specific \n" +
				" distance to the target"),
			new CampaignHint(8, "\n   Armor",
				" The armor gives a  certain amount \n" +
				" of armor units to the player. Whe- \n" +
				" never the player  suffers any in- \n" +
				" juries,  at  first  the  armor units \n" +
				" will be taken away, and  after they \n" +
				" run out, the health units will start \n" +
				" decreasing")
		}),
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(29, "\n  3rd level",
				" MAP: RIVERBED \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 15 FRAGS"),
			new CampaignHint(22, "\n     TDM",
				" The Team Death Match is a team ga- \n" +
				" me mode, and, as in the Death Match \n" +
				" mode, in order  to win  the team has \n" +
				" to  earn  certain  amount of  frags \n" +
				" awarded  for  destroying  the ene- \n" +
				" mies balls. The frags  earned by the \n" +
				" members  of one  team  will be  added \n" +
				" together"),
			new CampaignHint(15, "Missle \n\nLauncher",
				" The  missile  launcher   sets   off  a \n" +
				" heavy   missile  at  grazing  trajec- \n" +
				" tory. When  a  missile  hits the  ene- \n" +
				" my, it will destroy the enemy in most \n" +
				" cases.   The  disadvantage  is  that \n" +
				" missiles  have   low   speed.   So  the \n" +
				" enemy  with  prompt   reaction  may \n" +
				" successfully  dodge the missile"),
			new CampaignHint(0, "\n     Ram",
				"  When you get this bonus you can \n" +
				"  ram  your opponents  and  cause \n" +
				"  a certain  amount of damages to \n" +
				"  them with each ram strike")
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(31, "\n  4th level",
				" MAP: OLD MINE \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 50 POINTS"),
			new CampaignHint(13, "\n Shotgun",
				" The shotgun  fires several  bullets \n" +
				" deviating from the  shooter  with a \n" +
				" particular radius.  Its wide field of \n" +
				" destruction  allows you  to  fire at \n" +
				" random and kill multiple  targets  at \n" +
				" once.  One  of its  disadvantages is \n" +
				" the low rate of fire"),
			new CampaignHint(23, "\nDomination",
				" The Domination  is a  team game mode \n" +
				" where the points  are awarded  for \n" +
				" taking  control over  special positi- \n" +
				" ons located  on the map. To  win, the \n" +
				" team needs to be first  to get  the \n" +
				" specified amount of points"),
			new CampaignHint(1, "     Evil \n\n   Power",
				"  When  you  get  this  bonus,  the \n" +
				"  power of your weapon will tempo- \n" +
				"  rarily double"),
			new CampaignHint(7, "   Divine \n\n   Shield",
				" The  Divine Shield  will stay effective \n" +
				" around  the  player  for  some  time \n" +
				" adsorbing 50 percent of the dama- \n" +
				" ges  caused  to  the  player  during \n" +
				" that period of time")
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(26, "\n  5th level",
				" MAP: TEMPLE RUINS \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 15 FRAGS"),
			new CampaignHint(18, "  Plasma \n\n  Cannon",
				" The  plasma cannon  fires a slow but \n" +
				" very powerful single shot that, af- \n" +
				" ter  coming into a  contact with any \n" +
				" surface,  will explode  covering a big \n" +
				" radius. If  you  shoot  the  wall  you \n" +
				" can   destroy   the   enemy  that  is \n" +
				" hiding around the corner")
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(31, "\n  6th level",
				" MAP: OLD MINE \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 25 FRAGS"),
			new CampaignHint(17, "  Gravity \n\n    Gun",
				" The  gravity  gun  fires shots that \n" +
				" can break through all walls regard- \n" +
				" less  of their  heights or width. This \n" +
				" weapon  is not  very powerful but it \n" +
				" is extremely difficult to take cover \n" +
				" from.  This  is  an  excellent  weapon \n" +
				" for  any  player and  any game mode")
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(29, "\n  7th level",
				" MAP: RIVERBED \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: \n" +
				" 20 FRAGS OR 10 MINUTES"),
			new CampaignHint(16, "    Acid \n\n  Cannon",
				"The  acid cannon shoots  at arching \n" +
				"trajectory  allowing  you  to  deliver \n" +
				"splashes of acid over  medium  sized \n" +
				"obstacles.  A  splash   of   acid  falls \n" +
				"on the ground and creates a puddle \n" +
				"that   can   stay   there   for  some \n" +
				"time.  Anyone  who  steps  into  such \n" +
				"puddle will be injured")
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(26, "\n  8th level",
				" MAP: TEMPLE RUINS \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 150 POINTS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(29, "\n  9th level",
				" MAP: RIVERBED \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 30 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(31, "\n  10th level",
				" MAP: OLD MINE \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: 20 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(29, "\n  11th level",
				" MAP: RIVERBED \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 5 MINUTES "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(31, "\n  12th level",
				" MAP: OLD MINE \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: 20 FRAGS "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(28, "\n  13th level",
				" MAP: SPACE STATION \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 15 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(27, "\n  14th level",
				" MAP: MANSION \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 200 POINTS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(32, "\n  15th level",
				" MAP: DEEP FOREST \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 5 \n \n" +
				" VICTORY CONDITIONS: 25 FRAGS "),
			new CampaignHint(3, "\n Teleport",
				"The teleport will  instantly take you \n" +
				"to another point of the level, which \n" +
				"is  the  exit  point. Exit  point is not \n" +
				"indicated on the field "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(30, "\n  16th level",
				" MAP: OFFICE CELLS \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 40 FRAGS "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(28, "\n  17th level",
				" MAP: SPACE STATION \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 2 \n \n" +
				" VICTORY CONDITIONS: 250 POINTS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(27, "\n  18th level",
				" MAP: MANSION \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 5 \n \n" +
				" VICTORY CONDITIONS: 25 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(32, "\n  19th level",
				" MAP: DEEP FOREST \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 7 MINUTES "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(30, "\n  20th level",
				" MAP: OFFICE CELLS \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 5 \n \n" +
				" VICTORY CONDITIONS: 30 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(28, "\n  21th level",
				" MAP: SPACE STATION \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 40 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(27, "\n  22th level",
				" MAP: MANSION \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: \n" +
				" 30 FRAGS OR 15 MINUTES "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(32, "\n  23th level",
				" MAP: DEEP FOREST \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 5 \n \n" +
				" VICTORY CONDITIONS: 10 MINUTES "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(30, "\n  24th level",
				" MAP: OFFICE CELLS \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 300 POINTS "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(28, "\n  25th level",
				" MAP: SPACE STATION \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: 20 FRAGS "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(27, "\n  26th level",
				" MAP: MANSION \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 50 FRAGS "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(32, "\n  27th level",
				" MAP: DEEP FOREST \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: \n" +
				" 400 POINT OR 15 MINUTES "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(30, "\n  28th level",
				" MAP: OFFICE CELLS \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: 30 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(33, "\n  29th level",
				" MAP: SATTELITE \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 3 \n \n" +
				" VICTORY CONDITIONS: \n" +
				" 20 FRAGS OR 15 MINUTES "),
		}),
		
		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(33, "\n  30th level",
				" MAP: SATTELITE \n \n" +
				" GAMETYPE: DEATHMATCH \n \n" +
				" ENEMIES: 5 \n \n" +
				" VICTORY CONDITIONS: 30 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(33, "\n  31th level",
				" MAP: SATTELITE \n \n" +
				" GAMETYPE: TEAM DEATHMATCH \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: 70 FRAGS "),
		}),

		new CampaignLevelHints(new CampaignHint[] {
			new CampaignHint(33, "\n  32th level",
				" MAP: SATTELITE \n \n" +
				" GAMETYPE: DOMINATION \n \n" +
				" ENEMIES: 4 \n \n" +
				" VICTORY CONDITIONS: 500 POINTS "),
		}),
	};

	/// <summary>
	/// Returns how many cards a zero-based level has, or 0 when the index is outside 0..31 or the
	/// entry is null. Example: GetLevelHintCount(0) returns 8, while GetLevelHintCount(32) returns
	/// 0 from the guard without reading the array.
	/// </summary>
	public static int GetLevelHintCount(int levelNumber)
	{
		// The || chain short-circuits, so list[levelNumber] is read only once the index is known
		// to be in range.
		if (levelNumber < 0 || levelNumber >= 32 || list[levelNumber] == null)
			return 0;
		// Length of the level's card array, summary card included.
		return list[levelNumber].list.Length;
	}

	/// <summary>
	/// Returns the icon id of card hintNumber in level levelNumber, both zero-based. Out-of-range
	/// input gives 0, which is also the id of a real card (index 3 of level 2), so a 0 result alone
	/// does not mark a miss; keep indices below GetLevelHintCount. Example: GetHintIconId(0, 1) is
	/// 4.
	/// </summary>
	public static int GetHintIconId(int levelNumber, int hintNumber)
	{
		// Level bounds come before the card bounds because the card limit is read from that
		// level's own array; with the order reversed, list would be indexed by an unchecked value.
		if (levelNumber < 0 || levelNumber >= 32
			|| list[levelNumber] == null
			|| hintNumber < 0 || hintNumber >= list[levelNumber].list.Length)
			return 0;
		return list[levelNumber].list[hintNumber].iconId;
	}

	/// <summary>
	/// Same guard as GetHintIconId, but a miss returns string.Empty: GetHintCaption(0, 0) gives "\n
	/// 1st level", while GetHintCaption(0, 8) gives an empty string because level 0's cards run
	/// from 0 to 7.
	/// </summary>
	public static string GetHintCaption(int levelNumber, int hintNumber)
	{
		// The card index is checked against this level's own length, not a fixed number, because
		// levels hold between 1 and 8 cards.
		if (levelNumber < 0 || levelNumber >= 32
			|| list[levelNumber] == null
			|| hintNumber < 0 || hintNumber >= list[levelNumber].list.Length)
			return string.Empty;
		// Returned as stored, embedded line breaks and padding included.
		return list[levelNumber].list[hintNumber].caption;
	}

	/// <summary>
	/// Body lookup with the same guard; GetHintContent(4, 1) returns the plasma cannon paragraph,
	/// and any index outside the table yields string.Empty.
	/// </summary>
	public static string GetHintContent(int levelNumber, int hintNumber)
	{
		if (levelNumber < 0 || levelNumber >= 32
			|| list[levelNumber] == null
			|| hintNumber < 0 || hintNumber >= list[levelNumber].list.Length)
			return string.Empty;
		return list[levelNumber].list[hintNumber].content;
	}
}
