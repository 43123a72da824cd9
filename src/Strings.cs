/*
 * Declares a fixed catalogue of public string constants, grouped by prefix into controller
 * prompts, achievements, boss names, catches, menus, quests, tutorials, upgrades and more. Each
 * value spells out its own field name. Nothing here runs: there are no methods, no mutable state
 * and no call order, so the only contract is the string each name carries. Every value is its
 * field name (one also ends in a space), and field names are unique, so no two constants share a
 * value. All of them can therefore sit as case labels in one switch without a duplicate-label
 * error.
 */
using UnityEngine;

/// <summary>
/// Holds only const members, which C# treats as static, so callers write Strings.T_BACK and never
/// need an instance. The class is not marked static, so new Strings() still compiles through the
/// implicit public constructor and yields an object with no state of its own.
/// </summary>
public class Strings  {


	/// <summary>
	/// Because these are const, every referencing site gets a copy of the literal at compile time.
	/// Code in another assembly keeps the old string until it is rebuilt, so an edited value takes
	/// effect everywhere only after a full recompile. Renaming a field without touching its value
	/// leaves the string itself unchanged.
	/// </summary>
	public const string T_CONTROLLER_UNLOCK = "T_CONTROLLER_UNLOCK";
	public const string T_CONTROLLER_GET_MONEY = "T_CONTROLLER_GET_MONEY";
	public const string T_CONTROLLER_GET_LUNCHBOX = "T_CONTROLLER_GET_LUNCHBOX";
	public const string T_CONTROLLER_SELL = "T_CONTROLLER_SELL";
	public const string T_CONTROLLER_BUY = "T_CONTROLLER_BUY";
	/// <summary>
	/// T_CONTROLLER_START is distinct from T_CONTROLS_START and T_MENU_START further down; the
	/// three carry different strings, so matching on one never matches the others.
	/// </summary>
	public const string T_CONTROLLER_START = "T_CONTROLLER_START";
	public const string T_CONTROLLER_CUSTOMIZE = "T_CONTROLLER_CUSTOMIZE";
	public const string T_CONTROLLER_CLOSE = "T_CONTROLLER_CLOSE";
	public const string T_CONTROLLER_CONFIRM_SELECTION = "T_CONTROLLER_CONFIRM_SELECTION";
	public const string T_CONTROLLER_REVERT = "T_CONTROLLER_REVERT";
	public const string T_CONTROLLER_SCROLL = "T_CONTROLLER_SCROLL";
	public const string T_CONTROLLER_SWITCH = "T_CONTROLLER_SWITCH";
	public const string T_CONTROLLER_ITEM_INFO = "T_CONTROLLER_ITEM_INFO";
	public const string T_CONTROLLER_UPGRADE_SKILL = "T_CONTROLLER_UPGRADE_SKILL";
	public const string T_CONTROLLER_SKILL_INFO = "T_CONTROLLER_SKILL_INFO";
	public const string T_CONTROLLER_RANKING = "T_CONTROLLER_RANKING";
	public const string T_CONTROLLER_HOME = "T_CONTROLLER_HOME";
	/// <summary>
	/// The four T_CONTROLLER_ONLINE_ keys pair each action, leaderboards or achievements, with a
	/// _GOOGLE and an _APPLE variant. Nothing here chooses between them, so the platform choice is
	/// made wherever they are used.
	/// </summary>
	public const string T_CONTROLLER_ONLINE_LEADERBOARDS_GOOGLE = "T_CONTROLLER_ONLINE_LEADERBOARDS_GOOGLE";
	public const string T_CONTROLLER_ONLINE_ACHIEVEMENTS_GOOGLE = "T_CONTROLLER_ONLINE_ACHIEVEMENTS_GOOGLE";
	public const string T_CONTROLLER_ONLINE_LEADERBOARDS_APPLE = "T_CONTROLLER_ONLINE_LEADERBOARDS_APPLE";
	public const string T_CONTROLLER_ONLINE_ACHIEVEMENTS_APPLE = "T_CONTROLLER_ONLINE_ACHIEVEMENTS_APPLE";

	/// <summary>
	/// These four general prompt keys sit outside both the T_CONTROLLER_ and T_CONTROLS_ groups.
	/// T_BACK here and T_CONTROLS_BACK below are separate constants with different values, as are
	/// T_CANCEL and T_CONTROLS_CANCEL.
	/// </summary>
	public const string T_ACCEPT = "T_ACCEPT";
	public const string T_DECLINE = "T_DECLINE";
	public const string T_BACK = "T_BACK";
	public const string T_ADS_CONTINUE = "T_ADS_CONTINUE";


	/// <summary>
	/// Achievement keys come first as bare names, from APNOE down to RISINGSUN (37 entries), and
	/// then as description companions in a different order. Every bare name except
	/// T_ACHIEVEMENT_HEADLINE has a companion below. BATHDUCKS is the only achievement whose name
	/// and description sit side by side, at the end of the block.
	/// </summary>
	public const string T_ACHIEVEMENT_APNOE = "T_ACHIEVEMENT_APNOE";
	public const string T_ACHIEVEMENT_BOSSFISH = "T_ACHIEVEMENT_BOSSFISH";
	public const string T_ACHIEVEMENT_BRUTAL = "T_ACHIEVEMENT_BRUTAL";
	public const string T_ACHIEVEMENT_BULLETRAIN = "T_ACHIEVEMENT_BULLETRAIN";
	public const string T_ACHIEVEMENT_CRUSHEDICE = "T_ACHIEVEMENT_CRUSHEDICE";
	public const string T_ACHIEVEMENT_DEADSOULS = "T_ACHIEVEMENT_DEADSOULS";
	public const string T_ACHIEVEMENT_DIGGING = "T_ACHIEVEMENT_DIGGING";
	public const string T_ACHIEVEMENT_DOITYOURSELF = "T_ACHIEVEMENT_DOITYOURSELF";
	public const string T_ACHIEVEMENT_DRIVEBY = "T_ACHIEVEMENT_DRIVEBY";
	public const string T_ACHIEVEMENT_FISHANDLOATHING = "T_ACHIEVEMENT_FISHANDLOATHING";
	public const string T_ACHIEVEMENT_FISHFROMHELL = "T_ACHIEVEMENT_FISHFROMHELL";
	public const string T_ACHIEVEMENT_GLORIOUSGUNS = "T_ACHIEVEMENT_GLORIOUSGUNS";
	public const string T_ACHIEVEMENT_GLOWFISH = "T_ACHIEVEMENT_GLOWFISH";
	public const string T_ACHIEVEMENT_GREATPOWER = "T_ACHIEVEMENT_GREATPOWER";
	/// <summary>
	/// This is the one bare achievement key with no matching _DESC or _TEXT key in the description
	/// block.
	/// </summary>
	public const string T_ACHIEVEMENT_HEADLINE = "T_ACHIEVEMENT_HEADLINE";
	public const string T_ACHIEVEMENT_LOVEINTHEAIR = "T_ACHIEVEMENT_LOVEINTHEAIR";
	public const string T_ACHIEVEMENT_MILLIONAIRE = "T_ACHIEVEMENT_MILLIONAIRE";
	public const string T_ACHIEVEMENT_MOLTENCHEESE = "T_ACHIEVEMENT_MOLTENCHEESE";
	public const string T_ACHIEVEMENT_MOLTENICE = "T_ACHIEVEMENT_MOLTENICE";
	public const string T_ACHIEVEMENT_NEXTTOPFISHER = "T_ACHIEVEMENT_NEXTTOPFISHER";
	public const string T_ACHIEVEMENT_NOSTRESS = "T_ACHIEVEMENT_NOSTRESS";
	public const string T_ACHIEVEMENT_ONEHIT = "T_ACHIEVEMENT_ONEHIT";
	public const string T_ACHIEVEMENT_PASTA = "T_ACHIEVEMENT_PASTA";
	public const string T_ACHIEVEMENT_PINKLIME = "T_ACHIEVEMENT_PINKLIME";
	public const string T_ACHIEVEMENT_ROMEO = "T_ACHIEVEMENT_ROMEO";
	public const string T_ACHIEVEMENT_RUMBLE = "T_ACHIEVEMENT_RUMBLE";
	public const string T_ACHIEVEMENT_SCARYGILLS = "T_ACHIEVEMENT_SCARYGILLS";
	public const string T_ACHIEVEMENT_SHARKAGEDDON = "T_ACHIEVEMENT_SHARKAGEDDON";
	public const string T_ACHIEVEMENT_SHOPPING = "T_ACHIEVEMENT_SHOPPING";
	public const string T_ACHIEVEMENT_SLEEPYCRABS = "T_ACHIEVEMENT_SLEEPYCRABS";
	public const string T_ACHIEVEMENT_SMOKINGENGINES = "T_ACHIEVEMENT_SMOKINGENGINES";
	public const string T_ACHIEVEMENT_SUPERFISHBROS = "T_ACHIEVEMENT_SUPERFISHBROS";
	public const string T_ACHIEVEMENT_SWEETHOME = "T_ACHIEVEMENT_SWEETHOME";
	public const string T_ACHIEVEMENT_TACTICAL = "T_ACHIEVEMENT_TACTICAL";
	public const string T_ACHIEVEMENT_WORKAHOLIC = "T_ACHIEVEMENT_WORKAHOLIC";
	public const string T_ACHIEVEMENT_BATTERYCHARGE = "T_ACHIEVEMENT_BATTERYCHARGE";
	public const string T_ACHIEVEMENT_RISINGSUN = "T_ACHIEVEMENT_RISINGSUN";
	/// <summary>
	/// The description block repeats 36 of the bare achievement names with a suffix added, in its
	/// own order rather than alphabetically. A maintainer adding an achievement must add its bare
	/// key above and its description key here (or, as with BATHDUCKS, both at the end).
	/// </summary>
	public const string T_ACHIEVEMENT_PASTA_DESC = "T_ACHIEVEMENT_PASTA_DESC";
	public const string T_ACHIEVEMENT_RUMBLE_DESC = "T_ACHIEVEMENT_RUMBLE_DESC";
	public const string T_ACHIEVEMENT_FISHFROMHELL_DESC = "T_ACHIEVEMENT_FISHFROMHELL_DESC";
	public const string T_ACHIEVEMENT_FISHANDLOATHING_DESC = "T_ACHIEVEMENT_FISHANDLOATHING_DESC";
	public const string T_ACHIEVEMENT_TACTICAL_DESC = "T_ACHIEVEMENT_TACTICAL_DESC";
	public const string T_ACHIEVEMENT_DOITYOURSELF_DESC = "T_ACHIEVEMENT_DOITYOURSELF_DESC";
	public const string T_ACHIEVEMENT_GLORIOUSGUNS_DESC = "T_ACHIEVEMENT_GLORIOUSGUNS_DESC";
	/// <summary>
	/// Three description companions end in _TEXT instead of _DESC: this one, MOLTENICE and
	/// RISINGSUN. A description key therefore cannot be formed for every achievement by appending
	/// _DESC. For BOSSFISH that would yield T_ACHIEVEMENT_BOSSFISH_DESC, a string no constant here
	/// carries.
	/// </summary>
	public const string T_ACHIEVEMENT_BOSSFISH_TEXT = "T_ACHIEVEMENT_BOSSFISH_TEXT";
	public const string T_ACHIEVEMENT_GLOWFISH_DESC = "T_ACHIEVEMENT_GLOWFISH_DESC";
	public const string T_ACHIEVEMENT_APNOE_DESC = "T_ACHIEVEMENT_APNOE_DESC";
	public const string T_ACHIEVEMENT_DIGGING_DESC = "T_ACHIEVEMENT_DIGGING_DESC";
	public const string T_ACHIEVEMENT_SLEEPYCRABS_DESC = "T_ACHIEVEMENT_SLEEPYCRABS_DESC";
	public const string T_ACHIEVEMENT_GREATPOWER_DESC = "T_ACHIEVEMENT_GREATPOWER_DESC";
	public const string T_ACHIEVEMENT_CRUSHEDICE_DESC = "T_ACHIEVEMENT_CRUSHEDICE_DESC";
	public const string T_ACHIEVEMENT_LOVEINTHEAIR_DESC = "T_ACHIEVEMENT_LOVEINTHEAIR_DESC";
	public const string T_ACHIEVEMENT_MILLIONAIRE_DESC = "T_ACHIEVEMENT_MILLIONAIRE_DESC";
	public const string T_ACHIEVEMENT_MOLTENCHEESE_DESC = "T_ACHIEVEMENT_MOLTENCHEESE_DESC";
	/// <summary>
	/// The second of the three _TEXT-suffixed achievement descriptions, standing in the place a
	/// _DESC key fills for the others.
	/// </summary>
	public const string T_ACHIEVEMENT_MOLTENICE_TEXT = "T_ACHIEVEMENT_MOLTENICE_TEXT";
	public const string T_ACHIEVEMENT_NEXTTOPFISHER_DESC = "T_ACHIEVEMENT_NEXTTOPFISHER_DESC";
	public const string T_ACHIEVEMENT_NOSTRESS_DESC = "T_ACHIEVEMENT_NOSTRESS_DESC";
	public const string T_ACHIEVEMENT_ONEHIT_DESC = "T_ACHIEVEMENT_ONEHIT_DESC";
	public const string T_ACHIEVEMENT_PINKLIME_DESC = "T_ACHIEVEMENT_PINKLIME_DESC";
	public const string T_ACHIEVEMENT_BATTERYCHARGE_DESC = "T_ACHIEVEMENT_BATTERYCHARGE_DESC";
	/// <summary>
	/// The third _TEXT-suffixed achievement description; its bare key T_ACHIEVEMENT_RISINGSUN is
	/// the last one declared before the description block.
	/// </summary>
	public const string T_ACHIEVEMENT_RISINGSUN_TEXT = "T_ACHIEVEMENT_RISINGSUN_TEXT";
	public const string T_ACHIEVEMENT_ROMEO_DESC = "T_ACHIEVEMENT_ROMEO_DESC";
	public const string T_ACHIEVEMENT_SHOPPING_DESC = "T_ACHIEVEMENT_SHOPPING_DESC";
	public const string T_ACHIEVEMENT_WORKAHOLIC_DESC = "T_ACHIEVEMENT_WORKAHOLIC_DESC";
	public const string T_ACHIEVEMENT_SMOKINGENGINES_DESC = "T_ACHIEVEMENT_SMOKINGENGINES_DESC";
	public const string T_ACHIEVEMENT_SCARYGILLS_DESC = "T_ACHIEVEMENT_SCARYGILLS_DESC";
	public const string T_ACHIEVEMENT_SWEETHOME_DESC = "T_ACHIEVEMENT_SWEETHOME_DESC";
	public const string T_ACHIEVEMENT_BULLETRAIN_DESC = "T_ACHIEVEMENT_BULLETRAIN_DESC";
	public const string T_ACHIEVEMENT_DRIVEBY_DESC = "T_ACHIEVEMENT_DRIVEBY_DESC";
	public const string T_ACHIEVEMENT_DEADSOULS_DESC = "T_ACHIEVEMENT_DEADSOULS_DESC";
	public const string T_ACHIEVEMENT_SHARKAGEDDON_DESC = "T_ACHIEVEMENT_SHARKAGEDDON_DESC";
	public const string T_ACHIEVEMENT_SUPERFISHBROS_DESC = "T_ACHIEVEMENT_SUPERFISHBROS_DESC";
	public const string T_ACHIEVEMENT_BRUTAL_DESC = "T_ACHIEVEMENT_BRUTAL_DESC";
	/// <summary>
	/// BATHDUCKS is declared after the whole description block, with its _DESC key directly beneath
	/// it, rather than among the bare names above.
	/// </summary>
	public const string T_ACHIEVEMENT_BATHDUCKS = "T_ACHIEVEMENT_BATHDUCKS";
	public const string T_ACHIEVEMENT_BATHDUCKS_DESC = "T_ACHIEVEMENT_BATHDUCKS_DESC";

