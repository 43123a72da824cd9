/*
 * Picks reward items for a reward state by filtering each item pool's configs, drawing a pool by
 * weighted chance and then drawing an item uniformly from that pool. Init loads the sprite prefab,
 * reads the profile's item save data and builds the item configurations. Those configurations
 * supply the item dictionary keyed by item ID objects and one pool dictionary per reward state.
 * AssembleReward, OnItemWon, DecreasePoolLastItemWonCount and ResetPoolAfterLeaguePromotion all
 * change the same shared ItemPool objects, so cooldowns, per-cup counts and win chances carry over
 * between calls. Unlocks are written to save data before the static unlock event is raised.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : Singleton<ItemManager> 
{
    /// <summary>
    /// Raised by SendMessageItemUnlocked after the unlock and new-item flags are saved; it is
    /// static, so subscribers need no instance.
    /// </summary>
    public delegate void OnItemUnlocked(ItemConfig itemConfig);
    public static event OnItemUnlocked EventOnItemUnlocked;

    public delegate void OnNewItemWasVisible(ItemConfig itemConfig);
    /// <summary>
    /// Raised by SendEventNewItemDisabled, optionally after clearing the item's new flag in save
    /// data.
    /// </summary>
    public static event OnNewItemWasVisible EventOnNewItemDisabled;

    /// <summary>
    /// Keyed by item ID objects; AssembleItemConfigList looks items up with boxed values of each
    /// pool's enum type.
    /// </summary>
    private Dictionary<object, ItemConfig> itemConfigDict;

    private ItemConfigurations itemConfigurations;
    private ItemSaveData itemSaveData;

    private bool debugOn = false;
    private int winIndex = 0;

    /// <summary>
    /// Scratch map rebuilt by every AssembleReward call. It holds only the pools that passed the
    /// filters and produced at least one candidate, each with its candidate list.
    /// </summary>
    private Dictionary<ItemConfigurations.ItemPoolID, List<ItemConfig>> rewardAssemblyDict = new Dictionary<ItemConfigurations.ItemPoolID, List<ItemConfig>>();

    private void Awake(){
        Init();
    }

    private void Init(){

        // The sprite component must exist before CreateItemConfiguration, which receives it. The
        // spawned object is parented to the manager, so it is destroyed along with it.
        GameObject itemSpritesPrefab = Resources.Load<GameObject>("Prefabs/Global/ItemSprites");
        GameObject itemsSpritesSPAWN = (GameObject)Instantiate(itemSpritesPrefab);
        ItemSprites itemSprites = itemsSpritesSPAWN.GetComponent<ItemSprites>();
        itemSprites.transform.parent = this.transform;

        itemSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;
        itemConfigurations = ItemConfigurations.CreateItemConfiguration( itemSprites );
        itemConfigDict = itemConfigurations.GetItemConfigDict();

        // Runs only when debugOn is set: ten slot-machine draws, each followed by logging the pool
        // chances, ticking cooldowns and clearing per-cup counts, all of which change the live
        // pool state.
        if (debugOn){
            for (int i = 0; i < 10; i++)
            {
                AssembleReward( ItemConfigurations.RewardState.SLOT_MACHINE );
                ShowDebug();
                DecreasePoolLastItemWonCount();
                ResetPoolAfterLeaguePromotion();
            }
        }
    }

    /// <summary>
    /// Returns null rather than throwing when the ID is absent.
    /// </summary>
    public ItemConfig GetItemConfig(object itemID){
        ItemConfig itemConfig;
        bool itemConfigFound = itemConfigDict.TryGetValue(itemID, out itemConfig);
        if (itemConfigFound) return itemConfig;
        else return null;
    }

    /// <summary>
    /// Returns the shared dictionary itself, so any change a caller makes affects all lookups here.
    /// </summary>
    public Dictionary<object, ItemConfig> GetAllItemConfigs()
    {
        return itemConfigDict;
    }

    //Dividing Reward items into different pools

    public ItemConfig AssembleReward(ItemConfigurations.RewardState state, bool itemWon = true)
    {
        // Works in three passes. First it builds a candidate list for each eligible pool, then it
        // sums the win chances of the pools that produced candidates, then it walks those pools
        // adding up chances until the running sum reaches a random point. For example, chances 0.5
        // and 0.3 give a total of 0.8; a Random.value of 0.5 gives a point of 0.4, which the first
        // pool already covers.
        Dictionary<ItemConfigurations.ItemPoolID, ItemPool> itemPoolDict = itemConfigurations.GetItemPoolDict(state);
            
        // Stars matter only for slot-machine rewards; other states keep 1 but never use it,
        // because IsPoolAllowed is skipped for them.
        int starValue = 1;
        bool fromSlotMachine = state == ItemConfigurations.RewardState.SLOT_MACHINE;
        if (fromSlotMachine)
        {
            starValue = Singleton<LeagueManager>.SharedInstance().currentLevelStars;
        }

        List<ItemConfig> itemList = null;
        rewardAssemblyDict.Clear();
        
        // Pools on cooldown or at their per-cup cap are skipped before any of their items are
        // examined.
        foreach (var itemPool in itemPoolDict)
        {
            ItemPool itemPoolValue = itemPool.Value;
            bool poolAllowed = true;

            if (fromSlotMachine)
            {
                poolAllowed = IsPoolAllowed(starValue, itemPool.Key);
            }
            
            // only add items to the list if the pool is free (within the cup / league)
            if (itemPoolValue.CanAddToList() && poolAllowed)
            {
                itemList = new List<ItemConfig>();

                // Each pool scans its own enum type; the second argument is an exclusive upper
                // bound on the integer values tried, starting at 0.
                switch (itemPool.Key)
                {
                    case ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION:
                        AssembleItemConfigList<ItemConfigurations.BoatCustomization>(itemList, 2013, itemPoolValue, state);
                        break;

                    case ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION:
                        AssembleItemConfigList<ItemConfigurations.CharacterCustomization>(itemList, 2017, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.WALL_OF_FAME_COLLECTION:
                        AssembleItemConfigList<ItemConfigurations.WallOfFameCollection>(itemList, 28, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE:
                        AssembleItemConfigList<ItemConfigurations.DollarPackage>(itemList, 10, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.COIN_PACKAGE:
                        AssembleItemConfigList<ItemConfigurations.CoinPackage>(itemList, 2, itemPoolValue, state);
                        break;

                    case ItemConfigurations.ItemPoolID.LEVEL_POOL:
                        AssembleItemConfigList<LevelConfigurations.LevelID>(itemList, 32, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.BOATS_POOL:
                        AssembleItemConfigList<BoatConfig.BoatID>(itemList, 15, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.CHARACTERS_POOL:
                        AssembleItemConfigList<CharacterConfig.CharacterID>(itemList, 5, itemPoolValue, state);
                        break;
                    
                    case ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE:
                        AssembleItemConfigList<ItemConfigurations.DollarMegaPackage>(itemList, 4, itemPoolValue, state);
                        break;
                    // An unknown pool ID leaves its list empty, so the pool is dropped below
                    // rather than breaking the draw.
                    default:
                        Debug.LogError("ItemManager::AssembleReward, Pool id not in switch case! ItemPoolID " + itemPool.Key);
                        break;
                }

                // Pools with no candidates are left out, so they add no weight to the draw.
                if (itemList != null && itemList.Count > 0)
                {
                    rewardAssemblyDict.Add( itemPool.Key, itemList );
                }
            }
            
        }
        
        //Calculate total winChances
        float totalWinChances = 0;
        // GetCurrentWinChance may reset a non-positive chance to the pool's maximum, so summing
        // here can change pool state.
        foreach(ItemConfigurations.ItemPoolID key in rewardAssemblyDict.Keys)
        {
            ItemPool itemPool = null;
            if (itemPoolDict.TryGetValue(key, out itemPool))
            {
                totalWinChances += itemPool.GetCurrentWinChance();
            }
           
        }
        
        //Percentage drop
        float currentTotalWinChances = 0;
        // Both loops walk the unchanged rewardAssemblyDict, so they visit the pools in the same
        // order and the running sums line up.
        float probabilityValue = Random.value * totalWinChances;
        ItemConfig itemConfig = null;
        foreach(ItemConfigurations.ItemPoolID key in rewardAssemblyDict.Keys)
        {
            ItemPool itemPool = null;
            if (itemPoolDict.TryGetValue(key, out itemPool))
            {
                currentTotalWinChances += itemPool.GetCurrentWinChance();

                // Random.value can be exactly 1, which makes the point equal the total; the
                // inclusive comparison lets the last pool catch that case.
                if (probabilityValue <= currentTotalWinChances)
                {
                    List<ItemConfig> itemConfigList = null;
                    bool hasID = rewardAssemblyDict.TryGetValue(key, out itemConfigList);
                    
                    if (hasID && itemConfigList.Count > 0)
                    {
                        // Integer Random.Range excludes its upper bound, so the index always stays
                        // inside the list.
                        int randomValue = Random.Range(0, itemConfigList.Count);
                        itemConfig = itemConfigList[randomValue];

                        // A real win starts the pool's cooldown, lowers its chance and counts the
                        // item against the cup cap. Items unlocked by default are not announced as
                        // unlocks.
                        if (itemWon)
                        {
                            itemPool.OnItemWon();
                            if (!itemConfig.unlockedByDefault)
                            {
                                SendMessageItemUnlocked(itemConfig);
                            }
                        }
                        else
                        {
                            // A preview draw instead marks non-currency items as requested, which
                            // AssembleItemConfigList then excludes from later draws; dollar and
                            // coin packages stay repeatable.
                            if (!(itemConfig.itemID is ItemConfigurations.DollarPackage) && !(itemConfig.itemID is ItemConfigurations.CoinPackage))
                                itemConfig.isRequested = true;
                        }
                        return itemConfig;
                    }

                }
            }
        }
        // Reached when no pool had candidates, which gives a total of 0. The fallback changes no
        // pool and no unlock state.
        itemConfig = GetItemConfig(ItemConfigurations.DollarPackage.DOLLAR_1);

        return itemConfig;
    }

    private void AssembleItemConfigList<T>(List<ItemConfig> assemblyList, int maxCount, ItemPool ip, ItemConfigurations.RewardState rewardState)
    {

        // walk through all item enum owned by the object Type T to get the itemID and fetch the coresponding itemConfig from the dictionary
        for (int i = 0; i < maxCount; i++)
        {
            // Unboxing the int as T only works when T is an int-backed enum; gaps in its values
            // simply miss the lookup and are skipped.
            ItemConfig itemConfig = null;
            bool containts = itemConfigDict.TryGetValue((T)(object)i, out itemConfig);
            bool containsBase = false;

            if ( containts )
            {

                bool itemUnlocked = GetItemUnlocked( itemConfig.itemID );

                // Any cup trophy state accepts items whose main unlock state is any cup trophy
                // tier, so bronze, silver and gold rewards share one item set.
                if (rewardState == ItemConfigurations.RewardState.CUP_TROPHY_BRONZE ||
                    rewardState == ItemConfigurations.RewardState.CUP_TROPHY_SILVER ||
                    rewardState == ItemConfigurations.RewardState.CUP_TROPHY_GOLD)
                {
                    if (itemConfig.mainUnlockRewardState == ItemConfigurations.RewardState.CUP_TROPHY_BRONZE ||
                       itemConfig.mainUnlockRewardState == ItemConfigurations.RewardState.CUP_TROPHY_SILVER ||
                       itemConfig.mainUnlockRewardState == ItemConfigurations.RewardState.CUP_TROPHY_GOLD)
                    {
                        containsBase = true;
                    }
                }

                // Items tagged GLOBAL_REWARD are eligible in every reward state.
                if ( itemConfig.mainUnlockRewardState == rewardState
                    || itemConfig.mainUnlockRewardState == ItemConfigurations.RewardState.GLOBAL_REWARD ){
                    containsBase = true;
                }

                // An item is kept only if its price fits the pool's range, its trophy requirement
                // is met and it is not requested. The XOR keeps unique items only while they are
                // still locked, and non-unique items only once they are unlocked.
                if ( ip.CheckPoolPrice( itemConfig.priceInCents ) && CheckTrophy( itemConfig ) && containsBase && (itemConfig.unique ^ itemUnlocked) && itemConfig.isRequested == false)
                {
                    assemblyList.Add(itemConfig);
                }
            }
        }
    }

    public void OnItemWon( ItemConfig itemConfig, ItemConfigurations.RewardState state)
    {
        // Applies a win chosen outside AssembleReward. itemConfig.pool must be a key of this
        // state's pool dictionary, or the indexer throws KeyNotFoundException.
        Dictionary<ItemConfigurations.ItemPoolID, ItemPool> itemPoolDict = itemConfigurations.GetItemPoolDict( state );

        ItemPool itemPool = itemPoolDict[itemConfig.pool];
        itemPool.OnItemWon();

        if(!itemConfig.unlockedByDefault){
            SendMessageItemUnlocked( itemConfig );
        }
    }

    private bool CheckTrophy(ItemConfig itemConfig){

        // Counts the trophies of the required tier and every higher tier, so gold trophies also
        // satisfy silver and bronze requirements. Example: a silver requirement of 3 with 2 silver
        // and 1 gold gives 3 and passes. NONE always passes; any other value leaves the count at
        // 0.
        int counter = 0;

        switch(itemConfig.trophyTyp){
            case LeagueManager.Trophy.GOLD:
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.GOLD);
                break;
            case LeagueManager.Trophy.SILVER:
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.SILVER);
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.GOLD);
                break;
            case LeagueManager.Trophy.BRONZE:
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.BRONZE);
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.SILVER);
                counter += Singleton<LeagueManager>.SharedInstance().GetTrophyCount(LeagueManager.Trophy.GOLD);
                break;
            case LeagueManager.Trophy.NONE:
                return true;
        }
        if(counter >= itemConfig.unlockTrophyCount){
            return true;
        }else{
            return false;
        }

    }

    private bool IsPoolAllowed( int stars, ItemConfigurations.ItemPoolID itemPoolID ){

        // Maps the level's stars to the only pools a slot machine may draw from: 3 stars to mega
        // dollar and both customization pools, 2 to dollar packages, and 0 or 1 to coin packages.
        // Any other star count allows every pool.
        switch(stars)
        {
            case 3: // 3 stars
                if(itemPoolID == ItemConfigurations.ItemPoolID.MEGA_DOLLAR_PACKAGE
                || itemPoolID == ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION
                || itemPoolID == ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION){
                    return true;
                }else{
                    return false;
                }
            case 2: // 2 stars
                if(itemPoolID == ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE){
                    return true;
                }else{
                    return false;
                }
            case 0:
            case 1: // 0 or 1 star
                if (itemPoolID == ItemConfigurations.ItemPoolID.COIN_PACKAGE){
                    return true;
                }else{
                    return false;
                }
            default:
                return true;
        }
    }

    public void DecreasePoolLastItemWonCount(){
        
        // Ticks the cooldown of every pool in every reward state once; the counters stop at 0.
        Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> itemRewardDict = itemConfigurations.GetItemPoolDataDict();

        foreach(var rewardState in itemRewardDict.Keys)
        {
            Dictionary<ItemConfigurations.ItemPoolID, ItemPool> itemPoolDict = itemRewardDict[rewardState];

            foreach(var itemPoolKey in itemPoolDict.Keys)
            {
                ItemPool itemPool = itemPoolDict[itemPoolKey];
                
                itemPool.DecreaseLastItemWonCount();
            }
        }
    }

    public void ResetPoolAfterLeaguePromotion()
    {
        // Clears the per-cup count of every pool, so pools that hit their cap become eligible
        // again; cooldowns and win chances are left as they are.
        Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> itemRewardDict = itemConfigurations.GetItemPoolDataDict();

        foreach (var rewardState in itemRewardDict.Keys)
        {
            Dictionary<ItemConfigurations.ItemPoolID, ItemPool> itemPoolDict = itemRewardDict[rewardState];

            foreach (var itemPoolKey in itemPoolDict.Keys)
            {
                ItemPool itemPool = itemPoolDict[itemPoolKey];

                itemPool.currentItemCountPerCup = 0;
            }
        }

    }





    public bool GetItemUnlocked(object itemID){

        // Expects an ID that is in the dictionary. Default-unlocked items report unlocked without
        // reading save data.
        ItemConfig itemConfig = GetItemConfig(itemID);

        if( itemConfig.unlockedByDefault ) return true;

        return itemSaveData.GetItemUnlocked(itemID);
    }
    
    public void SendMessageItemUnlockedByItemID(object itemID){

        SendMessageItemUnlocked(GetItemConfig(itemID));
    }
    
    public void SendMessageItemUnlocked(ItemConfig itemConfig){

        // Marks the item unlocked and new in save data before notifying listeners, so handlers see
        // the updated save state.
        itemSaveData.SetItemUnlocked( itemConfig.itemID, true);
        itemSaveData.SetIsNewItem( itemConfig.itemID, true );

        if (EventOnItemUnlocked != null){
            EventOnItemUnlocked(itemConfig);
        }
    }

    public void SendEventNewItemDisabled(ItemConfig itemConfig, bool updateSaveData = true)
    {
        // Passing false only raises the event and leaves the saved new flag unchanged.
        if (updateSaveData)
        {
            itemSaveData.SetIsNewItem(itemConfig.itemID, false);
        }
        if(EventOnNewItemDisabled != null)
        {
            EventOnNewItemDisabled(itemConfig);
        }
    }

    //DEBUG INFORMATION
    public void ShowDebug(){
        // Logs every pool's current chance and cooldown; reading the chance can reset a
        // non-positive value to the maximum.
        Debug.Log("------ Show all reward chances! ------");
        Dictionary<ItemConfigurations.RewardState, Dictionary<ItemConfigurations.ItemPoolID, ItemPool>> itemRewardDict = itemConfigurations.GetItemPoolDataDict();

        foreach(var rewardState in itemRewardDict.Keys)
        {
            Dictionary<ItemConfigurations.ItemPoolID, ItemPool> itemPoolDict = itemRewardDict[rewardState];
            Debug.Log("RewardState key " + rewardState);
            foreach(var itemPoolKey in itemPoolDict.Keys)
            {
                ItemPool itemPool = itemPoolDict[itemPoolKey];
                Debug.Log("ItemPoolID key " + itemPoolKey + ", chance" + itemPool.GetCurrentWinChance());
                Debug.Log("ItemPoolID " + itemPool.lastItemWonCount);
                
            }
        }



        Debug.Log("----------- Show all reward chances END ----------");
    }

}
