/*
 * Spawner for a fishing zone sized by a FishingSpotGizmo. It spawns without a limit and sets the
 * quest fish caps by quest type before the base Start runs. While it spawns, a coroutine regularly
 * turns off fish well outside the camera, turns back on those that return, and during a despawn
 * removes fish left behind the camera.
 */
using UnityEngine;
using System.Collections;

public class FishSpawnerZone : FishSpawnerBase {
    [HeaderAttribute("FISH SPAWNER ZONE"), Space(2)]    
    private FishingSpotGizmo fishingSpotGizmo;
    
    private GameObject[] scenarioAncors;
    /// <summary>
    /// Keeps a single CheckOffScreenFishes coroutine running at a time.
    /// </summary>
    private bool offScreenCheckActive;
    
    
    protected override void Awake () {  
        base.Awake();
        // Set before base Start, so the distribution and the weight total treat every entry as
        // available at all times.
        infiniteSpawner = true;
        fishingSpotGizmo = GetComponent<FishingSpotGizmo>();
        // Without the gizmo, the zone deactivates itself and gets no container or width.
        if (!fishingSpotGizmo) {
            gameObject.SetActive(false);
            return;
        }
        fishSpawnContainer = transform.Find("FishSpawnContainer");
        // Half the gizmo width: fish are placed within ±spawnOffsetX of the container.
        spawnOffsetX = fishingSpotGizmo.width * 0.5f;
    }
   
    /// <summary>
    /// The quest caps are set before base.Start, which keeps room and pools for quest fish based on
    /// them.
    /// </summary>
    protected override void Start () {
        if (quest) {
            switch (questType) {
            case Quest.QuestType.KILL_WITH_COMBO:
                if (!quest.allFishAsQuestFish) {
                    questFishMaxSpawnValue = questManager.GetQuestFishMaxPerZone();
                    // quest score must be higher then activeCountOnScreen
                    if (quest.maxActiveAtOnce < quest.maxComboSpawns) {
                        questFishActiveMax = quest.maxComboSpawns; // allow more at same time for kill with combo
                    } else {
                        questFishActiveMax = quest.maxActiveAtOnce;
                    }  
                }
                break;
            
            case Quest.QuestType.COLLECT_AMOUNT:
            case Quest.QuestType.KILL_WITH_SPECIAL_WEAPON:
            case Quest.QuestType.KILL_WITH_SUPERPOWER:
            case Quest.QuestType.KILL_AMOUNT:
                if (!quest.allFishAsQuestFish) {
                    questFishMaxSpawnValue = questManager.GetQuestFishMaxPerZone();
                    questFishActiveMax = quest.maxActiveAtOnce;
                }
                break;
            
            // Caps stay at 0 here, so no room or quest spawns are planned.
            case Quest.QuestType.DESTROY_OBJECTS:
            default:
                break;
            }
        }   
        base.Start();
    }

    /// <summary>
    /// Starts the off-screen check only when none is running; the flag is cleared when the
    /// coroutine ends.
    /// </summary>
    public override void StartSpawning() {
        base.StartSpawning();
        if (!offScreenCheckActive) {
            offScreenCheckActive = true;
            StartCoroutine (CheckOffScreenFishes());
        }
    }
    
    protected override void OnSpawnerEmpty() {
        LevelController.instance.UpdateFishingZoneTimer();
    }

    /// <summary>
    /// Checks both lists every disableCheckInterval seconds. It ends when the spawner is blocked,
    /// or once a despawn has emptied both lists, which also clears despawnActive.
    /// </summary>
    private IEnumerator CheckOffScreenFishes() {
        while(!spawnerBlocked && offScreenCheckActive) {            
            if (activeList.Count > 0) {
                CheckFishOffScreen(ref activeList);
            } 

            if (inactiveList.Count > 0) { 
                CheckFishOffScreen(ref inactiveList);
            } 
            
            if (despawnActive && activeList.Count == 0 && inactiveList.Count == 0) {
                offScreenCheckActive = false;
                despawnActive = false;
            }
            
            yield return new WaitForSeconds(disableCheckInterval);
        }
        offScreenCheckActive = false;
    }
    
    private void CheckFishOffScreen(ref System.Collections.Generic.List<FishController> list) {
        bool deactivate = false;
        bool activate = false;
            
        // During a despawn, fish more than disableOffset left of the camera are removed; iterating
        // backwards keeps the remaining indices valid.
        if (despawnActive) {
            for (int i = list.Count - 1; i >= 0; i--) {
                if (list[i].GetMyTransform().position.x < ScreenInfo.cameraLeft - disableOffset) {
                    list[i].OnRemoveFish();
                    list.Remove(list[i]);                   
                }
            }
        }
        
        // Fish that are collected or outside the fishing zone are left untouched.
        for (int i = 0; i < list.Count; i++) {  
            if (!list[i].isCollected && !list[i].isOutOfFishingZone) {
                deactivate = false;
            
                // for fish active list
                if (list[i].GetIsActiveComponents() && !despawnActive) { 
                    // Active fish beyond disableOffset past either camera edge are switched off,
                    // and other fish within half that offset are switched on. A fish between the
                    // two bounds keeps its state. Example: with offset 10, a fish goes off beyond
                    // 10 units and comes back on within 5.
                    if (list[i].GetMyTransform().position.x > ScreenInfo.cameraRight + disableOffset || // fish is out of camera view on the right
                       list[i].GetMyTransform().position.x < ScreenInfo.cameraLeft - disableOffset) { // fish is out of camera view on the left
                        deactivate = true;
                        activate = false;
                    }
                
                // for fish inactive list                   
                } else if (list[i].GetMyTransform().position.x < ScreenInfo.cameraRight + disableOffset*0.5f) { 
                    if (list[i].GetMyTransform().position.x > ScreenInfo.cameraLeft - disableOffset*0.5f)  { // fish is in camera view
                        deactivate = true;
                        activate = true;
                    }
                } 
                
                
                if (deactivate) {
                    list[i].SetActiveComponents(activate);
                } 
            }
        }
    } 
}