	public const string T_APPNAME = "T_APPNAME";

	/// <summary>
	/// Fifteen boss keys carry a DEFAULT_ segment and five (ALIENFISH to YETIFISH) do not, so only
	/// the shared prefix T_BOSS_NAME_ covers both sets. T_BOSSFIGHT_START begins with T_BOSSF, not
	/// T_BOSS_, so a match on T_BOSS_NAME_ excludes it while a match on plain T_BOSS includes it.
	/// </summary>
	public const string T_BOSS_NAME_DEFAULT_BASS = "T_BOSS_NAME_DEFAULT_BASS";
	public const string T_BOSS_NAME_DEFAULT_BIGBADFISH = "T_BOSS_NAME_DEFAULT_BIGBADFISH";
	public const string T_BOSS_NAME_DEFAULT_BLOWFISH = "T_BOSS_NAME_DEFAULT_BLOWFISH";
	public const string T_BOSS_NAME_DEFAULT_CATFISH = "T_BOSS_NAME_DEFAULT_CATFISH";
	public const string T_BOSS_NAME_DEFAULT_JELLYFISH = "T_BOSS_NAME_DEFAULT_JELLYFISH";
	public const string T_BOSS_NAME_DEFAULT_KOI = "T_BOSS_NAME_DEFAULT_KOI";
	public const string T_BOSS_NAME_DEFAULT_PIRANHA = "T_BOSS_NAME_DEFAULT_PIRANHA";
	public const string T_BOSS_NAME_DEFAULT_RAINBOWFISH = "T_BOSS_NAME_DEFAULT_RAINBOWFISH";
	public const string T_BOSS_NAME_DEFAULT_SCULPIN = "T_BOSS_NAME_DEFAULT_SCULPIN";
	public const string T_BOSS_NAME_DEFAULT_SELMON = "T_BOSS_NAME_DEFAULT_SELMON";
	public const string T_BOSS_NAME_DEFAULT_SHARK = "T_BOSS_NAME_DEFAULT_SHARK";
	public const string T_BOSS_NAME_DEFAULT_SQUID = "T_BOSS_NAME_DEFAULT_SQUID";
	public const string T_BOSS_NAME_DEFAULT_SWORDFISH = "T_BOSS_NAME_DEFAULT_SWORDFISH";
	public const string T_BOSS_NAME_DEFAULT_TROPICAL = "T_BOSS_NAME_DEFAULT_TROPICAL";
	public const string T_BOSS_NAME_DEFAULT_TROUT = "T_BOSS_NAME_DEFAULT_TROUT";
	/// <summary>
	/// The five boss keys without DEFAULT_ have no fish counterpart in the T_CATCH_FISH_ group
	/// below with the same suffix.
	/// </summary>
	public const string T_BOSS_NAME_ALIENFISH = "T_BOSS_NAME_ALIENFISH";
	public const string T_BOSS_NAME_CRAB = "T_BOSS_NAME_CRAB";
	public const string T_BOSS_NAME_GODZILLAFISH = "T_BOSS_NAME_GODZILLAFISH";
	public const string T_BOSS_NAME_SPIDERFISH = "T_BOSS_NAME_SPIDERFISH";
	public const string T_BOSS_NAME_YETIFISH = "T_BOSS_NAME_YETIFISH";
	public const string T_BOSSFIGHT_START = "T_BOSSFIGHT_START";

	public const string T_CANCEL = "T_CANCEL";

	/// <summary>
	/// Captain keys are numbered per topic, and the sets run to different lengths: BOAT and CHAR go
	/// to 3, CUPREWARDS, CUPS to 2, WEAPONS to 4, CATCHOFFAME and FISHINGBOX only to 1.
	/// T_CAPTAIN_WELCOME has no number. A key built as "T_CAPTAIN_WEAPONS_" + n exists only for n =
	/// 1 to 4.
	/// </summary>
	public const string T_CAPTAIN_BOAT_1 = "T_CAPTAIN_BOAT_1";
	public const string T_CAPTAIN_BOAT_2 = "T_CAPTAIN_BOAT_2";
	public const string T_CAPTAIN_BOAT_3 = "T_CAPTAIN_BOAT_3";
	public const string T_CAPTAIN_CATCHOFFAME_1 = "T_CAPTAIN_CATCHOFFAME_1";
	public const string T_CAPTAIN_CHAR_1 = "T_CAPTAIN_CHAR_1";
	public const string T_CAPTAIN_CHAR_2 = "T_CAPTAIN_CHAR_2";
	public const string T_CAPTAIN_CHAR_3 = "T_CAPTAIN_CHAR_3";
	public const string T_CAPTAIN_CUPREWARDS_1 = "T_CAPTAIN_CUPREWARDS_1";
	public const string T_CAPTAIN_CUPREWARDS_2 = "T_CAPTAIN_CUPREWARDS_2";
	public const string T_CAPTAIN_CUPS_1 = "T_CAPTAIN_CUPS_1";
	public const string T_CAPTAIN_CUPS_2 = "T_CAPTAIN_CUPS_2";
	public const string T_CAPTAIN_FISHINGBOX_1 = "T_CAPTAIN_FISHINGBOX_1";
	public const string T_CAPTAIN_WEAPONS_1 = "T_CAPTAIN_WEAPONS_1";
	public const string T_CAPTAIN_WEAPONS_2 = "T_CAPTAIN_WEAPONS_2";
	public const string T_CAPTAIN_WEAPONS_3 = "T_CAPTAIN_WEAPONS_3";
	public const string T_CAPTAIN_WEAPONS_4 = "T_CAPTAIN_WEAPONS_4";
	public const string T_CAPTAIN_WELCOME = "T_CAPTAIN_WELCOME";

