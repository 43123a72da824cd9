/*
 * Spawns pooled fish into a container area and tracks them. Start splits fishSpawnLimit among the
 * default entries by weight, keeping room for quest fish. It then sizes the level pools and fills
 * the screen at once if the camera already reaches the spawner. While spawnerActive, Update starts
 * a refill when the active count drops below minFishOnScreen and keeps spawning until
 * maxFishOnScreen, first one fish per frame and later on a random timer. CreateFish picks a quest
 * fish with a chance that grows after each miss, otherwise a weighted default entry; SpawnFish
 * moves it out of view when needed and tracks it in activeList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class FishSpawnerBase : MonoBehaviour {
    /// <summary>
    /// despawnActive is set by FinishSpawning and lets StartSpawning run even while spawnerBlocked
    /// is set.
    /// </summary>
    [HeaderAttribute("FISH SPAWNER BASE")][Space(2)][HideInInspector] public bool despawnActive;  
    [HideInInspector] public bool spawnerActive;
    [HideInInspector] public bool spawnerBlocked;

    public int scoreMax; // currently not in use
    /// <summary>
    /// Awake raises this to at least maxFishOnScreen; Update stops spawning once
    /// fishSpawnLimitCounter reaches it, unless infiniteSpawner is set.
    /// </summary>
    [Tooltip("How many fish can be spawned (0 = infinite)")]
    [SerializeField] protected int fishSpawnLimit;
    /// <summary>
    /// Refreshed from activeList.Count every frame while the spawner is active.
    /// </summary>
    [Tooltip("Current fish count - debug display")]
    [SerializeField] protected int currentFishCount;
    protected Transform fishSpawnContainer;
    /// <summary>
    /// Start fills in each entry's fishSpawnValue; fishSpawnChance acts as a relative weight, not a
    /// probability.
    /// </summary>
    [SerializeField] protected FishSpawnData[] defaultFishes;
    
    /// <summary>
    /// activeList receives every fish from SpawnFish; both lists shrink through OnRemove, and the
    /// spawner counts as empty only when both are empty.
    /// </summary>
    protected List<FishController> activeList;
    protected List<FishController> inactiveList;
    
    
    // quest -----------
    protected QuestManager questManager;
    protected Quest quest;
    protected GameObject questFish;
    /// <summary>
    /// Rises for each quest fish drawn in CreateFish and falls in OnFishDying; quest fish are only
    /// drawn while it is below questFishActiveMax.
    /// </summary>
    protected int questFishActiveCounter;
    protected int questFishActiveMax;
    
    /// <summary>
    /// Sum of fishSpawnChance over the entries counted by UpdateTotalSpawnChance; CreateFish scales
    /// its random draw by it.
    /// </summary>
    protected float totalSpawnChance;
    /// <summary>
    /// Counts quest fish drawn so far; CreateFish stops drawing them once it reaches
    /// questFishMaxSpawnValue, which subclasses set before base Start.
    /// </summary>
    protected int questFishSpawnCounter;
    protected int questFishMaxSpawnValue;
    
    private int questFishInterval;
    protected Quest.QuestType questType;
    
    /// <summary>
    /// Dropping below minFishOnScreen starts a refill, which runs until maxFishOnScreen fish are
    /// active.
    /// </summary>
    [HeaderAttribute("SPAWN MODIFICATIONS")][Tooltip("Minimal fish count befor respawn")][SerializeField] protected int minFishOnScreen = 5;  
    [Tooltip("Maximal active fish")][SerializeField] protected int maxFishOnScreen = 10;  
    /// <summary>
    /// Seconds between refill spawns, drawn anew after each spawn once the screen has been full
    /// once.
    /// </summary>
    [SerializeField] protected float spawnRateIntervalMin = 0.1f;
    [SerializeField] protected float spawnRateIntervalMax = 0.4f;
    [Tooltip("Random Y offset from spawn container (-/+ spawnOffsetY)")] protected float spawnOffsetY = 1.25f;
    
    [Tooltip("Multiply the quest fish probability in this spawner")]   
    [SerializeField] protected float questSpawnMultiplier = 1f;

    /// <summary>
    /// Starts at 0, so the first refills spawn without waiting.
    /// </summary>
    protected float spawnTimer;
    /// <summary>
    /// Half the spawn area width, set by subclasses; fish living areas are fitted inside
    /// ±spawnOffsetX around the container.
    /// </summary>
    protected float spawnOffsetX;
    protected bool tempAllowQuestSpawn;
    /// <summary>
    /// Counts each SpawnFish call that gets past the active check, including calls that create no
    /// fish.
    /// </summary>
    protected int fishSpawnLimitCounter;    

    /// <summary>
    /// True while a refill is running; Update clears it when maxFishOnScreen is reached.
    /// </summary>
    private bool spawnFish;
    /// <summary>
    /// Limits OnSpawnerEmpty to one call per StartSpawning, which resets it.
    /// </summary>
    private bool isSpawnEmpty;

    /// <summary>
    /// The quest fish chance grows by this step after each miss and resets to it after a hit.
    /// </summary>
    private float defaultQuestFishChance = 0.1f;
    private float questFishChance;
    protected bool infiniteSpawner;
    /// <summary>
    /// Set during the initial fill in Start so SpawnFish leaves those fish where CreateFish placed
    /// them.
    /// </summary>
    private bool spawnInCameraArea;

    [SerializeField] protected float disableOffset = 10f;
    [SerializeField] protected float disableCheckInterval = 0.4f;

    /// <summary>
    /// Stays true until maxFishOnScreen fish are active for the first time; until then Update skips
    /// the timer countdown.
    /// </summary>
    private bool instantSpawn = true;

    // Scenario fish compensation - start
    private Dictionary<FishController.FishID, int> fishDict = new Dictionary<FishController.FishID, int>();
    /// <summary>
    /// Per fish ID: how often the prefab appears in instantiateFish of child FishSituations.
    /// </summary>
    private Dictionary<FishController.FishID, int> scenarioFishDict = new Dictionary<FishController.FishID, int>();
    public float QuestChanceMulitplier { get { return questSpawnMultiplier; } }
    public int FishSpawnLimit{get { return fishSpawnLimit; }}
    public int QuestFishMaxSpawnValue {get { return questFishMaxSpawnValue; }}

    /// <summary>
    /// Both getters return the live dictionaries, so changes made by callers affect the spawner's
    /// own data.
    /// </summary>
    public Dictionary<FishController.FishID,int> GetGeneralSpawnDict () {
        return fishDict;
    }

    public Dictionary<FishController.FishID,int> GetScenarioFishDict () {
        return scenarioFishDict;
    }
    // Scenario fish compensation - end   
    public List<GameObject> GetCopyOfDefaultFishPrefabList() {
        // Builds a new list in defaultFishes order, so changing it leaves the entries as they are;
        // duplicate prefabs stay.
        List<GameObject> tempList = new List<GameObject>(defaultFishes.Length);
        for (int i = 0; i < defaultFishes.Length; i++) {
            tempList.Add (defaultFishes[i].fishPrefab);
        } 
        return tempList;
    }

    /// <summary>
    /// Reads the selected quest of the running level and its first quest fish prefab, creates the
    /// lists and raises fishSpawnLimit to at least maxFishOnScreen.
    /// </summary>
    protected virtual void Awake() {
        questManager = QuestSystem.SharedInstance().GetQuestManger(LevelManager.SharedInstance().GetRunningLevel());
        if (questManager) {
            quest = questManager.selectedQuest;
            if (questManager.useQuests) {   
                questType = quest.type;
                // With no quest fish prefabs, questFish stays null and the chance-based CreateFish
                // never draws a quest fish.
                if (quest.questFishAttributeArray.Length == 0) {
                    if (!quest.allFishAsQuestFish && quest.type != Quest.QuestType.DESTROY_OBJECTS) {
                        Debug.LogError ("NO QUEST FISH PREFABS SET IN " + quest.gameObject.name);
                    } 
                } else {
                    questFish = questManager.GetQuestFishPrefab(0);
                }
                questFishChance = defaultQuestFishChance;
            }
        }
        
        activeList = new List<FishController>();
        inactiveList = new List<FishController>();
        
        // Example: a limit of 8 with maxFishOnScreen 10 becomes 10, so a full screen can be
        // spawned at least once.
        if (fishSpawnLimit < maxFishOnScreen) {
            Debug.LogError ("FishSpawnLimit is lesser than maxFishOnScreen! Current value: "+fishSpawnLimit + " @ "+gameObject.name);
            fishSpawnLimit = maxFishOnScreen;
        }
    }
    
    /// <summary>
    /// Subclasses set the quest caps before calling this, since the distribution below reads
    /// questFishMaxSpawnValue.
    /// </summary>
    protected virtual void Start() {    
        // Counts every entry's weight, because no spawn values have been assigned yet.
        UpdateTotalSpawnChance(true);
        // Without quests, no room is kept for quest fish.
        if (questManager && !questManager.useQuests) {
            questFishMaxSpawnValue = 0;
        }
        
        // If quest fish alone could exceed the limit, distribution is skipped and no spawn values
        // are assigned here.
        if(questFishMaxSpawnValue > fishSpawnLimit) {
            Debug.LogWarning ("questFishMaxSpawnValue greater than fishSpawnLimit");
        } else {
            float totalFreePlaceOnScreen = fishSpawnLimit - questFishMaxSpawnValue; // remove space of max possible quest fish
            int totalFreeAndFix = 0;
            for (int i = 0; i < defaultFishes.Length; i++) {
                // Each entry gets floor(free / totalChance × chance), plus one more with a
                // probability equal to the fractional part. Example: 10 free slots and three
                // entries of weight 1 give 3.33 each, so 3 plus a 33% chance of a fourth.
                float normalFish = (totalFreePlaceOnScreen/totalSpawnChance) * defaultFishes[i].fishSpawnChance; 
                defaultFishes[i].fishSpawnValue = Mathf.FloorToInt(normalFish);
                normalFish = normalFish - defaultFishes[i].fishSpawnValue;
                if (normalFish > 0 && normalFish >= UnityEngine.Random.value) {
                    defaultFishes[i].fishSpawnValue++;
                } 
                totalFreeAndFix += defaultFishes[i].fishSpawnValue;
            }
            
            // Random rounding can overshoot or undershoot the free slots, so these loops take away
            // or add one per entry in array order until the sum matches exactly. Example: 4+3+4=11
            // against 10 removes one from the first entry, giving 3,3,4.
            if (totalFreeAndFix > totalFreePlaceOnScreen) {
                while (totalFreeAndFix != totalFreePlaceOnScreen) {
                    for (int x = 0; x < defaultFishes.Length; x++) {
                        defaultFishes[x].fishSpawnValue--;
                        totalFreeAndFix--;
                        if (totalFreeAndFix == totalFreePlaceOnScreen) {
                            break;
                        }
                    }                
                }
            
            } else if (totalFreeAndFix < totalFreePlaceOnScreen && defaultFishes.Length > 0) { 
                // Needs at least one entry, which the condition above checks; with none, the sum
                // could never change and the loop would not end.
                while (totalFreeAndFix != totalFreePlaceOnScreen) {
                    for (int x = 0; x < defaultFishes.Length; x++) {
                        defaultFishes[x].fishSpawnValue++;
                        totalFreeAndFix++;
                        if (totalFreeAndFix == totalFreePlaceOnScreen) {
                            break;
                        }
                    }                
                }
            }
        }

        // if scenarios included, gather scenario data first
        for (int i = 0; i < defaultFishes.Length; i++) {
            // Entries sharing a fish ID add up in fishDict; the quest fish maximum is added under
            // its own ID below.
            FishController fc = defaultFishes[i].fishPrefab.GetComponent<FishController>();
            if (fishDict.ContainsKey(fc.fishID)) {
                fishDict[fc.fishID] += defaultFishes[i].fishSpawnValue;
            } else {
                fishDict.Add(fc.fishID, defaultFishes[i].fishSpawnValue);
            }
        }

        if (questManager && questManager.useQuests && quest.questFishAttributeArray.Length > 0 && questFish != null && questFishMaxSpawnValue > 0) {
            FishController fc = questFish.GetComponent<FishController>();
            if (fishDict.ContainsKey(fc.fishID)) {
                fishDict[fc.fishID] += questFishMaxSpawnValue;
            } else {
                fishDict.Add(fc.fishID, questFishMaxSpawnValue);
            }    
        }
       
        // Each prefab counts once for each time it appears in each child FishSituations.
        FishSituations[] situations = GetComponentsInChildren<FishSituations>();
        for (int i = 0; i < situations.Length; i++) { 
            for (int j = 0; j < situations[i].instantiateFish.Length; j++) {
                FishController fc = situations[i].instantiateFish[j].GetComponent<FishController>();
                if (!scenarioFishDict.ContainsKey(fc.fishID)) {
                    scenarioFishDict.Add(fc.fishID, 1);
                } else {
                    scenarioFishDict[fc.fishID]++;
                }        
            }
            Debug.Log("Spawner " + i + ": dict: "+scenarioFishDict.ToString());
        }


        // add fish to pool
        LevelPoolManager levelPoolManager = LevelPoolManager.SharedInstance();  
        
        // quest fish
        if(questManager && questManager.useQuests) {            
            // add quest fish pools
            for(int i = 0; i < quest.questFishAttributeArray.Length; i++) {
                // Asks the pool manager for questFishMaxSpawnValue fish of each quest prefab,
                // since any of them can be picked for a quest spawn.
                levelPoolManager.CheckAndAddFishPoolSize(questManager.GetQuestFishPrefab(i), questFishMaxSpawnValue);
            }
        }   
        
        // add default fish
        for (int i = 0; i < defaultFishes.Length; i++) {
            // Just to be sure all spawned fish at start can be provided right away             
            int freePlace = Mathf.Max (Mathf.CeilToInt(maxFishOnScreen * defaultFishes[i].fishSpawnChance), defaultFishes[i].fishSpawnValue);
            // Pool size is the larger of maxFishOnScreen × weight, rounded up, and the entry's
            // spawn value. Example: maxFishOnScreen 10, weight 0.3 and value 2 give max(3, 2) = 3.
            levelPoolManager.CheckAndAddFishPoolSize(defaultFishes[i].fishPrefab, freePlace);
        }
        
        // After distribution, the total counts only fish with spawn values left (all fish for
        // infinite spawners), because CreateFish draws against this total.
        UpdateTotalSpawnChance(infiniteSpawner);
        
        // Starts at once only when the camera's right edge is past the spawn area's left edge;
        // otherwise spawning waits for a later StartSpawning.
        if (ScreenInfo.cameraRight > transform.position.x - spawnOffsetX) {
            StartSpawning();
            
            spawnInCameraArea = true;
            // Fills the screen in one go; each call also counts toward fishSpawnLimitCounter.
            for (int i = 0; i < maxFishOnScreen; i++) {
                SpawnFish();
                spawnFish = false;
            }
            spawnInCameraArea = false;
        }
    }

    /// <summary>
    /// Runs the refill cycle between minFishOnScreen and maxFishOnScreen. Once a finite spawner has
    /// spent its limit and both lists are empty, it fires OnSpawnerEmpty.
    /// </summary>
    private void Update() {
        if (spawnerActive) {
            currentFishCount = activeList.Count;
            
            if (fishSpawnLimit > fishSpawnLimitCounter || infiniteSpawner) { // Check if limit not reached or unlimited spawning allowed
                 if (spawnFish) {
                     // While instantSpawn holds, the timer stays at 0, so one fish spawns per
                     // frame.
                     if (!instantSpawn) {
                          spawnTimer -= Time.deltaTime;                          
                     }
                     
                     if (spawnTimer <= 0) {                    
                        if (currentFishCount < maxFishOnScreen) {
                            SpawnFish();
                            if (!instantSpawn) {
                                spawnTimer = UnityEngine.Random.Range(spawnRateIntervalMin, spawnRateIntervalMax);
                            }
                        } else {
                            // Screen is full: the refill stops until the count falls below
                            // minFishOnScreen again.
                            spawnFish = false;
                        }
                    }
                } else {
                    if (currentFishCount < minFishOnScreen) {
                        spawnFish = true;
                    }
                }
                
                // After the screen has been full once, later refills switch to the random
                // interval.
                if (currentFishCount == maxFishOnScreen) {
                    instantSpawn = false;
                }
            } else if (activeList.Count == 0 && inactiveList.Count == 0 && !isSpawnEmpty) {
                // Reached only after a finite spawner has used its limit; isSpawnEmpty limits this
                // to one call until the next StartSpawning.
                isSpawnEmpty = true;
                OnSpawnerEmpty();
            }
            
            // update temp allow quest spawn
            if(tempAllowQuestSpawn && currentFishCount == maxFishOnScreen) {
                tempAllowQuestSpawn = false;
            }
        }  
    }
    
    /// <summary>
    /// Frees an at-once slot for the next quest fish; null fish and fish that are not quest fish
    /// change nothing.
    /// </summary>
    public void OnFishDying(FishController fc) {
        if (fc && fc.isQuestFish) {
           questFishActiveCounter--;
        }
    }

    //! Create quest fish by chance
    protected GameObject CreateFish() {
        // A quest fish is tried only when a quest prefab exists, quests are on and active, and
        // both the total cap and the at-once cap have room. Each miss raises the chance by the
        // default step, up to 1, and a hit resets it. Example with step 0.1: misses at 0.1 and
        // 0.2, then a hit at 0.3 brings it back to 0.1.
        bool isQuestFish = true;        
        if (questFish != null) {
            if (questManager && questManager.useQuests && questFishMaxSpawnValue > questFishSpawnCounter &&
                questFishActiveMax > questFishActiveCounter && questManager.isQuestActive) {
                
                if (UnityEngine.Random.value <= questFishChance) {
                    questFishChance = defaultQuestFishChance;
                    questFishActiveCounter++;
                    questFishSpawnCounter++;
                } else {
                    questFishChance = Mathf.Min(1f, questFishChance + defaultQuestFishChance);
                    isQuestFish = false;
                }
                
            } else {
                isQuestFish = false;
            }
            
        } else {
            isQuestFish = false;
        }
        
        GameObject fish = CreateFish(isQuestFish);
        
        return fish;
    }
    
    //! Create quest or default fish
    protected GameObject CreateFish(bool isQuestFish) {   
        // Picks a default entry by weighted draw or a random quest prefab, takes that fish from
        // the level pool and places it in the spawn area; returns null if nothing was picked.
        GameObject tempFish = null; 
        
        if (!isQuestFish) {
            // Rebuilds the total from all entries once it has run down to 0.
            if (totalSpawnChance <= 0) {
                UpdateTotalSpawnChance(true);
            }
            
            // create fish
            float rndFish = UnityEngine.Random.value * totalSpawnChance;
            // Walks the entries and adds their weights until the running sum reaches the draw.
            // Example: weights 1 and 3 with a draw of 0.7 × 4 = 2.8 give sums 1 then 4, so the
            // second entry is picked. Used-up entries are skipped unless the spawner is infinite.
            float checkDistance = 0;
            
            for (int i = 0; i < defaultFishes.Length; i++) {
                if (defaultFishes[i].fishSpawnValue > 0) {
                    
                    checkDistance += defaultFishes[i].fishSpawnChance;
                    if (rndFish <= checkDistance) {
                        tempFish = LevelPoolManager.SharedInstance().GetFishFromPool (defaultFishes[i].fishPrefab);
                        // Uses up one of this entry's planned spawns.
                        defaultFishes[i].fishSpawnValue -= 1;
                        
                        if (defaultFishes[i].fishSpawnValue == 0 && !infiniteSpawner) {
                            // For finite spawners, removing a used-up fish's weight keeps later
                            // draws matching the entries still available.
                            totalSpawnChance -= defaultFishes[i].fishSpawnChance;
                        }
                        
                        // Rolls each customization in list order: a hit sets its attachment and a
                        // miss calls ClearCustomization, so a later miss can undo an earlier hit.
                        if (defaultFishes[i].fishCustomizations.Length > 0) {
                            FishCustomization tempAttachment = tempFish.GetComponent<FishCustomization>();
                            for (int c = 0; c < defaultFishes[i].fishCustomizations.Length; c++) {
                                if (defaultFishes[i].fishCustomizations[c].attachmentChance > UnityEngine.Random.value) {
                                    tempAttachment.SetAttachment(defaultFishes[i].fishCustomizations[c].attachmentType,
                                        defaultFishes[i].fishCustomizations[c].attachmentSprite,
                                        defaultFishes[i].fishCustomizations[c].attachmentObject);
                                } else {
                                    tempAttachment.ClearCustomization();    
                                }
                            }
                        }

                        // Pooled fish keep their earlier ghost state, so it is set or cleared here
                        // to match this entry.
                        if (defaultFishes[i].isGhostFish) {
                            FishController fish = tempFish.GetComponent<FishController>();
                            if (!fish.GetIsGhostFish()) {
                                fish.SetIsGhostFish(true, defaultFishes[i].ghostColor, defaultFishes[i].ghostFXObject);
                            }
                        } else {
                            FishController fish = tempFish.GetComponent<FishController>();
                            if (fish.GetIsGhostFish()) {
                                fish.SetIsGhostFish(false, defaultFishes[i].ghostColor);
                            }
                        }
                        break;
                    }
                } else if (infiniteSpawner) {
                    // Infinite spawners keep drawing used-up entries without counting anything
                    // down.
                    checkDistance += defaultFishes[i].fishSpawnChance;
                    if (rndFish <= checkDistance) {
                        tempFish = LevelPoolManager.SharedInstance().GetFishFromPool (defaultFishes[i].fishPrefab);
                        
                        if (defaultFishes[i].fishCustomizations.Length > 0) {
                            FishCustomization tempAttachment = tempFish.GetComponent<FishCustomization>();
                            for (int c = 0; c < defaultFishes[i].fishCustomizations.Length; c++) {
                                if (defaultFishes[i].fishCustomizations[c].attachmentChance > UnityEngine.Random.value) {
                                    tempAttachment.SetAttachment(defaultFishes[i].fishCustomizations[c].attachmentType, 
                                        defaultFishes[i].fishCustomizations[c].attachmentSprite,
                                        defaultFishes[i].fishCustomizations[c].attachmentObject);
                                } else {
                                    tempAttachment.ClearCustomization();
                                }
                            }
                        }

                        if (defaultFishes[i].isGhostFish) {
                            FishController fish = tempFish.GetComponent<FishController>();
                            if (!fish.GetIsGhostFish()) {
                                fish.SetIsGhostFish(true, defaultFishes[i].ghostColor, defaultFishes[i].ghostFXObject);
                            }
                        } else {
                            FishController fish = tempFish.GetComponent<FishController>();
                            if (fish.GetIsGhostFish()) {
                                fish.SetIsGhostFish(false, defaultFishes[i].ghostColor);
                            }
                        }

                        break;
                    }
                }                       
            }
            
        } else if (quest && quest.questFishAttributeArray.Length > 0) {
            // create quest fish
            int rndFish = UnityEngine.Random.Range(0, quest.questFishAttributeArray.Length);
            // The integer Range excludes its upper bound, so any quest prefab index can be picked;
            // questFish now refers to that prefab.
            questFish = questManager.GetQuestFishPrefab(rndFish);
            tempFish = LevelPoolManager.SharedInstance().GetFishFromPool (questFish);
        }
        
        // move to spawn area
        if (tempFish) {
            tempFish.transform.parent = fishSpawnContainer;
  
            FishMovement fishMovement = tempFish.GetComponent<FishMovement>();
            // A living area wider than the spawn area is shrunk to fit. Example: spawnOffsetX 4
            // caps the width at 8.
            if (fishMovement.livingAreaWidth > spawnOffsetX*2) {                
                fishMovement.UpdateLivingAreaWidth(spawnOffsetX*2);
            }
            
            Vector3 temp = fishSpawnContainer.position;
            temp.y += UnityEngine.Random.Range (-spawnOffsetY, spawnOffsetY);
            // The living-area centre is drawn so the whole area stays within ±spawnOffsetX, and
            // the spawn point is then drawn inside that area. Example: offset 4 and width 2 put
            // the centre within ±3 and the fish within the centre ±1.
            temp.x += UnityEngine.Random.Range(-spawnOffsetX + fishMovement.livingAreaWidth*0.5f, spawnOffsetX - fishMovement.livingAreaWidth*0.5f);
            fishMovement.UpdateLivingArea(temp);
            // adopt spawn position 
            temp.x += UnityEngine.Random.Range(-fishMovement.livingAreaWidth*0.5f, fishMovement.livingAreaWidth*0.5f);
            
            tempFish.transform.position = temp;
        } else {
            Debug.LogWarning ("NO Fish created! Script: " + name, gameObject);
            Debug.LogWarning ("Is quest fish: "+isQuestFish);
        }
        
        return tempFish; 
    }     
    
    //! Updates the total spawn chance of (with/without) quest fish chance
    private void UpdateTotalSpawnChance(bool checkAllFishes) {
        // With checkAllFishes, every entry's weight counts; otherwise only entries with spawn
        // values left count. Example: weights 1, 2 and 3 with the middle one used up give 6 or 4.
        totalSpawnChance = 0;
        
        for (int i = 0; i < defaultFishes.Length; i++) {
           if (checkAllFishes || defaultFishes[i].fishSpawnValue > 0) { 
               totalSpawnChance += defaultFishes[i].fishSpawnChance;
            }
        }
    }
    
    //! Spawn fish method for zones and sections
    protected void SpawnFish() {
        // A blocked spawner whose StartSpawning returned early also skips the initial fill in
        // Start here.
        if (!spawnerActive) {
            return;
        }
        
        // Counted before creation, so a failed creation still uses up part of fishSpawnLimit.
        fishSpawnLimitCounter++;
        
        GameObject tempFish = this.CreateFish();
        
        if (tempFish == null) {
            Debug.LogError("No fish created!", gameObject);
            return;
        }
        
        FishController fc = tempFish.GetComponent<FishController>();
        
        // add fish in camera spawner
        Vector3 pos = fc.GetMyTransform().position;
        // Random off-screen margin of 1–3 units.
        float offset = UnityEngine.Random.Range(1f, 3f);
        
        // A fish landing within the margin of the visible range is moved just outside it on x,
        // toward the side where the container lies out of view, or to a random side otherwise.
        if (!spawnInCameraArea && 
            pos.x - offset < ScreenInfo.cameraRight && 
            pos.x + offset > ScreenInfo.cameraLeft) { 
            
            bool rightActive = false;
            bool leftActive = false;
            if (ScreenInfo.cameraLeft > fishSpawnContainer.position.x) {
                leftActive = true;
            }
            if (ScreenInfo.cameraRight < fishSpawnContainer.position.x) {
                rightActive = true;
            }
            
            if (rightActive && leftActive) {
                if (UnityEngine.Random.value >= 0.5f ) {
                    pos.x = ScreenInfo.cameraLeft - offset;
                } else {
                    pos.x = ScreenInfo.cameraRight + offset;
                }
            } else if (rightActive) {
                pos.x = ScreenInfo.cameraRight + offset;
            } else if (leftActive) {
                pos.x = ScreenInfo.cameraLeft - offset;
            } else {
                if (UnityEngine.Random.value >= 0.5f ) {
                    pos.x = ScreenInfo.cameraLeft - offset;
                } else {
                    pos.x = ScreenInfo.cameraRight + offset;
                }           
            }
            
            fc.GetMyTransform().position = pos;
        }
           
        // OnSpawn hands this spawner to the fish before the fish is tracked in activeList.
        fc.OnSpawn(this);
        activeList.Add(fc);
    }

    #region SpawnerBase
    /// <summary>
    /// A blocked spawner restarts only while a despawn is running; restarting resets the empty flag
    /// so OnSpawnerEmpty can fire again.
    /// </summary>
    public virtual void StartSpawning() {
        if (spawnerBlocked && !despawnActive) {
            return;
        }
        isSpawnEmpty = false;
        spawnerActive = true;
    }
    
    /// <summary>
    /// Stops spawning and starts despawning; a blocked spawner that is already inactive is left
    /// alone.
    /// </summary>
    public virtual void FinishSpawning() {  
        if (spawnerBlocked && !spawnerActive) {
            return;
        }
        spawnerActive = false;
        despawnActive = true;
    }   
    #endregion
    
    #region lists
    /// <summary>
    /// Searches activeList first and removes only the first match; returns whether the fish was
    /// found in either list.
    /// </summary>
    private bool FindAndRemoveFishFromAllLists(FishController fc) {
        for (int i = 0; i < activeList.Count; i++) {
            if(activeList[i] == fc) {
                activeList.Remove(activeList[i]);
                return true;
            }
        }
        
        for (int i = 0; i < inactiveList.Count; i++) {
            if(inactiveList[i] == fc) {
                inactiveList.Remove(inactiveList[i]);
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Null fish are ignored, and a fish found in neither list changes nothing.
    /// </summary>
    public void OnRemove(FishController fc) {
        if (fc) {
           FindAndRemoveFishFromAllLists(fc);
        }
    }

    #endregion
    
    /// <summary>
    /// Destroys each tracked fish's GameObject, then empties both lists; quest counters and spawn
    /// counts keep their values.
    /// </summary>
    public void DestroyAllFishes () {
        Debug.Log("DestroyAllFishes() : Destroying : spawnList=, activeList="+activeList.Count+", inactiveList="+inactiveList.Count);
        foreach (FishController fish in activeList) {
            GameObject.Destroy(fish.gameObject);
        }
        activeList.Clear();
        foreach (FishController fish in inactiveList) {
            GameObject.Destroy(fish.gameObject);
        }
        inactiveList.Clear();
    }

    /// <summary>
    /// Called from Update once a finite spawner has spent its limit and has no tracked fish left.
    /// </summary>
    protected abstract void OnSpawnerEmpty();
    
    /// <summary>
    /// One weighted default entry: fishSpawnValue holds the spawns Start planned for it, and the
    /// ghost fields are applied whenever CreateFish takes this fish from the pool.
    /// </summary>
    [System.Serializable]
    public class FishSpawnData {
        public GameObject fishPrefab;
        public Customization[] fishCustomizations;
        public bool isGhostFish;
        public GameObject ghostFXObject;
        [HideInInspector]
        public int fishSpawnValue;       
        public float fishSpawnChance = 1f;
        public Color ghostColor = Color.white;
    }
    
    /// <summary>
    /// Optional attachment that CreateFish applies when Random.value falls below attachmentChance,
    /// so a chance of 1 applies on nearly every roll.
    /// </summary>
    [System.Serializable]
    public class Customization {
        public FishCustomization.AttachmentType attachmentType;
        public Sprite attachmentSprite;
        public GameObject attachmentObject;
        public float attachmentChance = 1f;
       
    }
    
}
