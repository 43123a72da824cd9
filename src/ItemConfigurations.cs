/*
 * Builds an in-memory catalogue of game items and the reward pools that draw on them.
 * CreateItemConfiguration stores the sprite source, then fills itemConfigDict with one ItemConfig
 * per weapon, boat customization, character customization, wall-of-fame entry, coin and dollar
 * package, boat, character and special-loot type, resolving each icon sprite as the entry is
 * added. It then fills itemPoolDataDict, which maps each RewardState to the ItemPools it can draw
 * from, keyed by ItemPoolID. The nested enums define the ID ranges those entries use. Both tables
 * stay null on an instance built any other way until the Create methods run.
 */
using galrerel;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemConfigurations
{
	private const int PRICE_DEFAULT_BOAT_FIG = 60;

	private const int PRICE_DEFAULT_BOAT_STAR = 30;

	private const int PRICE_DEFAULT_BOAT_STERN = 50;

	private const int PRICE_DEFAULT_CHAR_GLASS = 30;

	private const int PRICE_DEFAULT_CHAR_HAT = 60;

	private const int PRICE_DEFAULT_CHAR_FACE = 50;

	private const float PRICE_LOWEST_MOD = 0.25f;

	private const float PRICE_LOW_MOD = 0.5f;

	private const float PRICE_HIGH_MOD = 2f;

	private const float PRICE_HIGHEST_MOD = 5f;

	/// <summary>
	/// Each FIRST constant equals the value at which a block starts in BoatCustomization (0, 1000,
	/// 2000). Subtracting it from an ID gives that ID's offset inside its slot: STARBOARD_DICE is
	/// 1008, and 1008 - 1000 = 8.
	/// </summary>
	public const int BOAT_CUSTOM_FIRST_FIGUREHEAD = 0;

	public const int BOAT_CUSTOM_FIRST_STARBOARD = 1000;

	public const int BOAT_CUSTOM_FIRST_STERN = 2000;

	/// <summary>
	/// These match the block starts of CharacterCustomization in the same way: HAT_5 is 1004, and
	/// 1004 - CHAR_CUSTOM_FIRST_HAT gives 4.
	/// </summary>
	public const int CHAR_CUSTOM_FIRST_GLASSES = 0;

	public const int CHAR_CUSTOM_FIRST_HAT = 1000;

	public const int CHAR_CUSTOM_FIRST_BEARD = 2000;

	/// <summary>
	/// NONE is -1, so the three slot kinds are 0, 1 and 2, in the same order as the thousands
	/// blocks of BoatCustomization. Multiplying a kind by 1000 gives its block start, for example
	/// STERN 2 × 1000 = 2000.
	/// </summary>
	public enum BoatCustomizationType
	{
		NONE = -1,
		BOAT_CUSTOM_FIGUREHEAD,
		BOAT_CUSTOM_STARBOARD,
		BOAT_CUSTOM_STERN
	}

	/// <summary>
	/// Three blocks of IDs spaced 1000 apart, one per slot. Inside a block the values count up from
	/// the block start. Each block ends with a *_MAX entry one past its last item: FIGUREHEAD_MAX
	/// 18, STARBOARD_MAX 1016, STERN_MAX 2012. MAX is set explicitly to 2013, and UNKOWN sits
	/// outside every block at 100000.
	/// </summary>
	public enum BoatCustomization
	{
		FIGUREHEAD_CANNON = 0,
		FIGUREHEAD_DRAGONHEAD = 1,
		FIGUREHEAD_ELK = 2,
		FIGUREHEAD_FATMERMAID = 3,
		FIGUREHEAD_GOLDFISH = 4,
		FIGUREHEAD_MEGAPHONE = 5,
		FIGUREHEAD_OCTOPUS = 6,
		FIGUREHEAD_PLAYMATE = 7,
		FIGUREHEAD_RUBBERCHICKEN = 8,
		FIGUREHEAD_SHRUNKENHEADS = 9,
		FIGUREHEAD_TOYROBOT = 10,
		FIGUREHEAD_TEDDY = 11,
		FIGUREHEAD_HIPHOPPER = 12,
		FIGUREHEAD_METALER = 13,
		FIGUREHEAD_REAPER = 14,
		FIGUREHEAD_REDNECK = 15,
		FIGUREHEAD_SCHOOLGIRL = 16,
		FIGUREHEAD_SHISA = 17,
		FIGUREHEAD_MAX = 18,
		/// <summary>
		/// Values after STARBOARD_ANCHORMETAL are implicit, so inserting a name inside this block
		/// shifts every later starboard value. The explicit STERN_BANANAS = 2000 keeps the stern
		/// block from moving when that happens.
		/// </summary>
		STARBOARD_ANCHORMETAL = 1000,
		STARBOARD_WREATH,
		STARBOARD_ANCHORBONES,
		STARBOARD_ANCHORCANDY,
		STARBOARD_ANCHORGIRLY,
		STARBOARD_BARBEDWIRE,
		STARBOARD_FLOWERPOT,
		STARBOARD_LADDER,
		STARBOARD_DICE,
		STARBOARD_CANNON,
		STARBOARD_ANCHORCRYSTAL,
		STARBOARD_OAR,
		STARBOARD_STEERINGWHEEL,
		STARBOARD_XMASLIGHTS,
		STARBOARD_TIRE,
		STARBOARD_CONTROLERS,
		STARBOARD_MAX,
		STERN_BANANAS = 2000,
		STERN_CAGEFISH,
		STERN_CROWN,
		STERN_FAIRY,
		STERN_GUITAR,
		STERN_LANTERN,
		STERN_PARROT,
		STERN_TAILS,
		STERN_UNDERPANTS,
		STERN_DRAGON,
		STERN_LAMP,
		STERN_MELON,
		STERN_MAX,
		/// <summary>
		/// This value is explicit and does not follow STERN_MAX. Adding one stern item would move
		/// STERN_MAX to 2013, the same value as MAX.
		/// </summary>
		MAX = 2013,
		UNKOWN = 100000
	}

	/// <summary>
	/// Same layout as BoatCustomizationType: NONE is -1, and glasses, hat and beard are 0, 1 and 2,
	/// matching the 0, 1000 and 2000 blocks of CharacterCustomization.
	/// </summary>
	public enum CharacterCustomizationType
	{
		NONE = -1,
		CHAR_CUSTOM_GLASSES,
		CHAR_CUSTOM_HAT,
		CHAR_CUSTOM_BEARD
	}

	/// <summary>
	/// Three blocks of character IDs. Glasses run 0 to 18 with GLASSES_MAX 19, hats run 1000 to
	/// 1021 with HAT_MAX 1022, and beards run 2000 to 2015 with BEARD_MAX 2016. MAX is fixed at
	/// 2017, and UNKOWN is 100000, the same number as the boat UNKOWN.
	/// </summary>
	public enum CharacterCustomization
	{
		GLASSES_1 = 0,
		GLASSES_2 = 1,
		GLASSES_3 = 2,
		GLASSES_4 = 3,
		GLASSES_5 = 4,
		/// <summary>
		/// From here the values are implicit and continue the explicit run, so GLASSES_6 is 5 and
		/// GLASSES_19 is 18. Every GLASSES name is one above its numeric value.
		/// </summary>
		GLASSES_6,
		GLASSES_7,
		GLASSES_8,
		GLASSES_9,
		GLASSES_10,
		GLASSES_11,
		GLASSES_12,
		GLASSES_13,
		GLASSES_14,
		GLASSES_15,
		GLASSES_16,
		GLASSES_17,
		GLASSES_18,
		GLASSES_19,
		GLASSES_MAX,
		HAT_1 = 1000,
		HAT_2,
		HAT_3,
		HAT_4,
		HAT_5,
		HAT_6,
		HAT_7,
		HAT_8,
		HAT_9,
		HAT_10,
		HAT_11,
		HAT_12,
		HAT_13,
		HAT_14,
		HAT_15,
		HAT_16,
		HAT_17,
		HAT_18,
		HAT_19,
		HAT_20,
		HAT_21,
		HAT_22,
		HAT_MAX,
		BEARD_1 = 2000,
		BEARD_2,
		BEARD_3,
		BEARD_4,
		BEARD_5,
		BEARD_6,
		BEARD_7,
		BEARD_8,
		BEARD_9,
		BEARD_10,
		BEARD_11,
		BEARD_12,
		BEARD_13,
		BEARD_14,
		BEARD_15,
		BEARD_16,
		BEARD_MAX,
		MAX = 2017,
		UNKOWN = 100000
	}

	/// <summary>
	/// Because NONE is -1, LEAGUE_PROMOTION is 0, SLOTMASHINE is 1 and MAX is 2, which is the count
	/// of real conditions.
	/// </summary>
	public enum UnlockCondition
	{
		NONE = -1,
		LEAGUE_PROMOTION,
		SLOTMASHINE,
		MAX
	}

	/// <summary>
	/// 28 entries numbered 0 to 27 with no gaps, and MAX 28 equals the count. Entries 0 to 7 are
	/// registered below with fish icons, 8 to 17 with relic icons and 18 to 27 with trash icons.
	/// </summary>
	public enum WallOfFameCollection
	{
		BASS = 0,
		CAVEFISH = 1,
		PIRANHA = 2,
		RAINBOW = 3,
		SALMON = 4,
		SHARK = 5,
		TROUT = 6,
		ORANGE = 7,
		ALIEN = 8,
		CUISINE = 9,
		DECLARATION = 10,
		EXCALIBUR = 11,
		GRAIL = 12,
		MINE = 13,
		MONALISA = 14,
		PANDORA = 15,
		SKULL = 16,
		TRIDENT = 17,
		BONES = 18,
		DIAPER = 19,
		HAM = 20,
		PAN = 21,
		PAPER = 22,
		PEEL = 23,
		PHONE = 24,
		RING = 25,
		SARDINES = 26,
		SOCKS = 27,
		MAX = 28
	}

	/// <summary>
	/// Values are explicit and NONE is 0. Unlike the other enums here, an unset field of this type
	/// therefore defaults to NONE. MAX_ITEM_POOL_ID is 11, one past the last pool.
	/// </summary>
	public enum ItemPoolID
	{
		NONE = 0,
		BOAT_CUSTOMIZATION = 1,
		CHARACTER_CUSTOMIZATION = 2,
		WALL_OF_FAME_COLLECTION = 3,
		DOLLAR_PACKAGE = 4,
		COIN_PACKAGE = 5,
		LEVEL_POOL = 6,
		BOATS_POOL = 7,
		CHARACTERS_POOL = 8,
		WEAPON_POOL = 9,
		MEGA_DOLLAR_PACKAGE = 10,
		MAX_ITEM_POOL_ID = 11
	}

	/// <summary>
	/// Implicit values COIN_25 = 0, COIN_50 = 1 and MAX = 2. The number in each name is the amount
	/// CreateCoinAndDollarPackages passes for that package, not the enum value.
	/// </summary>
	public enum CoinPackage
	{
		COIN_25,
		COIN_50,
		MAX
	}

	/// <summary>
	/// The values are positions 0 to 9, not the amounts in the names: DOLLAR_8 is 6, DOLLAR_25 is 9
	/// and MAX is 10. Each package's numbers come from its multiplier in
	/// CreateCoinAndDollarPackages.
	/// </summary>
	public enum DollarPackage
	{
		DOLLAR_1,
		DOLLAR_2,
		DOLLAR_3,
		DOLLAR_4,
		DOLLAR_5,
		DOLLAR_6,
		DOLLAR_8,
		DOLLAR_10,
		DOLLAR_15,
		DOLLAR_25,
		MAX
	}

	/// <summary>
	/// Values 0 to 3 with MAX 4. CreateCoinAndDollarPackages gives these four the multipliers 3, 4,
	/// 5 and 6.
	/// </summary>
	public enum DollarMegaPackage
	{
		DOLLAR_MEGA_1,
		DOLLAR_MEGA_2,
		DOLLAR_MEGA_3,
		DOLLAR_MEGA_4,
		MAX
	}

	/// <summary>
	/// Values 0 to 9 in declaration order. CreateItemPoolData registers pool sets for seven of
	/// them: SLOT_MACHINE, QUEST, DAILY_REWARD, the three CUP_TROPHY states and
	/// MULTIPLAYER_CONSOLATION_PRIZE. NONE, GLOBAL_REWARD and IN_APP_PURCHASE_SPECIAL_OFFER have no
	/// pool set.
	/// </summary>
	public enum RewardState
	{
		NONE,
		QUEST,
		SLOT_MACHINE,
		CUP_TROPHY_BRONZE,
		CUP_TROPHY_SILVER,
		CUP_TROPHY_GOLD,
		GLOBAL_REWARD,
		DAILY_REWARD,
		MULTIPLAYER_CONSOLATION_PRIZE,
		IN_APP_PURCHASE_SPECIAL_OFFER
	}

	/// <summary>
	/// Sprite source for item icons, read inside AddItemConfig. It must be assigned before the
	/// first item is added, which is why CreateItemConfiguration sets it before calling
	/// CreateItemConfigs.
	/// </summary>
	private ItemSprites itemSprites;

	/// <summary>
	/// Every ItemConfig, keyed by its itemID. The key type is object so that values from different
	/// enums can share one table. Several of them share numbers, such as FIGUREHEAD_CANNON and
	/// GLASSES_1 (both 0) or the two UNKOWN values (both 100000). If two keys ever compare equal,
	/// AddItemConfig logs the later entry and keeps the first.
	/// </summary>
	private Dictionary<object, ItemConfig> itemConfigDict;

	/// <summary>
	/// For each reward source, the pools it can draw from. Each inner dictionary is keyed by the
	/// pool's own id, so it holds at most one ItemPool per ItemPoolID.
	/// </summary>
	private Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> itemPoolDataDict;

	/// <summary>
	/// Returns the live dictionary, not a copy, so entries a caller adds or removes change this
	/// instance's catalogue.
	/// </summary>
	public Dictionary<object, ItemConfig> GetItemConfigDict()
	{
		return itemConfigDict;
	}

	/// <summary>
	/// Returns the live nested dictionaries. Changing an inner dictionary through this getter also
	/// changes what GetItemPoolDict returns for that state.
	/// </summary>
	public Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> GetItemPoolDataDict()
	{
		return itemPoolDataDict;
	}

	/// <summary>
	/// TryGetValue leaves value null when the state has no entry. Callers therefore get null for
	/// NONE, GLOBAL_REWARD and IN_APP_PURCHASE_SPECIAL_OFFER, but an empty dictionary for
	/// DAILY_REWARD, which is registered with no pools.
	/// </summary>
	public Dictionary<ItemConfigurations.ItemPoolID, ItemPool> GetItemPoolDict(ItemConfigurations.RewardState state)
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> value = null;
		itemPoolDataDict.TryGetValue(state, out value);
		return value;
	}

	/// <summary>
	/// The order of steps matters. itemSprites is set first because AddItemConfig resolves icons
	/// through it. The item table is filled next, and the pool table last.
	/// </summary>
	public static ItemConfigurations CreateItemConfiguration(ItemSprites itemSprites)
	{
		ItemConfigurations itemConfigurations = new ItemConfigurations();
		itemConfigurations.itemSprites = itemSprites;
		itemConfigurations.CreateItemConfigs();
		itemConfigurations.CreateItemPoolData();
		return itemConfigurations;
	}

	/// <summary>
	/// Allocates a fresh table and fills it group by group. Because AddItemConfig keeps the first
	/// entry under a key, the order of these calls decides which entry survives if two groups ever
	/// produce equal keys.
	/// </summary>
	private void CreateItemConfigs()
	{
		// A new dictionary is created on every call, so calling this again rebuilds the catalogue
		// instead of colliding with the old keys.
		itemConfigDict = new Dictionary<object, ItemConfig>();
		CreateSlotItems();
		CreateBoatCustomizations();
		CreateCharCustomizations();
		CreateWallOfFameCollection();
		CreateCoinAndDollarPackages();
		CreateBoatItem();
		CreateCharacterItem();
		CreateSpecialLoot();
	}

	/// <summary>
	/// Rebuilds the pool table. CreateItemPoolData replaces itemPoolDataDict with a new dictionary
	/// before refilling it, so a repeated call does not hit duplicate-state errors.
	/// </summary>
	private void CreateItemPools()
	{
		Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> dictionary = new Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>>();
		CreateItemPoolData();
	}

	/// <summary>
	/// Resolves the icon sprite, then stores the config under its itemID. Only an exact
	/// string.Empty skips the lookup; a null name is not equal to string.Empty and still goes to
	/// GetSprite.
	/// </summary>
	private void AddItemConfig(ItemConfig ic)
	{
		if (ic.iconSpriteName != string.Empty)
		{
			// The sprite is written onto the config before the insert. A config rejected as a
			// duplicate therefore still has its sprite set, even though it is then discarded.
			ic.iconSprite = itemSprites.GetSprite(ic.iconSpriteName);
		}
		try
		{
			// Dictionary.Add throws ArgumentException when the key is already present. The catch
			// below turns that into two log lines, so loading continues and the entry added first
			// stays in the table.
			itemConfigDict.Add(ic.itemID, ic);
		}
		catch (Exception ex)
		{
			// Any exception from Add reaches this handler, including the one for a null itemID,
			// and each is reported with the same duplicate-ID text followed by the exception
			// itself.
			Debug.LogError("Double itemID '" + ic.itemID + "' ? ");
			Debug.LogError("Exception " + ex);
		}
	}

	/// <summary>
	/// Registers the weapons. They are the only entries here with a prefab path, built by appending
	/// a SHOPITEM_ name to the shared folder; for example, "Prefabs/Menu/ShopWeapons/" +
	/// "SHOPITEM_Nuke". All weapons use ItemPoolID.NONE and RewardState.NONE, and no pool set is
	/// registered under NONE.
	/// </summary>
	private void CreateSlotItems()
	{
		string prefabPathWeapons = "Prefabs/Menu/ShopWeapons/";
		string text = string.Empty;
		text = prefabPathWeapons;
		// Dynamite is the only weapon whose fourth argument is 50 rather than 1; it matches its
		// third argument of 50.
		ItemConfig ic = ItemConfig.CreateItemConfig(WeaponID.DEFAULT_DYNAMITE, "T_NAME_WEAPON_DYNAMITE", 50, 50, "icon_weapon_dynamite", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Dynamite", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.FRIDGE, "T_NAME_WEAPON_FRIDGE", 20, 1, "icon_weapon_fridge", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Fridge", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.SMELLY_BOOT, "T_NAME_WEAPON_SHOE", 15, 1, "icon_weapon_shoe", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Shoe", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.SQUIRREL, "T_NAME_WEAPON_SQUIRREL", 25, 1, "icon_weapon_squirrel", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Squirrel", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.NUKE, "T_NAME_WEAPON_NUKE", 50, 1, "icon_weapon_nuke", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Nuke", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.SEXYFISH, "T_NAME_WEAPON_SEXYFISH", 40, 1, "icon_weapon_sexyfish", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Sexyfish", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.CAMERA, "T_NAME_WEAPON_POLAROID", 15, 1, "icon_weapon_camera", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Camera", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.TOASTER, "T_NAME_WEAPON_TOASTER", 30, 1, "icon_weapon_toaster", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Toaster", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.JUMPINGJACK, "T_NAME_WEAPON_JACKINTHEBOX", 30, 1, "icon_weapon_jumpingjack", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Jack", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.MINIGUN, "T_NAME_WEAPON_MINIGUN", 35, 1, "icon_weapon_minigun", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Minigun", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.CAT, "T_NAME_WEAPON_CAT", 40, 1, "icon_weapon_crazycat", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_CrazyCat", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.SUBMARINE, "T_NAME_WEAPON_SUBMARINE", 40, 1, "icon_weapon_minisub", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_Minisub", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WeaponID.SUSHI_BOMB, "T_NAME_WEAPON_SUSHIBOMB", 35, 1, "icon_weapon_sushibomb", false, true, ItemConfigurations.ItemPoolID.NONE, text + "SHOPITEM_SushiBomb", 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Registers exactly one config for each figurehead, starboard and stern ID below its block's
	/// MAX (18, 16 and 12 entries), plus UNKOWN. Entries are listed by ascending tenth argument
	/// rather than enum order. Within each slot the third argument never decreases along the list:
	/// figureheads 1500 to 30000, starboards 700 to 15000, sterns 1200 to 25000.
	/// </summary>
	private void CreateBoatCustomizations()
	{
		// Every figurehead carries Trophy.SILVER and RewardState.CUP_TROPHY_SILVER. The pool set
		// for that state contains a BOAT_CUSTOMIZATION pool, which is the pool ID all these
		// entries use.
		ItemConfig ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_TEDDY, "T_ITEM_BOAT_FIGUREHEAD", 1500, 1, "figh_teddy_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 2, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_TOYROBOT, "T_ITEM_BOAT_FIGUREHEAD", 3000, 1, "figh_toyrobot_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 4, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_MEGAPHONE, "T_ITEM_BOAT_FIGUREHEAD", 3000, 1, "figh_megaphone_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 13, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_SHISA, "T_ITEM_BOAT_FIGUREHEAD", 3000, 1, "figh_shisa_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 16, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_OCTOPUS, "T_ITEM_BOAT_FIGUREHEAD", 6000, 1, "figh_octopus_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 19, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_SHRUNKENHEADS, "T_ITEM_BOAT_FIGUREHEAD", 6000, 1, "figh_shrunkenheads_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 26, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_FATMERMAID, "T_ITEM_BOAT_FIGUREHEAD", 12000, 1, "figh_fatmermaid_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 32, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_RUBBERCHICKEN, "T_ITEM_BOAT_FIGUREHEAD", 12000, 1, "figh_rubberchicken_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 41, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_GOLDFISH, "T_ITEM_BOAT_FIGUREHEAD", 12000, 1, "figh_goldfish_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 51, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_DRAGONHEAD, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_dragonhead_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 62, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_PLAYMATE, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_playmate_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 74, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_CANNON, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_cannon_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 87, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_ELK, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_elk_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 99, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		// The last five figureheads share 100 as the tenth argument, so their order among
		// themselves carries no ranking in that value.
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_HIPHOPPER, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_hiphopper_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_METALER, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_metaler_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_REAPER, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_reaper_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_REDNECK, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_redneck_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.FIGUREHEAD_SCHOOLGIRL, "T_ITEM_BOAT_FIGUREHEAD", 30000, 1, "figh_schoolgirl_animtype0", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		// Starboard entries are tied to RewardState.QUEST. Their trophy rises with the tenth
		// argument: NONE at 0, BRONZE from 1 to 8, SILVER from 14 to 22 and GOLD from 26 to 46.
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_ANCHORMETAL, "T_ITEM_BOAT_STARBOARD", 700, 1, "starb_anchormetal_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_WREATH, "T_ITEM_BOAT_STARBOARD", 700, 1, "starb_wreath_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 1, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_ANCHORGIRLY, "T_ITEM_BOAT_STARBOARD", 1500, 1, "starb_anchorgirly_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 3, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_TIRE, "T_ITEM_BOAT_STARBOARD", 1500, 1, "starb_tire_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 6, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_ANCHORCANDY, "T_ITEM_BOAT_STARBOARD", 3000, 1, "starb_anchorcandy_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 8, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_DICE, "T_ITEM_BOAT_STARBOARD", 3000, 1, "starb_dice_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 14, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_XMASLIGHTS, "T_ITEM_BOAT_STARBOARD", 3000, 1, "starb_xmaslights_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 16, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_FLOWERPOT, "T_ITEM_BOAT_STARBOARD", 3000, 1, "starb_flowerpot_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 18, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_LADDER, "T_ITEM_BOAT_STARBOARD", 6000, 1, "starb_ladder_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 22, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_ANCHORCRYSTAL, "T_ITEM_BOAT_STARBOARD", 6000, 1, "starb_anchorcrystal_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 26, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_ANCHORBONES, "T_ITEM_BOAT_STARBOARD", 6000, 1, "starb_anchorbones_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 28, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_STEERINGWHEEL, "T_ITEM_BOAT_STARBOARD", 6000, 1, "starb_steeringwheel_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 32, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_OAR, "T_ITEM_BOAT_STARBOARD", 15000, 1, "starb_oar_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 36, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_BARBEDWIRE, "T_ITEM_BOAT_STARBOARD", 15000, 1, "starb_barbedwire_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 42, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_CANNON, "T_ITEM_BOAT_STARBOARD", 15000, 1, "starb_cannon_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 44, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STARBOARD_CONTROLERS, "T_ITEM_BOAT_STARBOARD", 15000, 1, "starb_controlers_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 46, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		// Stern entries are tied to RewardState.SLOT_MACHINE. Their trophy rises the same way:
		// BRONZE from 0 to 6, SILVER from 9 to 24 and GOLD from 36 to 60.
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_CROWN, "T_ITEM_BOAT_STERN", 1200, 1, "stern_crown_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 0, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_TAILS, "T_ITEM_BOAT_STERN", 2500, 1, "stern_tails_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 0, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_BANANAS, "T_ITEM_BOAT_STERN", 2500, 1, "stern_bananas_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 3, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_MELON, "T_ITEM_BOAT_STERN", 2500, 1, "stern_melon_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 6, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_LANTERN, "T_ITEM_BOAT_STERN", 5000, 1, "stern_lantern_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 9, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_UNDERPANTS, "T_ITEM_BOAT_STERN", 5000, 1, "stern_underpants_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 12, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_GUITAR, "T_ITEM_BOAT_STERN", 5000, 1, "stern_guitar_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 15, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_LAMP, "T_ITEM_BOAT_STERN", 5000, 1, "stern_lamp_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 20, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_FAIRY, "T_ITEM_BOAT_STERN", 10000, 1, "stern_fairy_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 24, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_CAGEFISH, "T_ITEM_BOAT_STERN", 10000, 1, "stern_cagefish_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 36, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_PARROT, "T_ITEM_BOAT_STERN", 25000, 1, "stern_parrot_animtype2", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 46, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatCustomization.STERN_DRAGON, "T_ITEM_BOAT_STERN", 25000, 1, "stern_dragon_animtype1", true, false, ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, null, 60, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		// Catch-all entry keyed by UNKOWN (100000), outside every block. Unlike the real
		// customizations, it uses ItemPoolID.NONE, RewardState.NONE and -1 as its tenth argument.
		// Its boolean pair is true, true, like HAT_1, BATHTUB and REDNECK.
		ic = ItemConfig.CreateItemConfig(BoatCustomization.UNKOWN, "UNKOWN", 25, 1, "hud_scrolling_nothing", true, true, ItemConfigurations.ItemPoolID.NONE, null, -1, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Follows the boat pattern. Every glasses, hat and beard ID below its MAX is registered once
	/// (19, 22 and 16 entries), listed by ascending tenth argument. Glasses are tied to QUEST, hats
	/// to CUP_TROPHY_SILVER, and beard IDs (label key T_ITEM_CHAR_MASK) to SLOT_MACHINE. All three
	/// states have a CHARACTER_CUSTOMIZATION pool.
	/// </summary>
	private void CreateCharCustomizations()
	{
		// Glasses go from 700 to 15000 in the third argument and from 0 to 60 in the tenth, with
		// the trophy moving from BRONZE through SILVER to GOLD along the list.
		ItemConfig ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_15, "T_ITEM_CHAR_GLASSES", 700, 1, "glasses_sixties", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 0, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_3, "T_ITEM_CHAR_GLASSES", 700, 1, "glasses_consti", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 2, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_13, "T_ITEM_CHAR_GLASSES", 1500, 1, "glasses_nerd", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 2, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_11, "T_ITEM_CHAR_GLASSES", 1500, 1, "glasses_morpheus", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 4, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_12, "T_ITEM_CHAR_GLASSES", 1500, 1, "glasses_neon", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 4, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_17, "T_ITEM_CHAR_GLASSES", 3000, 1, "glasses_terminator", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 4, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_2, "T_ITEM_CHAR_GLASSES", 3000, 1, "glasses_2015", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 8, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_7, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_facets", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 8, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_6, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_eyepatch", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 8, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_16, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_stars", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 16, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_5, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_edna", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 16, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_8, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_hearts", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 16, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_10, "T_ITEM_CHAR_GLASSES", 6000, 1, "glasses_zorro", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 24, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_9, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_hypno", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 24, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_14, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_pilot", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 34, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_1, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_3d", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 34, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_4, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_dork", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 54, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_19, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_scouter", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 56, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.GLASSES_18, "T_ITEM_CHAR_GLASSES", 15000, 1, "glasses_nightgoggles", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 60, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.QUEST);
		AddItemConfig(ic);
		// HAT_1 is the only customization with 0 as its third argument, Trophy.NONE and the true,
		// true pair. The other hats take 1500 to 30000 and Trophy.SILVER.
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_1, "T_ITEM_CHAR_HAT", 0, 1, "hat_redneck", true, true, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_11, "T_ITEM_CHAR_HAT", 1500, 1, "hat_hiphop", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 6, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_6, "T_ITEM_CHAR_HAT", 3000, 1, "hat_sombrero", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 12, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_18, "T_ITEM_CHAR_HAT", 3000, 1, "hat_bobblehat", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 14, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_10, "T_ITEM_CHAR_HAT", 3000, 1, "hat_witch", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 18, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_22, "T_ITEM_CHAR_HAT", 6000, 1, "hat_strawhat", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 22, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_13, "T_ITEM_CHAR_HAT", 6000, 1, "hat_pilot", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 24, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_5, "T_ITEM_CHAR_HAT", 6000, 1, "hat_santa", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 30, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_2, "T_ITEM_CHAR_HAT", 6000, 1, "hat_ladybug", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 36, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_8, "T_ITEM_CHAR_HAT", 6000, 1, "hat_trapper", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 42, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_20, "T_ITEM_CHAR_HAT", 12000, 1, "hat_panda", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 50, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_15, "T_ITEM_CHAR_HAT", 12000, 1, "hat_rasta", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 52, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_17, "T_ITEM_CHAR_HAT", 12000, 1, "hat_russian", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 54, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_7, "T_ITEM_CHAR_HAT", 12000, 1, "hat_tophat", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 60, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_4, "T_ITEM_CHAR_HAT", 12000, 1, "hat_hands", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 66, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_9, "T_ITEM_CHAR_HAT", 30000, 1, "hat_viking", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 72, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_12, "T_ITEM_CHAR_HAT", 30000, 1, "hat_jester", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 78, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_16, "T_ITEM_CHAR_HAT", 30000, 1, "hat_robinhood", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 84, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_3, "T_ITEM_CHAR_HAT", 30000, 1, "hat_skull", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 90, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_19, "T_ITEM_CHAR_HAT", 30000, 1, "hat_japanarmy", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 92, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_14, "T_ITEM_CHAR_HAT", 30000, 1, "hat_pirate", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 96, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.HAT_21, "T_ITEM_CHAR_HAT", 30000, 1, "hat_samurai", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 100, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.CUP_TROPHY_SILVER);
		AddItemConfig(ic);
		// Beard IDs are labelled and iconed as face items. Their third argument climbs from 1200
		// to 25000, but the trophy does not rise strictly along the list: BEARD_13 at 26 carries
		// GOLD, while BEARD_8 at 29 carries SILVER.
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_11, "T_ITEM_CHAR_MASK", 1200, 1, "face_superstache", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 0, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_9, "T_ITEM_CHAR_MASK", 2500, 1, "face_pig_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 0, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_12, "T_ITEM_CHAR_MASK", 2500, 1, "face_twirly", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 4, LeagueManager.Trophy.BRONZE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_4, "T_ITEM_CHAR_MASK", 5000, 1, "face_clown_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 13, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_10, "T_ITEM_CHAR_MASK", 5000, 1, "face_santa", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 19, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_2, "T_ITEM_CHAR_MASK", 10000, 1, "face_ape_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 23, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_13, "T_ITEM_CHAR_MASK", 10000, 1, "face_geisha_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 26, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_8, "T_ITEM_CHAR_MASK", 10000, 1, "face_mandarin", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 29, LeagueManager.Trophy.SILVER, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_5, "T_ITEM_CHAR_MASK", 10000, 1, "face_dwarf", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 37, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_3, "T_ITEM_CHAR_MASK", 10000, 1, "face_cannibal_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 47, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_1, "T_ITEM_CHAR_MASK", 25000, 1, "face_anon_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 57, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_6, "T_ITEM_CHAR_MASK", 25000, 1, "face_hockey_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 67, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_7, "T_ITEM_CHAR_MASK", 25000, 1, "face_zombie_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 77, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_14, "T_ITEM_CHAR_MASK", 25000, 1, "face_kabuki_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 79, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_16, "T_ITEM_CHAR_MASK", 25000, 1, "face_mouthpiece_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 84, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.BEARD_15, "T_ITEM_CHAR_MASK", 25000, 1, "face_samurai_nonose", true, false, ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, null, 90, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		// Its number, 100000, equals the boat UNKOWN. If the two keys compared equal,
		// AddItemConfig would log this entry as a duplicate and keep the boat one. Its numbers
		// also differ from the boat UNKOWN: 0, 0 here against 25, 1.
		ic = ItemConfig.CreateItemConfig(CharacterCustomization.UNKOWN, "UNKOWN", 0, 0, "hud_scrolling_nothing", true, true, ItemConfigurations.ItemPoolID.NONE, null, -1, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Registers all 28 collection entries with 0 as the third and tenth arguments, Trophy.NONE,
	/// the true, false pair and RewardState.SLOT_MACHINE. Each icon name is catch_ plus a category
	/// plus the enum name in lower case, for example catch_relic_grail for GRAIL.
	/// </summary>
	private void CreateWallOfFameCollection()
	{
		// Label keys do not always repeat the enum name. ORANGE uses T_CATCH_FISH_TROPICALFISH,
		// and further down TRIDENT uses T_CATCH_RELIC_NEPTUNEFORK, so lookups by label and by ID
		// are not interchangeable.
		ItemConfig ic = ItemConfig.CreateItemConfig(WallOfFameCollection.BASS, "T_CATCH_FISH_BASS", 0, 1, "catch_fish_bass", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.CAVEFISH, "T_CATCH_FISH_CAVEFISH", 0, 1, "catch_fish_cavefish", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.TROUT, "T_CATCH_FISH_TROUT", 0, 1, "catch_fish_trout", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.ORANGE, "T_CATCH_FISH_TROPICALFISH", 0, 1, "catch_fish_orange", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PIRANHA, "T_CATCH_FISH_PIRANHA", 0, 1, "catch_fish_piranha", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.RAINBOW, "T_CATCH_FISH_RAINBOWFISH", 0, 1, "catch_fish_rainbow", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.SALMON, "T_CATCH_FISH_SALMON", 0, 1, "catch_fish_salmon", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.SHARK, "T_CATCH_FISH_SHARK", 0, 1, "catch_fish_shark", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.ALIEN, "T_CATCH_RELIC_ROSWELLALIEN", 0, 1, "catch_relic_alien", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.CUISINE, "T_CATCH_RELIC_MENUCARD", 0, 1, "catch_relic_cuisine", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.DECLARATION, "T_CATCH_RELIC_DECLARATION", 0, 1, "catch_relic_declaration", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.EXCALIBUR, "T_CATCH_RELIC_EXCALIBUR", 0, 1, "catch_relic_excalibur", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.GRAIL, "T_CATCH_RELIC_HOLYGRAIL", 0, 1, "catch_relic_grail", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.MINE, "T_CATCH_RELIC_MINE", 0, 1, "catch_relic_mine", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.MONALISA, "T_CATCH_RELIC_MONALISA", 0, 1, "catch_relic_monalisa", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PANDORA, "T_CATCH_RELIC_PANDORASBOX", 0, 1, "catch_relic_pandora", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.SKULL, "T_CATCH_RELIC_CRYSTALSKULL", 0, 1, "catch_relic_skull", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.TRIDENT, "T_CATCH_RELIC_NEPTUNEFORK", 0, 1, "catch_relic_trident", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.BONES, "T_CATCH_TRASH_FISHBONES", 0, 1, "catch_trash_bones", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.DIAPER, "T_CATCH_TRASH_DIAPER", 0, 1, "catch_trash_diaper", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.HAM, "T_CATCH_TRASH_HAM", 0, 1, "catch_trash_ham", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PAN, "T_CATCH_TRASH_PAN", 0, 1, "catch_trash_pan", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PAPER, "T_CATCH_TRASH_TOILETPAPER", 0, 1, "catch_trash_paper", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PEEL, "T_CATCH_TRASH_BANANA", 0, 1, "catch_trash_peel", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.PHONE, "T_CATCH_TRASH_MOBILEDEVICE", 0, 1, "catch_trash_phone", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.RING, "T_CATCH_TRASH_WEDDINGBAND", 0, 1, "catch_trash_ring", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.SARDINES, "T_CATCH_TRASH_SARDINECAN", 0, 1, "catch_trash_sardines", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(WallOfFameCollection.SOCKS, "T_CATCH_TRASH_OLDSOCKS", 0, 1, "catch_trash_socks", true, false, ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.SLOT_MACHINE);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Registers the boats in BOATS_POOL. The first twelve step the third argument from 0 (BATHTUB)
	/// to 200000 and the tenth from 0 to 50, with Trophy.GOLD and CUP_TROPHY_GOLD. That state is
	/// the only one whose pool set contains BOATS_POOL.
	/// </summary>
	private void CreateBoatItem()
	{
		// BATHTUB is the only boat with 0 as its third argument and the true, true pair; every
		// later boat uses true, false.
		ItemConfig ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.BATHTUB, "T_NAME_BOAT_BATHTUB", 0, 1, "icon_boat_bathtub", true, true, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 0, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.BED, "T_NAME_BOAT_BEDBOAT", 5000, 1, "icon_boat_bedbaot", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 1, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.YACHT, "T_NAME_BOAT_YACHT", 20000, 1, "icon_boat_yacht", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 5, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.SEASHELLBOAT, "T_NAME_BOAT_SHELLSHIP", 40000, 1, "icon_boat_shellboat", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 10, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.ICEBREAKER, "T_NAME_BOAT_ICEBREAKER", 60000, 1, "icon_boat_icebreaker", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 15, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.VIKINGSHIP, "T_NAME_BOAT_VIKINGSHIP", 80000, 1, "icon_boat_vikingship", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 20, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.JUNKSHIP, "T_NAME_BOAT_JUNK", 100000, 1, "icon_boat_junkship", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 25, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.HOUSEBOAT, "T_NAME_BOAT_HOUSEBOAT", 125000, 1, "icon_boat_houseboat", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 30, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.BIKEBOAT, "T_NAME_BOAT_CHOPPERSHIP", 140000, 1, "icon_boat_bikeboat", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 35, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.REAPERSHIP, "T_NAME_BOAT_BONEBOAT", 160000, 1, "icon_boat_vesselofsouls", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 40, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.GHOSTSHIP, "T_NAME_BOAT_GHOSTSHIP", 175000, 1, "icon_boat_ghostship", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 45, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.BATTLESHIP, "T_NAME_BOAT_BATTLESHIP", 200000, 1, "icon_boat_battleship", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, 50, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		// The last three boats break the pattern. They take negative third arguments (-1, -3 and
		// -2, all distinct), -1 as the tenth, Trophy.NONE and IN_APP_PURCHASE_SPECIAL_OFFER, a
		// state with no pool set.
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.ANGELBOAT, "T_NAME_BOAT_ANGELDUST", -1, 1, "icon_boat_angelboat", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, -1, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.ZEPPELIN_STEAMPUNK, "T_NAME_BOAT_STEAMPUNK", -3, 1, "icon_boat_steampunk", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, -1, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(BoatConfig.BoatID.UDSSR_SUBMARINE, "T_NAME_BOAT_SUBMARINE", -2, 1, "icon_boat_submarine", true, false, ItemConfigurations.ItemPoolID.BOATS_POOL, null, -1, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.IN_APP_PURCHASE_SPECIAL_OFFER);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Five characters in CHARACTERS_POOL, all tied to CUP_TROPHY_GOLD, whose pool set contains
	/// that pool. REDNECK is first with 0 and the true, true pair. The rest rise from 10000 to
	/// 250000 in the third argument and from 2 to 60 in the tenth.
	/// </summary>
	private void CreateCharacterItem()
	{
		ItemConfig ic = ItemConfig.CreateItemConfig(CharacterConfig.CharacterID.REDNECK, "T_NAME_CHAR_REDNECK", 0, 1, "charunlocked_redneck", true, true, ItemConfigurations.ItemPoolID.CHARACTERS_POOL, null, 0, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterConfig.CharacterID.SCHOOLGIRL, "T_NAME_CHAR_SCHOOLGIRL", 10000, 1, "charunlocked_schoolgirl", true, false, ItemConfigurations.ItemPoolID.CHARACTERS_POOL, null, 2, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterConfig.CharacterID.METALER, "T_NAME_CHAR_METALER", 80000, 1, "charunlocked_metaler", true, false, ItemConfigurations.ItemPoolID.CHARACTERS_POOL, null, 20, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		// The label key for HIPHOPPER is T_NAME_CHAR_GANGSTER, so the ID and the label key differ
		// here.
		ic = ItemConfig.CreateItemConfig(CharacterConfig.CharacterID.HIPHOPPER, "T_NAME_CHAR_GANGSTER", 130000, 1, "charunlocked_hiphopper", true, false, ItemConfigurations.ItemPoolID.CHARACTERS_POOL, null, 32, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CharacterConfig.CharacterID.REAPER, "T_NAME_CHAR_REAPER", 250000, 1, "charunlocked_reaper", true, false, ItemConfigurations.ItemPoolID.CHARACTERS_POOL, null, 60, LeagueManager.Trophy.GOLD, ItemConfigurations.RewardState.CUP_TROPHY_GOLD);
		AddItemConfig(ic);
	}

	/// <summary>
	/// The single special-loot entry, keyed by a LootObjectBase.SpecialLootType value. Like the
	/// weapons, it uses ItemPoolID.NONE, RewardState.NONE and the false, true pair.
	/// </summary>
	private void CreateSpecialLoot()
	{
		ItemConfig ic = ItemConfig.CreateItemConfig(LootObjectBase.SpecialLootType.REPAIR_KIT, "T_LOOTOBJECT_REPAIRKIT", 0, 1, "icon_special_repair", false, true, ItemConfigurations.ItemPoolID.NONE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.NONE);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Coin packages pass their amount as label text and as the third and fourth arguments; COIN_50
	/// gets "50", 50, 50. Dollar packages derive all three from num2: label num2.ToString(), third
	/// num2 * 100, fourth num2. Every entry here uses GLOBAL_REWARD, which has no pool set.
	/// </summary>
	private void CreateCoinAndDollarPackages()
	{
		string value = Language.Get("T_PRICE_COIN");
		// The icon name "coin" is shared by both coin packages, and "dollar" by every dollar and
		// mega package below, so the icon is looked up once per entry.
		ItemConfig ic = ItemConfig.CreateItemConfig(CoinPackage.COIN_25, "25", 25, 25, "coin", false, true, ItemConfigurations.ItemPoolID.COIN_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		ic = ItemConfig.CreateItemConfig(CoinPackage.COIN_50, "50", 50, 50, "coin", false, true, ItemConfigurations.ItemPoolID.COIN_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		string value2 = Language.Get("T_PRICE_DOLLAR");
		// num scales every dollar and mega package at once, and with num = 1 each num2 equals its
		// multiplier. Setting num to 2 would give DOLLAR_3 "6", 600, 6, while the enum name stays
		// DOLLAR_3.
		int num = 1;
		int num2 = num;
		// Worked values: DOLLAR_1 gets "1", 100, 1. Further down, DOLLAR_15 gets num2 = 15 × 1,
		// giving "15", 1500, 15.
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_1, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 2 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_2, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 3 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_3, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 4 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_4, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 5 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_5, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 6 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_6, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		// The multiplier skips 7 here, so DOLLAR_8, enum value 6, gets "8", 800, 8.
		num2 = 8 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_8, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 10 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_10, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 15 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_15, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 25 * num;
		ic = ItemConfig.CreateItemConfig(DollarPackage.DOLLAR_25, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		// Mega packages reuse the multipliers 3 to 6, so DOLLAR_MEGA_1 gets the same "3", 300, 3
		// as DOLLAR_3. Only the enum type and ItemPoolID.MEGA_DOLLAR_PACKAGE tell the two apart.
		num2 = 3 * num;
		ic = ItemConfig.CreateItemConfig(DollarMegaPackage.DOLLAR_MEGA_1, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 4 * num;
		ic = ItemConfig.CreateItemConfig(DollarMegaPackage.DOLLAR_MEGA_2, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 5 * num;
		ic = ItemConfig.CreateItemConfig(DollarMegaPackage.DOLLAR_MEGA_3, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
		num2 = 6 * num;
		ic = ItemConfig.CreateItemConfig(DollarMegaPackage.DOLLAR_MEGA_4, num2.ToString(), num2 * 100, num2, "dollar", false, true, ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE, null, 0, LeagueManager.Trophy.NONE, ItemConfigurations.RewardState.GLOBAL_REWARD);
		AddItemConfig(ic);
	}

	/// <summary>
	/// Allocates a new outer table each time, which lets CreateItemPools call this again. Each
	/// helper adds its states with Dictionary.Add, which throws ArgumentException if a state is
	/// already present. None of these helpers catches that, unlike AddItemConfig.
	/// </summary>
	private void CreateItemPoolData()
	{
		itemPoolDataDict = new Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>>();
		CreateSlotMachinePoolData();
		CreateSideMissionPoolData();
		CreateDailyRewardPoolData();
		CreateCupPromotionPoolData();
		CreateConsolationPrizePoolData();
	}

	/// <summary>
	/// Five pools for SLOT_MACHINE. Because each pool is added under its own id, two pools with the
	/// same ItemPoolID in one state would make Add throw. The configs built with COIN_PACKAGE are
	/// COIN_25 and COIN_50.
	/// </summary>
	private void CreateSlotMachinePoolData()
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		ItemPool itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.COIN_PACKAGE, 0, 0, 50, 50, 75f, 50f, 5f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 0, 0, 200, 0, 0.2f, 0.2f, 10f);
		dictionary.Add(itemPool.id, itemPool);
		// The two customization pools here pass 1 as the second argument and 25000 as the fourth.
		// The QUEST set passes 2 and 15000 for the same pool IDs, and the cup sets pass 0 and
		// 30000.
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, 1, 0, 25000, 0, 100f, 10f, 10f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, 1, 0, 25000, 0, 100f, 10f, 10f);
		dictionary.Add(itemPool.id, itemPool);
		// MEGA_DOLLAR_PACKAGE appears only in this state's set. It passes 0 as its last argument,
		// the only pool in this set to do so.
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE, 0, 0, 1000, 300, 0.1f, 0.1f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.SLOT_MACHINE, dictionary);
	}

	/// <summary>
	/// Three pools for QUEST: one dollar pool and the two customization pools. Glasses and
	/// starboard items carry RewardState.QUEST.
	/// </summary>
	private void CreateSideMissionPoolData()
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		// Dollar pool for QUEST, with 500 as the fourth argument and 50, 50, 0 as its float
		// arguments.
		ItemPool itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 0, 0, 500, 0, 50f, 50f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, 2, 0, 15000, 0, 100f, 25f, 25f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, 2, 0, 15000, 0, 100f, 25f, 25f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.QUEST, dictionary);
	}

	/// <summary>
	/// Registers DAILY_REWARD with an empty pool set, so GetItemPoolDict returns an empty
	/// dictionary for it rather than null.
	/// </summary>
	private void CreateDailyRewardPoolData()
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> value = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		itemPoolDataDict.Add(ItemConfigurations.RewardState.DAILY_REWARD, value);
	}

	/// <summary>
	/// Builds the three trophy tiers in turn: gold with five pools, silver with three and bronze
	/// with one. Only gold includes BOATS_POOL and CHARACTERS_POOL. DOLLAR_PACKAGE appears in every
	/// tier, passing 2500, 1500 and 1000 as both its fourth and fifth arguments.
	/// </summary>
	private void CreateCupPromotionPoolData()
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		// BOATS_POOL and CHARACTERS_POOL pass 500000 as the fourth argument, the largest value in
		// any pool here.
		ItemPool itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.BOATS_POOL, 0, 0, 500000, 0, 100f, 100f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.CHARACTERS_POOL, 0, 0, 500000, 0, 100f, 100f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 0, 0, 2500, 2500, 0.1f, 0.1f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		// In the gold set the customization pools pass 10, 10 as their first two floats; the
		// silver set passes 100, 100 for the same pool IDs.
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, 0, 0, 30000, 0, 10f, 10f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, 0, 0, 30000, 0, 10f, 10f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.CUP_TROPHY_GOLD, dictionary);
		// A new dictionary is needed before reuse. Add stores the reference, so refilling the old
		// one would change the gold set, and adding its existing BOAT_CUSTOMIZATION key again
		// would make Add throw.
		dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION, 0, 0, 30000, 0, 100f, 100f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION, 0, 0, 30000, 0, 100f, 100f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 0, 0, 1500, 1500, 0.1f, 0.1f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.CUP_TROPHY_SILVER, dictionary);
		// Fresh dictionary again, for the same reason, before the bronze set is filled.
		dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		// Bronze gets only a dollar pool, with 1000, 1000 and 100, 100, 0.
		itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE, 0, 0, 1000, 1000, 100f, 100f, 0f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.CUP_TROPHY_BRONZE, dictionary);
	}

	/// <summary>
	/// A single COIN_PACKAGE pool for MULTIPLAYER_CONSOLATION_PRIZE. It differs from the
	/// slot-machine coin pool only in its numbers: fourth argument 0 against 50, and floats 100,
	/// 75, 0.1 against 75, 50, 5.
	/// </summary>
	private void CreateConsolationPrizePoolData()
	{
		Dictionary<ItemConfigurations.ItemPoolID, ItemPool> dictionary = new Dictionary<ItemConfigurations.ItemPoolID, ItemPool>();
		ItemPool itemPool = ItemPool.CreatItemPool(ItemConfigurations.ItemPoolID.COIN_PACKAGE, 0, 0, 50, 0, 100f, 75f, 0.1f);
		dictionary.Add(itemPool.id, itemPool);
		itemPoolDataDict.Add(ItemConfigurations.RewardState.MULTIPLAYER_CONSOLATION_PRIZE, dictionary);
	}
}