	/// <summary>
	/// Fish catch suffixes do not line up one to one with the boss names above. This group has
	/// TROPICALFISH where the boss group has TROPICAL, and WELS and CAVEFISH have no boss key with
	/// the same suffix. One group's key cannot be derived from the other's by swapping prefixes.
	/// </summary>
	public const string T_CATCH_FISH_BASS = "T_CATCH_FISH_BASS";
	public const string T_CATCH_FISH_BLOWFISH = "T_CATCH_FISH_BLOWFISH";
	public const string T_CATCH_FISH_CAVEFISH = "T_CATCH_FISH_CAVEFISH";
	public const string T_CATCH_FISH_JELLYFISH = "T_CATCH_FISH_JELLYFISH";
	public const string T_CATCH_FISH_KOI = "T_CATCH_FISH_KOI";
	public const string T_CATCH_FISH_PIRANHA = "T_CATCH_FISH_PIRANHA";
	public const string T_CATCH_FISH_RAINBOWFISH = "T_CATCH_FISH_RAINBOWFISH";
	public const string T_CATCH_FISH_SALMON = "T_CATCH_FISH_SALMON";
	public const string T_CATCH_FISH_SCULPIN = "T_CATCH_FISH_SCULPIN";
	public const string T_CATCH_FISH_SHARK = "T_CATCH_FISH_SHARK";
	public const string T_CATCH_FISH_SQUID = "T_CATCH_FISH_SQUID";
	public const string T_CATCH_FISH_SWORDFISH = "T_CATCH_FISH_SWORDFISH";
	public const string T_CATCH_FISH_TROPICALFISH = "T_CATCH_FISH_TROPICALFISH";
	public const string T_CATCH_FISH_TROUT = "T_CATCH_FISH_TROUT";
	public const string T_CATCH_FISH_WELS = "T_CATCH_FISH_WELS";
	/// <summary>
	/// Shares the T_CATCH_ prefix with the fish, relic and trash keys but names no catch, so
	/// anything that enumerates catches by that prefix alone would pick it up too.
	/// </summary>
	public const string T_CATCH_HEADLINE = "T_CATCH_HEADLINE";

	/// <summary>
	/// Ten relic keys and ten trash keys follow, told apart only by the RELIC_ or TRASH_ segment
	/// after T_CATCH_.
	/// </summary>
	public const string T_CATCH_RELIC_CRYSTALSKULL = "T_CATCH_RELIC_CRYSTALSKULL";
	public const string T_CATCH_RELIC_DECLARATION = "T_CATCH_RELIC_DECLARATION";
	public const string T_CATCH_RELIC_EXCALIBUR = "T_CATCH_RELIC_EXCALIBUR";
	public const string T_CATCH_RELIC_HOLYGRAIL = "T_CATCH_RELIC_HOLYGRAIL";
	public const string T_CATCH_RELIC_MENUCARD = "T_CATCH_RELIC_MENUCARD";
	public const string T_CATCH_RELIC_MINE = "T_CATCH_RELIC_MINE";
	public const string T_CATCH_RELIC_MONALISA = "T_CATCH_RELIC_MONALISA";
	public const string T_CATCH_RELIC_NEPTUNEFORK = "T_CATCH_RELIC_NEPTUNEFORK";
	public const string T_CATCH_RELIC_PANDORASBOX = "T_CATCH_RELIC_PANDORASBOX";
	public const string T_CATCH_RELIC_ROSWELLALIEN = "T_CATCH_RELIC_ROSWELLALIEN";
	public const string T_CATCH_TRASH_BANANA = "T_CATCH_TRASH_BANANA";
	public const string T_CATCH_TRASH_DIAPER = "T_CATCH_TRASH_DIAPER";
	public const string T_CATCH_TRASH_FISHBONES = "T_CATCH_TRASH_FISHBONES";
	public const string T_CATCH_TRASH_HAM = "T_CATCH_TRASH_HAM";
	public const string T_CATCH_TRASH_MOBILEDEVICE = "T_CATCH_TRASH_MOBILEDEVICE";
	public const string T_CATCH_TRASH_OLDSOCKS = "T_CATCH_TRASH_OLDSOCKS";
	public const string T_CATCH_TRASH_PAN = "T_CATCH_TRASH_PAN";
	public const string T_CATCH_TRASH_SARDINECAN = "T_CATCH_TRASH_SARDINECAN";
	public const string T_CATCH_TRASH_TOILETPAPER = "T_CATCH_TRASH_TOILETPAPER";
	public const string T_CATCH_TRASH_WEDDINGBAND = "T_CATCH_TRASH_WEDDINGBAND";

	/// <summary>
	/// The T_CONTROLS_ group is separate from the T_CONTROLLER_ group at the top and from
	/// T_MENU_CONTROLS_ further down. The same action word in two groups gives two different
	/// strings.
	/// </summary>
	public const string T_CONTROLS_BACK = "T_CONTROLS_BACK";
	public const string T_CONTROLS_CANCEL = "T_CONTROLS_CANCEL";
	public const string T_CONTROLS_CONFIRM = "T_CONTROLS_CONFIRM";
	public const string T_CONTROLS_CONTINUE = "T_CONTROLS_CONTINUE";
	public const string T_CONTROLS_MENU = "T_CONTROLS_MENU";
	/// <summary>
	/// The value is the field name followed by a single space. Exact string comparisons, dictionary
	/// lookups and hashing all see that space as part of the key.
	/// </summary>
	public const string T_CONTROLS_MOVE = "T_CONTROLS_MOVE ";
	public const string T_CONTROLS_PAUSE = "T_CONTROLS_PAUSE";
	public const string T_CONTROLS_QUIT = "T_CONTROLS_QUIT";
	public const string T_CONTROLS_SELECT = "T_CONTROLS_SELECT";
	public const string T_CONTROLS_START = "T_CONTROLS_START";
	public const string T_CONTROLS_ZOOM = "T_CONTROLS_ZOOM";

	/// <summary>
	/// Declared in text order rather than numeric order (1, 10 to 18, 19_FEMALE, 2, 20_FEMALE and
	/// so on), with 22 names in all. Only 19 to 22 carry the _FEMALE suffix. So a key built as
	/// "T_CPU_NAME_" + n matches a constant only for n = 1 to 18; for n = 19 it gives
	/// T_CPU_NAME_19, which nothing here holds.
	/// </summary>
	public const string T_CPU_NAME_1 = "T_CPU_NAME_1";
	public const string T_CPU_NAME_10 = "T_CPU_NAME_10";
	public const string T_CPU_NAME_11 = "T_CPU_NAME_11";
	public const string T_CPU_NAME_12 = "T_CPU_NAME_12";
	public const string T_CPU_NAME_13 = "T_CPU_NAME_13";
	public const string T_CPU_NAME_14 = "T_CPU_NAME_14";
	public const string T_CPU_NAME_15 = "T_CPU_NAME_15";
	public const string T_CPU_NAME_16 = "T_CPU_NAME_16";
	public const string T_CPU_NAME_17 = "T_CPU_NAME_17";
	public const string T_CPU_NAME_18 = "T_CPU_NAME_18";
	public const string T_CPU_NAME_19_FEMALE = "T_CPU_NAME_19_FEMALE";
	public const string T_CPU_NAME_2 = "T_CPU_NAME_2";
	public const string T_CPU_NAME_20_FEMALE = "T_CPU_NAME_20_FEMALE";
	public const string T_CPU_NAME_21_FEMALE = "T_CPU_NAME_21_FEMALE";
	public const string T_CPU_NAME_22_FEMALE = "T_CPU_NAME_22_FEMALE";
	public const string T_CPU_NAME_3 = "T_CPU_NAME_3";
	public const string T_CPU_NAME_4 = "T_CPU_NAME_4";
	public const string T_CPU_NAME_5 = "T_CPU_NAME_5";
	public const string T_CPU_NAME_6 = "T_CPU_NAME_6";
	public const string T_CPU_NAME_7 = "T_CPU_NAME_7";
	public const string T_CPU_NAME_8 = "T_CPU_NAME_8";
	public const string T_CPU_NAME_9 = "T_CPU_NAME_9";

	/// <summary>
	/// This prompt group has a header, a text and two answers, YES and LATER. The Facebook and
	/// rating groups below use the same HEADER, TEXT, YES and LATER pattern. The Facebook group
	/// adds a _SHORT key and the rating group adds _LATER_OLD.
	/// </summary>
	public const string T_CROSS_PROMO_HEADER = "T_CROSS_PROMO_HEADER";
	public const string T_CROSS_PROMO_LATER = "T_CROSS_PROMO_LATER";
	public const string T_CROSS_PROMO_TEXT = "T_CROSS_PROMO_TEXT";
	public const string T_CROSS_PROMO_YES = "T_CROSS_PROMO_YES";
	/// <summary>
	/// T_CUP_RESULTS sits after the cross-promotion keys but shares no prefix with them, and is
	/// unrelated to T_MIXEDCUP_NAME further down.
	/// </summary>
	public const string T_CUP_RESULTS = "T_CUP_RESULTS";

	public const string T_DELETE_INPUT = "T_DELETE_INPUT";

	public const string T_DISCLAIMER_DF_HEADER = "T_DISCLAIMER_DF_HEADER";
	public const string T_DISCLAIMER_DF_TEXT = "T_DISCLAIMER_DF_TEXT";

	public const string T_FACEBOOK_LIKE_HEADER = "T_FACEBOOK_LIKE_HEADER";
	public const string T_FACEBOOK_LIKE_LATER = "T_FACEBOOK_LIKE_LATER";
	public const string T_FACEBOOK_LIKE_SHORT = "T_FACEBOOK_LIKE_SHORT";
	public const string T_FACEBOOK_LIKE_TEXT = "T_FACEBOOK_LIKE_TEXT";
	public const string T_FACEBOOK_LIKE_YES = "T_FACEBOOK_LIKE_YES";

	/// <summary>
	/// T_FISHWEIGHT and T_FISHWEIGHT_LBS are two separate keys; nothing here ties either one to a
	/// unit setting, so whichever is used is chosen by the caller.
	/// </summary>
	public const string T_FISHINGZONE = "T_FISHINGZONE";
	public const string T_FISHWEIGHT = "T_FISHWEIGHT";
	public const string T_FISHWEIGHT_LBS = "T_FISHWEIGHT_LBS";

	/// <summary>
	/// This group parallels T_REMOVE_ADS_ below: both have HEADER, TEXT, FREE and PAY keys. This
	/// one adds CONTINUE, which is distinct from the top-level T_ADS_CONTINUE. That one adds NO
	/// plus _ANDROID variants of NO and PAY.
	/// </summary>
	public const string T_FORCED_ADS_CONTINUE = "T_FORCED_ADS_CONTINUE";
	public const string T_FORCED_ADS_FREE = "T_FORCED_ADS_FREE";
	public const string T_FORCED_ADS_HEADER = "T_FORCED_ADS_HEADER";
	public const string T_FORCED_ADS_PAY = "T_FORCED_ADS_PAY";
	public const string T_FORCED_ADS_TEXT = "T_FORCED_ADS_TEXT";

	public const string T_FULL = "T_FULL";

	/// <summary>
	/// Six ERROR_ keys are followed by OK and TITLE. Each error kind is its own constant, so a new
	/// error kind needs its own entry here.
	/// </summary>
	public const string T_GAMECENTER_ERROR_AUTHENTICATING = "T_GAMECENTER_ERROR_AUTHENTICATING";
	public const string T_GAMECENTER_ERROR_CANCELLED = "T_GAMECENTER_ERROR_CANCELLED";
	public const string T_GAMECENTER_ERROR_CHALLENGE_INVALID = "T_GAMECENTER_ERROR_CHALLENGE_INVALID";
	public const string T_GAMECENTER_ERROR_GENERIC = "T_GAMECENTER_ERROR_GENERIC";
	public const string T_GAMECENTER_ERROR_NOT_AUTHENTICATED = "T_GAMECENTER_ERROR_NOT_AUTHENTICATED";
	public const string T_GAMECENTER_ERROR_UNEXPECTED_CONNECTION = "T_GAMECENTER_ERROR_UNEXPECTED_CONNECTION";
	public const string T_GAMECENTER_OK = "T_GAMECENTER_OK";
	public const string T_GAMECENTER_TITLE = "T_GAMECENTER_TITLE";

	/// <summary>
	/// Dynamite-related keys are spread across several prefixes: this one, T_HUD_OUTOFDYNAMITE,
	/// T_LOOTOBJECT_DYNAMITEUPGRADE, T_NAME_WEAPON_DYNAMITE, T_TUTORIAL_ARROW_DYNAMITECHEST and the
	/// DYNAMITELVL popup keys. No single prefix search finds them all.
	/// </summary>
	public const string T_GETMOREDYNAMITE = "T_GETMOREDYNAMITE";

	/// <summary>
	/// A Yes and No pair, a title, and a full text with a _SHORT variant. The login keys just below
	/// share the T_GOOGLE_ prefix, so a prefix search on it returns both groups.
	/// </summary>
	public const string T_GOOGLE_ANALYTICS_NO = "T_GOOGLE_ANALYTICS_NO";
	public const string T_GOOGLE_ANALYTICS_TEXT = "T_GOOGLE_ANALYTICS_TEXT";
	public const string T_GOOGLE_ANALYTICS_TEXT_SHORT = "T_GOOGLE_ANALYTICS_TEXT_SHORT";
	public const string T_GOOGLE_ANALYTICS_TITLE = "T_GOOGLE_ANALYTICS_TITLE";
	public const string T_GOOGLE_ANALYTICS_YES = "T_GOOGLE_ANALYTICS_YES";

	public const string T_GOOGLE_GUEST = "T_GOOGLE_GUEST";
	public const string T_GOOGLE_LOGIN = "T_GOOGLE_LOGIN";
	public const string T_GOOGLE_LOGIN_TEXT = "T_GOOGLE_LOGIN_TEXT";
	public const string T_GOOGLE_LOGIN_TITLE = "T_GOOGLE_LOGIN_TITLE";
	public const string T_GOOGLE_LOGOUT = "T_GOOGLE_LOGOUT";

	public const string T_HUD_MAX = "T_HUD_MAX";
	public const string T_HUD_OUTOFDYNAMITE = "T_HUD_OUTOFDYNAMITE";

	/// <summary>
	/// The T_INAPP_ keys here and the T_PURCHASE_ keys further down form separate prefixes; a
	/// search on one does not reach the other.
	/// </summary>
	public const string T_INAPP_BUY = "T_INAPP_BUY";
	public const string T_INAPP_BUY_SHORT = "T_INAPP_BUY_SHORT";
	public const string T_INAPP_GET_IT = "T_INAPP_GET_IT";
	public const string T_INAPP_PURCHASES_FINISHED = "T_INAPP_PURCHASES_FINISHED";
	public const string T_INAPP_PURCHASE_DAILYOFFER_NOTAVAILABLE = "T_INAPP_PURCHASE_DAILYOFFER_NOTAVAILABLE";
	public const string T_INAPP_PURCHASE_POPUP = "T_INAPP_PURCHASE_POPUP";
	public const string T_INAPP_THANKS = "T_INAPP_THANKS";

	public const string T_INFO_COPYRIGHT = "T_INFO_COPYRIGHT";
	public const string T_INFO_DISCLAIMER_FLURRY = "T_INFO_DISCLAIMER_FLURRY";
	public const string T_INFO_DISCLAIMER_GOOGLE = "T_INFO_DISCLAIMER_GOOGLE";
	public const string T_INFO_DISCLAIMER_KIIP = "T_INFO_DISCLAIMER_KIIP";
	public const string T_INFO_DISCLAIMER_SPONSORPAY = "T_INFO_DISCLAIMER_SPONSORPAY";
	public const string T_INFO_DISCLAIMER_SUPERSONIC = "T_INFO_DISCLAIMER_SUPERSONIC";
	public const string T_INFO_HEADER = "T_INFO_HEADER";
	public const string T_INFO_OK = "T_INFO_OK";
	public const string T_INFO_PRIVACY_POLICY = "T_INFO_PRIVACY_POLICY";
	public const string T_INFO_SUPPORT_EMAIL = "T_INFO_SUPPORT_EMAIL";
	public const string T_INFO_VENDOR = "T_INFO_VENDOR";

	public const string T_INNAPP_REMOVE_ADS = "T_INNAPP_REMOVE_ADS";

	public const string T_INTERSTITIAL_COUNTDOWN = "T_INTERSTITIAL_COUNTDOWN";

	/// <summary>
	/// Three boat slot keys and three character slot keys, split by the BOAT_ or CHAR_ segment
	/// after T_ITEM_.
	/// </summary>
	public const string T_ITEM_BOAT_FIGUREHEAD = "T_ITEM_BOAT_FIGUREHEAD";
	public const string T_ITEM_BOAT_STARBOARD = "T_ITEM_BOAT_STARBOARD";
	public const string T_ITEM_BOAT_STERN = "T_ITEM_BOAT_STERN";
	public const string T_ITEM_CHAR_GLASSES = "T_ITEM_CHAR_GLASSES";
	public const string T_ITEM_CHAR_HAT = "T_ITEM_CHAR_HAT";
	public const string T_ITEM_CHAR_MASK = "T_ITEM_CHAR_MASK";

	public const string T_LEADERBOARD_CAUGHTFISH = "T_LEADERBOARD_CAUGHTFISH";
	public const string T_LEADERBOARD_TROPHIES = "T_LEADERBOARD_TROPHIES";

	public const string T_LEAGUE_REWARD_HEADER = "T_LEAGUE_REWARD_HEADER";

	/// <summary>
	/// Twenty-six level keys in alphabetical order, including the TUTORIAL and ARCADE entries. The
	/// scenario keys further down use the separate T_SCENARIONAME_ prefix, and nothing in these
	/// names ties a level to its scenario.
	/// </summary>
	public const string T_LEVELNAME_AQUAFROMAGGI = "T_LEVELNAME_AQUAFROMAGGI";
	public const string T_LEVELNAME_ARCADE = "T_LEVELNAME_ARCADE";
	public const string T_LEVELNAME_CANYONCAVE = "T_LEVELNAME_CANYONCAVE";
	public const string T_LEVELNAME_CANYONSTORM = "T_LEVELNAME_CANYONSTORM";
	public const string T_LEVELNAME_DARKJUNGLE = "T_LEVELNAME_DARKJUNGLE";
	public const string T_LEVELNAME_DOJO = "T_LEVELNAME_DOJO";
	public const string T_LEVELNAME_FOGGYDUSK = "T_LEVELNAME_FOGGYDUSK";
	public const string T_LEVELNAME_GARDENS = "T_LEVELNAME_GARDENS";
	public const string T_LEVELNAME_GHOSTTOWN = "T_LEVELNAME_GHOSTTOWN";
	public const string T_LEVELNAME_GREENINFERNO = "T_LEVELNAME_GREENINFERNO";
	public const string T_LEVELNAME_ICYSEA = "T_LEVELNAME_ICYSEA";
	public const string T_LEVELNAME_JUNGLETEMPLE = "T_LEVELNAME_JUNGLETEMPLE";
	public const string T_LEVELNAME_MINECRAFT = "T_LEVELNAME_MINECRAFT";
	public const string T_LEVELNAME_MOSCOW = "T_LEVELNAME_MOSCOW";
	public const string T_LEVELNAME_NORTHERLIGHTS = "T_LEVELNAME_NORTHERLIGHTS";
	public const string T_LEVELNAME_NUKETEST = "T_LEVELNAME_NUKETEST";
	public const string T_LEVELNAME_RAINYFOREST = "T_LEVELNAME_RAINYFOREST";
	public const string T_LEVELNAME_SIBERIA = "T_LEVELNAME_SIBERIA";
	public const string T_LEVELNAME_SNOWSTORM = "T_LEVELNAME_SNOWSTORM";
	public const string T_LEVELNAME_TOKYO = "T_LEVELNAME_TOKYO";
	public const string T_LEVELNAME_TUTORIAL = "T_LEVELNAME_TUTORIAL";
	public const string T_LEVELNAME_VENICEBRIDGES = "T_LEVELNAME_VENICEBRIDGES";
	public const string T_LEVELNAME_VENICENIGHT = "T_LEVELNAME_VENICENIGHT";
	public const string T_LEVELNAME_VENICERAIN = "T_LEVELNAME_VENICERAIN";
	public const string T_LEVELNAME_VENICESEWERS = "T_LEVELNAME_VENICESEWERS";
	public const string T_LEVELNAME_WETWATERS = "T_LEVELNAME_WETWATERS";

	public const string T_LEVELSTART_GO = "T_LEVELSTART_GO";
	public const string T_LEVELSTART_VS = "T_LEVELSTART_VS";

	public const string T_LOADING = "T_LOADING";

	/// <summary>
	/// Three loot keys; the dynamite one is distinct from T_NAME_WEAPON_DYNAMITE and from the
	/// upgrade keys under T_UPGRADE_.
	/// </summary>
	public const string T_LOOTOBJECT_DOLLARPACKAGE = "T_LOOTOBJECT_DOLLARPACKAGE";
	public const string T_LOOTOBJECT_DYNAMITEUPGRADE = "T_LOOTOBJECT_DYNAMITEUPGRADE";
	public const string T_LOOTOBJECT_REPAIRKIT = "T_LOOTOBJECT_REPAIRKIT";

	public const string T_LUNCHBOX_GETIT = "T_LUNCHBOX_GETIT";
	public const string T_LUNCHBOX_HEADER = "T_LUNCHBOX_HEADER";

	public const string T_MATCH = "T_MATCH";

	/// <summary>
	/// The T_MENU_CONTROLS_ entries (CYCLE, JUMP, MOVE, SPECIALWEAPON, THROW) are distinct from the
	/// T_CONTROLS_ group. For example, T_MENU_CONTROLS_MOVE and T_CONTROLS_MOVE carry different
	/// strings.
	/// </summary>
	public const string T_MENU_CONTROLS = "T_MENU_CONTROLS";
	public const string T_MENU_CONTROLS_CYCLE = "T_MENU_CONTROLS_CYCLE";
	public const string T_MENU_CONTROLS_JUMP = "T_MENU_CONTROLS_JUMP";
	public const string T_MENU_CONTROLS_MOVE = "T_MENU_CONTROLS_MOVE";
	public const string T_MENU_CONTROLS_SPECIALWEAPON = "T_MENU_CONTROLS_SPECIALWEAPON";
	public const string T_MENU_CONTROLS_THROW = "T_MENU_CONTROLS_THROW";
	public const string T_MENU_CUSTOMIZEBOAT = "T_MENU_CUSTOMIZEBOAT";
	public const string T_MENU_CUSTOMIZECHARACTER = "T_MENU_CUSTOMIZECHARACTER";
	public const string T_MENU_EQUIPWEAPONS = "T_MENU_EQUIPWEAPONS";
	public const string T_MENU_FOLLOWUS = "T_MENU_FOLLOWUS";
	public const string T_MENU_OPTIONS = "T_MENU_OPTIONS";
	/// <summary>
	/// T_MENU_PAUSE has its two choices as _CONTINUE and _EXIT suffixes. These are separate from
	/// T_CONTROLS_PAUSE and T_CONTROLS_CONTINUE above.
	/// </summary>
	public const string T_MENU_PAUSE = "T_MENU_PAUSE";
	public const string T_MENU_PAUSE_CONTINUE = "T_MENU_PAUSE_CONTINUE";
	public const string T_MENU_PAUSE_EXIT = "T_MENU_PAUSE_EXIT";
	public const string T_MENU_SELECT_BOAT = "T_MENU_SELECT_BOAT";
	public const string T_MENU_SELECT_CHAR = "T_MENU_SELECT_CHAR";
	public const string T_MENU_SELECT_SCENARIO = "T_MENU_SELECT_SCENARIO";
	public const string T_MENU_SELLWEAPONS = "T_MENU_SELLWEAPONS";
	public const string T_MENU_START = "T_MENU_START";

	public const string T_MIXEDCUP_NAME = "T_MIXEDCUP_NAME";

	public const string T_MORE_GAMES = "T_MORE_GAMES";
	public const string T_MORE_GAMES_ASCII = "T_MORE_GAMES_ASCII";

	/// <summary>
	/// Sixteen boat names and then five character names share T_NAME_. The equipment and weapon
	/// keys that follow also start with T_NAME_, so the BOAT_, CHAR_, EQUIPMENT_ or WEAPON_ segment
	/// is what tells them apart.
	/// </summary>
	public const string T_NAME_BOAT_ANGELDUST = "T_NAME_BOAT_ANGELDUST";
	public const string T_NAME_BOAT_BALLOONBOAT = "T_NAME_BOAT_BALLOONBOAT";
	public const string T_NAME_BOAT_BATHTUB = "T_NAME_BOAT_BATHTUB";
	public const string T_NAME_BOAT_BATTLESHIP = "T_NAME_BOAT_BATTLESHIP";
	public const string T_NAME_BOAT_BEDBOAT = "T_NAME_BOAT_BEDBOAT";
	public const string T_NAME_BOAT_BONEBOAT = "T_NAME_BOAT_BONEBOAT";
	public const string T_NAME_BOAT_CHOPPERSHIP = "T_NAME_BOAT_CHOPPERSHIP";
	public const string T_NAME_BOAT_GHOSTSHIP = "T_NAME_BOAT_GHOSTSHIP";
	public const string T_NAME_BOAT_HOUSEBOAT = "T_NAME_BOAT_HOUSEBOAT";
	public const string T_NAME_BOAT_ICEBREAKER = "T_NAME_BOAT_ICEBREAKER";
	public const string T_NAME_BOAT_JUNK = "T_NAME_BOAT_JUNK";
	public const string T_NAME_BOAT_SHELLSHIP = "T_NAME_BOAT_SHELLSHIP";
	public const string T_NAME_BOAT_STEAMPUNK = "T_NAME_BOAT_STEAMPUNK";
	/// <summary>
	/// T_NAME_BOAT_SUBMARINE and T_NAME_WEAPON_SUBMARINE end in the same word but are different
	/// constants with different values.
	/// </summary>
	public const string T_NAME_BOAT_SUBMARINE = "T_NAME_BOAT_SUBMARINE";
	public const string T_NAME_BOAT_VIKINGSHIP = "T_NAME_BOAT_VIKINGSHIP";
	public const string T_NAME_BOAT_YACHT = "T_NAME_BOAT_YACHT";
	public const string T_NAME_CHAR_GANGSTER = "T_NAME_CHAR_GANGSTER";
	public const string T_NAME_CHAR_METALER = "T_NAME_CHAR_METALER";
	public const string T_NAME_CHAR_REAPER = "T_NAME_CHAR_REAPER";
	public const string T_NAME_CHAR_REDNECK = "T_NAME_CHAR_REDNECK";
	public const string T_NAME_CHAR_SCHOOLGIRL = "T_NAME_CHAR_SCHOOLGIRL";

	/// <summary>
	/// Equipment follows the weapon layout below: a name key directly followed by its _DESC key.
	/// </summary>
	public const string T_NAME_EQUIPMENT_FISHINGBOX = "T_NAME_EQUIPMENT_FISHINGBOX";
	public const string T_NAME_EQUIPMENT_FISHINGBOX_DESC = "T_NAME_EQUIPMENT_FISHINGBOX_DESC";

	/// <summary>
	/// There are thirteen weapons, each declared as a name key immediately followed by its _DESC
	/// key. Here a description key is always the name key plus _DESC; for example,
	/// T_NAME_WEAPON_NUKE pairs with T_NAME_WEAPON_NUKE_DESC. This differs from the achievement
	/// block, where three descriptions use _TEXT.
	/// </summary>
	public const string T_NAME_WEAPON_CAT = "T_NAME_WEAPON_CAT";
	public const string T_NAME_WEAPON_CAT_DESC = "T_NAME_WEAPON_CAT_DESC";
	public const string T_NAME_WEAPON_DYNAMITE = "T_NAME_WEAPON_DYNAMITE";
	public const string T_NAME_WEAPON_DYNAMITE_DESC = "T_NAME_WEAPON_DYNAMITE_DESC";
	public const string T_NAME_WEAPON_FRIDGE = "T_NAME_WEAPON_FRIDGE";
	public const string T_NAME_WEAPON_FRIDGE_DESC = "T_NAME_WEAPON_FRIDGE_DESC";
	public const string T_NAME_WEAPON_JACKINTHEBOX = "T_NAME_WEAPON_JACKINTHEBOX";
	public const string T_NAME_WEAPON_JACKINTHEBOX_DESC = "T_NAME_WEAPON_JACKINTHEBOX_DESC";
	public const string T_NAME_WEAPON_MINIGUN = "T_NAME_WEAPON_MINIGUN";
	public const string T_NAME_WEAPON_MINIGUN_DESC = "T_NAME_WEAPON_MINIGUN_DESC";
	public const string T_NAME_WEAPON_NUKE = "T_NAME_WEAPON_NUKE";
	public const string T_NAME_WEAPON_NUKE_DESC = "T_NAME_WEAPON_NUKE_DESC";
	public const string T_NAME_WEAPON_POLAROID = "T_NAME_WEAPON_POLAROID";
	public const string T_NAME_WEAPON_POLAROID_DESC = "T_NAME_WEAPON_POLAROID_DESC";
	public const string T_NAME_WEAPON_SEXYFISH = "T_NAME_WEAPON_SEXYFISH";
	public const string T_NAME_WEAPON_SEXYFISH_DESC = "T_NAME_WEAPON_SEXYFISH_DESC";
	public const string T_NAME_WEAPON_SHOE = "T_NAME_WEAPON_SHOE";
	public const string T_NAME_WEAPON_SHOE_DESC = "T_NAME_WEAPON_SHOE_DESC";
	public const string T_NAME_WEAPON_SQUIRREL = "T_NAME_WEAPON_SQUIRREL";
	public const string T_NAME_WEAPON_SQUIRREL_DESC = "T_NAME_WEAPON_SQUIRREL_DESC";
	public const string T_NAME_WEAPON_SUBMARINE = "T_NAME_WEAPON_SUBMARINE";
	public const string T_NAME_WEAPON_SUBMARINE_DESC = "T_NAME_WEAPON_SUBMARINE_DESC";
	public const string T_NAME_WEAPON_SUSHIBOMB = "T_NAME_WEAPON_SUSHIBOMB";
	public const string T_NAME_WEAPON_SUSHIBOMB_DESC = "T_NAME_WEAPON_SUSHIBOMB_DESC";
	public const string T_NAME_WEAPON_TOASTER = "T_NAME_WEAPON_TOASTER";
	public const string T_NAME_WEAPON_TOASTER_DESC = "T_NAME_WEAPON_TOASTER_DESC";

	public const string T_NEXTMATCH = "T_NEXTMATCH";

	public const string T_NOSLOTS = "T_NOSLOTS";

	/// <summary>
	/// One plain key plus a header in full and _SHORT form and a _SHORT text. A caller that wants
	/// the short form picks the _SHORT constant itself.
	/// </summary>
	public const string T_NOTIFICATION = "T_NOTIFICATION";
	public const string T_NOTIFICATION_HEADER = "T_NOTIFICATION_HEADER";
	public const string T_NOTIFICATION_HEADER_SHORT = "T_NOTIFICATION_HEADER_SHORT";
	public const string T_NOTIFICATION_TEXT_SHORT = "T_NOTIFICATION_TEXT_SHORT";

	/// <summary>
	/// The ON and OFF keys are shared labels rather than tied to one option, and sit beside the two
	/// volume keys and the vibration key.
	/// </summary>
	public const string T_OPTIONS_INFO = "T_OPTIONS_INFO";
	public const string T_OPTIONS_MUSIC_VOLUME = "T_OPTIONS_MUSIC_VOLUME";
	public const string T_OPTIONS_OFF = "T_OPTIONS_OFF";
	public const string T_OPTIONS_ON = "T_OPTIONS_ON";
	public const string T_OPTIONS_SFX_VOLUME = "T_OPTIONS_SFX_VOLUME";
	public const string T_OPTIONS_VIBRATION = "T_OPTIONS_VIBRATION";

	public const string T_PLEASE_WAIT_TEXT = "T_PLEASE_WAIT_TEXT";

	public const string T_POPUP_CHANGE_PLAYERNAME = "T_POPUP_CHANGE_PLAYERNAME";
	public const string T_POPUP_GIVEUP_HEADER = "T_POPUP_GIVEUP_HEADER";
	public const string T_POPUP_GIVEUP_TEXT = "T_POPUP_GIVEUP_TEXT";

	/// <summary>
	/// Two price keys split by currency, COIN or DOLLAR. They are separate from the
	/// T_PURCHASE_ITEM_DOLLARS_ keys below.
	/// </summary>
	public const string T_PRICE_COIN = "T_PRICE_COIN";
	public const string T_PRICE_DOLLAR = "T_PRICE_DOLLAR";

	/// <summary>
	/// The numbered dollar packs run 1 to 6 with no gaps, so a key built as
	/// "T_PURCHASE_ITEM_DOLLARS_" + n exists for n = 1 to 6. The free pack is the separate _FREE
	/// key rather than a number. T_PURCHASE_DAILYOFFER is distinct from
	/// T_INAPP_PURCHASE_DAILYOFFER_NOTAVAILABLE above.
	/// </summary>
	public const string T_PURCHASE_DAILYOFFER = "T_PURCHASE_DAILYOFFER";
	public const string T_PURCHASE_HEADLINE = "T_PURCHASE_HEADLINE";
	public const string T_PURCHASE_ITEM_DOLLARS_1 = "T_PURCHASE_ITEM_DOLLARS_1";
	public const string T_PURCHASE_ITEM_DOLLARS_2 = "T_PURCHASE_ITEM_DOLLARS_2";
	public const string T_PURCHASE_ITEM_DOLLARS_3 = "T_PURCHASE_ITEM_DOLLARS_3";
	public const string T_PURCHASE_ITEM_DOLLARS_4 = "T_PURCHASE_ITEM_DOLLARS_4";
	public const string T_PURCHASE_ITEM_DOLLARS_5 = "T_PURCHASE_ITEM_DOLLARS_5";
	public const string T_PURCHASE_ITEM_DOLLARS_6 = "T_PURCHASE_ITEM_DOLLARS_6";
	public const string T_PURCHASE_ITEM_DOLLARS_FREE = "T_PURCHASE_ITEM_DOLLARS_FREE";
	public const string T_PURCHASE_ITEM_RAREBOAT = "T_PURCHASE_ITEM_RAREBOAT";
	public const string T_PURCHASE_ITEM_REMOVEADS = "T_PURCHASE_ITEM_REMOVEADS";
	public const string T_PURCHASE_SUCCESS = "T_PURCHASE_SUCCESS";
	public const string T_PURCHASE_TEASERBUTTON = "T_PURCHASE_TEASERBUTTON";

	/// <summary>
	/// Quest keys follow "T_QUEST_" + kind + "_" + target. COMBO, KILL and POWER share ten targets:
	/// ALL, BASSES, BIGBADFISH, GENERAL, PIRANHAS, RAINBOWFISH, SALMONS, SHARKS, TROPICALFISH and
	/// TROUTS. So T_QUEST_POWER_SHARKS and T_QUEST_COMBO_SHARKS both exist. These targets are
	/// plural (SALMONS, TROUTS), unlike the singular catch keys.
	/// </summary>
	public const string T_QUEST_ACCOMPLISHED = "T_QUEST_ACCOMPLISHED";
	public const string T_QUEST_COMBO_ALL = "T_QUEST_COMBO_ALL";
	public const string T_QUEST_COMBO_BASSES = "T_QUEST_COMBO_BASSES";
	public const string T_QUEST_COMBO_BIGBADFISH = "T_QUEST_COMBO_BIGBADFISH";
	public const string T_QUEST_COMBO_GENERAL = "T_QUEST_COMBO_GENERAL";
	public const string T_QUEST_COMBO_PIRANHAS = "T_QUEST_COMBO_PIRANHAS";
	public const string T_QUEST_COMBO_RAINBOWFISH = "T_QUEST_COMBO_RAINBOWFISH";
	public const string T_QUEST_COMBO_SALMONS = "T_QUEST_COMBO_SALMONS";
	public const string T_QUEST_COMBO_SHARKS = "T_QUEST_COMBO_SHARKS";
	public const string T_QUEST_COMBO_TROPICALFISH = "T_QUEST_COMBO_TROPICALFISH";
	public const string T_QUEST_COMBO_TROUTS = "T_QUEST_COMBO_TROUTS";
	/// <summary>
	/// ACCOMPLISHED, FAILED and HEADER carry no kind segment and sit alphabetically among the
	/// kind-specific keys, so a search on T_QUEST_ returns them along with the quests.
	/// </summary>
	public const string T_QUEST_FAILED = "T_QUEST_FAILED";
	public const string T_QUEST_HEADER = "T_QUEST_HEADER";
	public const string T_QUEST_KILL_ALL = "T_QUEST_KILL_ALL";
	public const string T_QUEST_KILL_BASSES = "T_QUEST_KILL_BASSES";
	public const string T_QUEST_KILL_BIGBADFISH = "T_QUEST_KILL_BIGBADFISH";
	/// <summary>
	/// Twelve kill quests are tied to a region, four each under CANYON_, JUNGLE_ and VENICE_. These
	/// regional targets exist only under KILL_; no COMBO_ or POWER_ key uses them.
	/// </summary>
	public const string T_QUEST_KILL_CANYON_CASINOCHEATER = "T_QUEST_KILL_CANYON_CASINOCHEATER";
	public const string T_QUEST_KILL_CANYON_COWBOYGANG = "T_QUEST_KILL_CANYON_COWBOYGANG";
	public const string T_QUEST_KILL_CANYON_FASTFOODFISH = "T_QUEST_KILL_CANYON_FASTFOODFISH";
	public const string T_QUEST_KILL_CANYON_GHOSTFISH = "T_QUEST_KILL_CANYON_GHOSTFISH";
	public const string T_QUEST_KILL_GENERAL = "T_QUEST_KILL_GENERAL";
	public const string T_QUEST_KILL_JUNGLE_CANNIBALFISH = "T_QUEST_KILL_JUNGLE_CANNIBALFISH";
	public const string T_QUEST_KILL_JUNGLE_PIRANHASWARM = "T_QUEST_KILL_JUNGLE_PIRANHASWARM";
	public const string T_QUEST_KILL_JUNGLE_TOURISTFISH = "T_QUEST_KILL_JUNGLE_TOURISTFISH";
	public const string T_QUEST_KILL_JUNGLE_VOODOFISH = "T_QUEST_KILL_JUNGLE_VOODOFISH";
	public const string T_QUEST_KILL_PIRANHAS = "T_QUEST_KILL_PIRANHAS";
	public const string T_QUEST_KILL_RAINBOWFISH = "T_QUEST_KILL_RAINBOWFISH";
	public const string T_QUEST_KILL_SALMONS = "T_QUEST_KILL_SALMONS";
	public const string T_QUEST_KILL_SHARKS = "T_QUEST_KILL_SHARKS";
	public const string T_QUEST_KILL_TROPICALFISH = "T_QUEST_KILL_TROPICALFISH";
	public const string T_QUEST_KILL_TROUTS = "T_QUEST_KILL_TROUTS";
	public const string T_QUEST_KILL_VENICE_COOKFISH = "T_QUEST_KILL_VENICE_COOKFISH";
	public const string T_QUEST_KILL_VENICE_ICESALESFISH = "T_QUEST_KILL_VENICE_ICESALESFISH";
	public const string T_QUEST_KILL_VENICE_MAFIAFISH = "T_QUEST_KILL_VENICE_MAFIAFISH";
	public const string T_QUEST_KILL_VENICE_SOCCERFISH = "T_QUEST_KILL_VENICE_SOCCERFISH";
	public const string T_QUEST_POWER_ALL = "T_QUEST_POWER_ALL";
	public const string T_QUEST_POWER_BASSES = "T_QUEST_POWER_BASSES";
	public const string T_QUEST_POWER_BIGBADFISH = "T_QUEST_POWER_BIGBADFISH";
	public const string T_QUEST_POWER_GENERAL = "T_QUEST_POWER_GENERAL";
	public const string T_QUEST_POWER_PIRANHAS = "T_QUEST_POWER_PIRANHAS";
	public const string T_QUEST_POWER_RAINBOWFISH = "T_QUEST_POWER_RAINBOWFISH";
	public const string T_QUEST_POWER_SALMONS = "T_QUEST_POWER_SALMONS";
	public const string T_QUEST_POWER_SHARKS = "T_QUEST_POWER_SHARKS";
	public const string T_QUEST_POWER_TROPICALFISH = "T_QUEST_POWER_TROPICALFISH";
	public const string T_QUEST_POWER_TROUTS = "T_QUEST_POWER_TROUTS";
	/// <summary>
	/// Two special quests stand outside the kind-and-target pattern and have no COMBO_, KILL_ or
	/// POWER_ counterpart.
	/// </summary>
	public const string T_QUEST_SPECIAL_FROZENBASS = "T_QUEST_SPECIAL_FROZENBASS";
	public const string T_QUEST_SPECIAL_KATANAWARRIORS = "T_QUEST_SPECIAL_KATANAWARRIORS";
	/// <summary>
	/// The weapon quest tags do not all match the T_NAME_WEAPON_ suffixes. JACK appears where the
	/// weapon name uses JACKINTHEBOX, and ICE has no weapon name key with that suffix. DYNAMITE,
	/// FRIDGE, POLAROID, SUBMARINE and SUSHIBOMB have no _ALL quest here.
	/// </summary>
	public const string T_QUEST_WEAPON_CAT_ALL = "T_QUEST_WEAPON_CAT_ALL";
	public const string T_QUEST_WEAPON_GENERAL = "T_QUEST_WEAPON_GENERAL";
	public const string T_QUEST_WEAPON_ICE_ALL = "T_QUEST_WEAPON_ICE_ALL";
	public const string T_QUEST_WEAPON_JACK_ALL = "T_QUEST_WEAPON_JACK_ALL";
	public const string T_QUEST_WEAPON_MINIGUN_ALL = "T_QUEST_WEAPON_MINIGUN_ALL";
	public const string T_QUEST_WEAPON_NUKE_ALL = "T_QUEST_WEAPON_NUKE_ALL";
	public const string T_QUEST_WEAPON_SEXYFISH_ALL = "T_QUEST_WEAPON_SEXYFISH_ALL";
	public const string T_QUEST_WEAPON_SHOE_ALL = "T_QUEST_WEAPON_SHOE_ALL";
	public const string T_QUEST_WEAPON_SQUIRREL_ALL = "T_QUEST_WEAPON_SQUIRREL_ALL";
	public const string T_QUEST_WEAPON_TOASTER_ALL = "T_QUEST_WEAPON_TOASTER_ALL";

	/// <summary>
	/// LEAGUE_LEADER comes first unnumbered and then as _2 to _4. There is no _1 key, so appending
	/// _1 to the base finds nothing, and the unnumbered key is the first of the series.
	/// </summary>
	public const string T_RANKDISPLAY_HEADER_LEAGUE_LEADER = "T_RANKDISPLAY_HEADER_LEAGUE_LEADER";
	public const string T_RANKDISPLAY_HEADER_LEAGUE_LEADER_2 = "T_RANKDISPLAY_HEADER_LEAGUE_LEADER_2";
	public const string T_RANKDISPLAY_HEADER_LEAGUE_LEADER_3 = "T_RANKDISPLAY_HEADER_LEAGUE_LEADER_3";
	public const string T_RANKDISPLAY_HEADER_LEAGUE_LEADER_4 = "T_RANKDISPLAY_HEADER_LEAGUE_LEADER_4";
	public const string T_RANKDISPLAY_HEADER_NEW_LEAGUE = "T_RANKDISPLAY_HEADER_NEW_LEAGUE";

	public const string T_RATING_HEADER = "T_RATING_HEADER";
	public const string T_RATING_LATER = "T_RATING_LATER";
	public const string T_RATING_LATER_OLD = "T_RATING_LATER_OLD";
	public const string T_RATING_TEXT = "T_RATING_TEXT";
	public const string T_RATING_YES = "T_RATING_YES";

	/// <summary>
	/// The ANDROID variants exist only for NO and PAY. The FREE, HEADER and TEXT keys are shared
	/// across platforms, so picking a platform variant only matters for those two.
	/// </summary>
	public const string T_REMOVE_ADS_FREE = "T_REMOVE_ADS_FREE";
	public const string T_REMOVE_ADS_HEADER = "T_REMOVE_ADS_HEADER";
	public const string T_REMOVE_ADS_NO = "T_REMOVE_ADS_NO";
	public const string T_REMOVE_ADS_NO_ANDROID = "T_REMOVE_ADS_NO_ANDROID";
	public const string T_REMOVE_ADS_PAY = "T_REMOVE_ADS_PAY";
	public const string T_REMOVE_ADS_PAY_ANDROID = "T_REMOVE_ADS_PAY_ANDROID";
	public const string T_REMOVE_ADS_TEXT = "T_REMOVE_ADS_TEXT";

	/// <summary>
	/// One transaction-restore key and a _BIG variant of it. Nothing here decides when each is
	/// used.
	/// </summary>
	public const string T_RESTORE_TRANSACTIONS = "T_RESTORE_TRANSACTIONS";
	public const string T_RESTORE_TRANSACTIONS_BIG = "T_RESTORE_TRANSACTIONS_BIG";
	
	/// <summary>
	/// Six result keys. WIN and LOSE, FINISHED and LEVELFINISHED, GAMEOVER and YOURSCORE are
	/// separate constants, so each outcome maps to its own string.
	/// </summary>
	public const string T_RESULT_FINISHED = "T_RESULT_FINISHED";
	public const string T_RESULT_GAMEOVER = "T_RESULT_GAMEOVER";
	public const string T_RESULT_LEVELFINISHED = "T_RESULT_LEVELFINISHED";
	public const string T_RESULT_YOULOSE = "T_RESULT_YOULOSE";
	public const string T_RESULT_YOURSCORE = "T_RESULT_YOURSCORE";
	public const string T_RESULT_YOUWIN = "T_RESULT_YOUWIN";

	public const string T_REVIVE = "T_REVIVE";

	/// <summary>
	/// Five scenario keys under T_SCENARIONAME_. Their names do not share a word with the level
	/// keys above, so no level-to-scenario mapping can be read from these strings.
	/// </summary>
	public const string T_SCENARIONAME_BELLAVENETIA = "T_SCENARIONAME_BELLAVENETIA";
	public const string T_SCENARIONAME_CRAZYCANYON = "T_SCENARIONAME_CRAZYCANYON";
	public const string T_SCENARIONAME_FROZENFRENZY = "T_SCENARIONAME_FROZENFRENZY";
	public const string T_SCENARIONAME_JAPAN = "T_SCENARIONAME_JAPAN";
	public const string T_SCENARIONAME_JIGGYJUNGLE = "T_SCENARIONAME_JIGGYJUNGLE";

	public const string T_SHOP_TEASER_1 = "T_SHOP_TEASER_1";
	public const string T_SHOP_TEASER_2 = "T_SHOP_TEASER_2";

	/// <summary>
	/// Three slot machine keys. T_UNLOCK_CONDITION_SLOTMACHINE further down is separate from them
	/// and outside the T_SLOTMACHINE_ prefix.
	/// </summary>
	public const string T_SLOTMACHINE_GATHERREWARD = "T_SLOTMACHINE_GATHERREWARD";
	public const string T_SLOTMACHINE_STOP = "T_SLOTMACHINE_STOP";
	public const string T_SLOTMACHINE_YOURPRICE = "T_SLOTMACHINE_YOURPRICE";

	/// <summary>
	/// Four social keys, one per service, distinct from the T_FACEBOOK_LIKE_ and T_GOOGLE_ groups
	/// above.
	/// </summary>
	public const string T_SOCIAL_FACEBOOK = "T_SOCIAL_FACEBOOK";
	public const string T_SOCIAL_GOOGLE = "T_SOCIAL_GOOGLE";
	public const string T_SOCIAL_TWITTER = "T_SOCIAL_TWITTER";
	public const string T_SOCIAL_YOUTUBE = "T_SOCIAL_YOUTUBE";

	/// <summary>
	/// A general explanation key and a _DEFAULT variant; the caller decides which one applies.
	/// </summary>
	public const string T_STARS_EXPLANATION = "T_STARS_EXPLANATION";
	public const string T_STARS_EXPLANATION_DEFAULT = "T_STARS_EXPLANATION_DEFAULT";

	public const string T_TIME_UP = "T_TIME_UP";

	/// <summary>
	/// Each T_TUTORIAL_ARROW_ key names one target (chest, combo bar, jump, quest and so on). They
	/// share no suffix with the popup keys below, so arrows and popups cannot be paired by name.
	/// </summary>
	public const string T_TUTORIAL_ARROW_CHEST = "T_TUTORIAL_ARROW_CHEST";
	public const string T_TUTORIAL_ARROW_COMBOBAR = "T_TUTORIAL_ARROW_COMBOBAR";
	public const string T_TUTORIAL_ARROW_DYNAMITECHEST = "T_TUTORIAL_ARROW_DYNAMITECHEST";
	public const string T_TUTORIAL_ARROW_FISHINGZONE = "T_TUTORIAL_ARROW_FISHINGZONE";
	public const string T_TUTORIAL_ARROW_FROZEN = "T_TUTORIAL_ARROW_FROZEN";
	public const string T_TUTORIAL_ARROW_ICECUBES = "T_TUTORIAL_ARROW_ICECUBES";
	public const string T_TUTORIAL_ARROW_JUMP = "T_TUTORIAL_ARROW_JUMP";
	public const string T_TUTORIAL_ARROW_MOVE = "T_TUTORIAL_ARROW_MOVE";
	public const string T_TUTORIAL_ARROW_OBSTACLE = "T_TUTORIAL_ARROW_OBSTACLE";
	public const string T_TUTORIAL_ARROW_OPPONENT = "T_TUTORIAL_ARROW_OPPONENT";
	public const string T_TUTORIAL_ARROW_OPPONENTSCORE = "T_TUTORIAL_ARROW_OPPONENTSCORE";
	public const string T_TUTORIAL_ARROW_QUEST = "T_TUTORIAL_ARROW_QUEST";
	public const string T_TUTORIAL_ARROW_SPECIAL_WEAPON = "T_TUTORIAL_ARROW_SPECIAL_WEAPON";
	public const string T_TUTORIAL_ARROW_STICKY = "T_TUTORIAL_ARROW_STICKY";
	public const string T_TUTORIAL_FINISHED = "T_TUTORIAL_FINISHED";
	/// <summary>
	/// Popup keys come as a _HEADER plus either numbered lines or a single _TEXT or _DESC. BOSS,
	/// DYNAMITELVL and MIXEDCUP use _TEXT, while CATCHES uses _DESC. The numbered sets end at
	/// different counts: HOME, LEAGUE and SUPERPOWER at 2, LEVELS and THROW at 3, INVENTORY at 4.
	/// </summary>
	public const string T_TUTORIAL_POPUP_BOSS_HEADER = "T_TUTORIAL_POPUP_BOSS_HEADER";
	public const string T_TUTORIAL_POPUP_BOSS_TEXT = "T_TUTORIAL_POPUP_BOSS_TEXT";
	public const string T_TUTORIAL_POPUP_CATCHES_DESC = "T_TUTORIAL_POPUP_CATCHES_DESC";
	public const string T_TUTORIAL_POPUP_CATCHES_HEADER = "T_TUTORIAL_POPUP_CATCHES_HEADER";
	/// <summary>
	/// DEATH has only a _1 line besides its header, so a loop over "T_TUTORIAL_POPUP_DEATH_" + n
	/// finds a constant only for n = 1.
	/// </summary>
	public const string T_TUTORIAL_POPUP_DEATH_1 = "T_TUTORIAL_POPUP_DEATH_1";
	public const string T_TUTORIAL_POPUP_DEATH_HEADER = "T_TUTORIAL_POPUP_DEATH_HEADER";
	public const string T_TUTORIAL_POPUP_DYNAMITELVL_HEADER = "T_TUTORIAL_POPUP_DYNAMITELVL_HEADER";
	public const string T_TUTORIAL_POPUP_DYNAMITELVL_TEXT = "T_TUTORIAL_POPUP_DYNAMITELVL_TEXT";
	public const string T_TUTORIAL_POPUP_HOME_1 = "T_TUTORIAL_POPUP_HOME_1";
	public const string T_TUTORIAL_POPUP_HOME_2 = "T_TUTORIAL_POPUP_HOME_2";
	public const string T_TUTORIAL_POPUP_HOME_HEADER = "T_TUTORIAL_POPUP_HOME_HEADER";
	public const string T_TUTORIAL_POPUP_INVENTORY_1 = "T_TUTORIAL_POPUP_INVENTORY_1";
	public const string T_TUTORIAL_POPUP_INVENTORY_2 = "T_TUTORIAL_POPUP_INVENTORY_2";
	public const string T_TUTORIAL_POPUP_INVENTORY_3 = "T_TUTORIAL_POPUP_INVENTORY_3";
	public const string T_TUTORIAL_POPUP_INVENTORY_4 = "T_TUTORIAL_POPUP_INVENTORY_4";
	public const string T_TUTORIAL_POPUP_INVENTORY_HEADER = "T_TUTORIAL_POPUP_INVENTORY_HEADER";
	public const string T_TUTORIAL_POPUP_LEAGUE_1 = "T_TUTORIAL_POPUP_LEAGUE_1";
	public const string T_TUTORIAL_POPUP_LEAGUE_2 = "T_TUTORIAL_POPUP_LEAGUE_2";
	public const string T_TUTORIAL_POPUP_LEAGUE_HEADER = "T_TUTORIAL_POPUP_LEAGUE_HEADER";
	public const string T_TUTORIAL_POPUP_LEVELS_1 = "T_TUTORIAL_POPUP_LEVELS_1";
	public const string T_TUTORIAL_POPUP_LEVELS_2 = "T_TUTORIAL_POPUP_LEVELS_2";
	public const string T_TUTORIAL_POPUP_LEVELS_3 = "T_TUTORIAL_POPUP_LEVELS_3";
	public const string T_TUTORIAL_POPUP_LEVELS_HEADER = "T_TUTORIAL_POPUP_LEVELS_HEADER";
	public const string T_TUTORIAL_POPUP_MIXEDCUP_HEADER = "T_TUTORIAL_POPUP_MIXEDCUP_HEADER";
	public const string T_TUTORIAL_POPUP_MIXEDCUP_TEXT = "T_TUTORIAL_POPUP_MIXEDCUP_TEXT";
	public const string T_TUTORIAL_POPUP_SUPERPOWER_1 = "T_TUTORIAL_POPUP_SUPERPOWER_1";
	public const string T_TUTORIAL_POPUP_SUPERPOWER_2 = "T_TUTORIAL_POPUP_SUPERPOWER_2";
	public const string T_TUTORIAL_POPUP_SUPERPOWER_HEADER = "T_TUTORIAL_POPUP_SUPERPOWER_HEADER";
	public const string T_TUTORIAL_POPUP_THROW_1 = "T_TUTORIAL_POPUP_THROW_1";
	public const string T_TUTORIAL_POPUP_THROW_2 = "T_TUTORIAL_POPUP_THROW_2";
	public const string T_TUTORIAL_POPUP_THROW_3 = "T_TUTORIAL_POPUP_THROW_3";
	public const string T_TUTORIAL_POPUP_THROW_HEADER = "T_TUTORIAL_POPUP_THROW_HEADER";

	/// <summary>
	/// Six unlock condition keys (BRONZE, GOLD, LEAGUEWIN, QUEST, SILVER, SLOTMACHINE) plus
	/// T_UNLOCK_FORMONEY. FORMONEY lacks the CONDITION_ segment, so a search on T_UNLOCK_CONDITION_
	/// leaves it out.
	/// </summary>
	public const string T_UNLOCK_CONDITION_BRONZE = "T_UNLOCK_CONDITION_BRONZE";
	public const string T_UNLOCK_CONDITION_GOLD = "T_UNLOCK_CONDITION_GOLD";
	public const string T_UNLOCK_CONDITION_LEAGUEWIN = "T_UNLOCK_CONDITION_LEAGUEWIN";
	public const string T_UNLOCK_CONDITION_QUEST = "T_UNLOCK_CONDITION_QUEST";
	public const string T_UNLOCK_CONDITION_SILVER = "T_UNLOCK_CONDITION_SILVER";
	public const string T_UNLOCK_CONDITION_SLOTMACHINE = "T_UNLOCK_CONDITION_SLOTMACHINE";
	public const string T_UNLOCK_FORMONEY = "T_UNLOCK_FORMONEY";

	/// <summary>
	/// Each upgrade has a _TITLE key and a _TEXT key, six for the boat and five for the character,
	/// and the _TEXT key is declared first in every pair. A title is "T_UPGRADE_" + "BOAT_" or
	/// "CHAR_" + name + "_TITLE", giving for example T_UPGRADE_BOAT_ARMOR_TITLE. The long text here
	/// uses _TEXT, not the weapons' _DESC.
	/// </summary>
	public const string T_UPGRADE_BOAT_ARMOR_TEXT = "T_UPGRADE_BOAT_ARMOR_TEXT";
	public const string T_UPGRADE_BOAT_ARMOR_TITLE = "T_UPGRADE_BOAT_ARMOR_TITLE";
	public const string T_UPGRADE_BOAT_AUTOREPAIR_TEXT = "T_UPGRADE_BOAT_AUTOREPAIR_TEXT";
	public const string T_UPGRADE_BOAT_AUTOREPAIR_TITLE = "T_UPGRADE_BOAT_AUTOREPAIR_TITLE";
	public const string T_UPGRADE_BOAT_DOUBLECOIN_TEXT = "T_UPGRADE_BOAT_DOUBLECOIN_TEXT";
	public const string T_UPGRADE_BOAT_DOUBLECOIN_TITLE = "T_UPGRADE_BOAT_DOUBLECOIN_TITLE";
	public const string T_UPGRADE_BOAT_LEGENDARY_TEXT = "T_UPGRADE_BOAT_LEGENDARY_TEXT";
	public const string T_UPGRADE_BOAT_LEGENDARY_TITLE = "T_UPGRADE_BOAT_LEGENDARY_TITLE";
	public const string T_UPGRADE_BOAT_LUCKYLOOT_TEXT = "T_UPGRADE_BOAT_LUCKYLOOT_TEXT";
	public const string T_UPGRADE_BOAT_LUCKYLOOT_TITLE = "T_UPGRADE_BOAT_LUCKYLOOT_TITLE";
	public const string T_UPGRADE_BOAT_SPEEDBONUS_TEXT = "T_UPGRADE_BOAT_SPEEDBONUS_TEXT";
	public const string T_UPGRADE_BOAT_SPEEDBONUS_TITLE = "T_UPGRADE_BOAT_SPEEDBONUS_TITLE";
	public const string T_UPGRADE_CHAR_COMBO_TEXT = "T_UPGRADE_CHAR_COMBO_TEXT";
	public const string T_UPGRADE_CHAR_COMBO_TITLE = "T_UPGRADE_CHAR_COMBO_TITLE";
	public const string T_UPGRADE_CHAR_CRITICAL_TEXT = "T_UPGRADE_CHAR_CRITICAL_TEXT";
	public const string T_UPGRADE_CHAR_CRITICAL_TITLE = "T_UPGRADE_CHAR_CRITICAL_TITLE";
	public const string T_UPGRADE_CHAR_POWER_TEXT = "T_UPGRADE_CHAR_POWER_TEXT";
	public const string T_UPGRADE_CHAR_POWER_TITLE = "T_UPGRADE_CHAR_POWER_TITLE";
	public const string T_UPGRADE_CHAR_THROWSPEED_TEXT = "T_UPGRADE_CHAR_THROWSPEED_TEXT";
	public const string T_UPGRADE_CHAR_THROWSPEED_TITLE = "T_UPGRADE_CHAR_THROWSPEED_TITLE";
	/// <summary>
	/// T_UPGRADE_CHAR_WEAPON_ keys belong to the character upgrades and are separate from every
	/// T_NAME_WEAPON_ and T_QUEST_WEAPON_ key.
	/// </summary>
	public const string T_UPGRADE_CHAR_WEAPON_TEXT = "T_UPGRADE_CHAR_WEAPON_TEXT";
	public const string T_UPGRADE_CHAR_WEAPON_TITLE = "T_UPGRADE_CHAR_WEAPON_TITLE";

	/// <summary>
	/// A base video text and a _2 variant. There is no _1 key, so the unnumbered key is the first
	/// of the pair.
	/// </summary>
	public const string T_VIDEO_TEXT = "T_VIDEO_TEXT";
	public const string T_VIDEO_TEXT_2 = "T_VIDEO_TEXT_2";

	/// <summary>
	/// TIME and TIME_PERCENTAGE are separate keys. CANCEL and CONFIRM here differ from T_CANCEL and
	/// T_CONTROLS_CONFIRM above.
	/// </summary>
	public const string T_WATCHADS_CANCEL = "T_WATCHADS_CANCEL";
	public const string T_WATCHADS_CONFIRM = "T_WATCHADS_CONFIRM";
	public const string T_WATCHADS_HEADER = "T_WATCHADS_HEADER";
	public const string T_WATCHADS_TEXT = "T_WATCHADS_TEXT";
	public const string T_WATCHADS_TIME = "T_WATCHADS_TIME";
	public const string T_WATCHADS_TIME_PERCENTAGE = "T_WATCHADS_TIME_PERCENTAGE";

}
