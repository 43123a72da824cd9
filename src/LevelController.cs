/*
 * Runs one level. Awake spawns the player's boat and character and the in-game inventory HUD, and
 * gathers the scene's fishing zones (sorted by x), boss zone, HUD and camera helpers. Start then
 * sums a race time budget from the level minutes, the per-zone times, difficulty and boss time.
 * Once TriggerLevelTime is called, Update counts that budget down, and reaching zero hands the win
 * to the opponent through OnLevelFinished. Zones run through SetFishingZone, which flags a zone so
 * the next Update starts the zone timer, and through ZoneTimeFinished, which records that zone's
 * score. OnLevelFinished and OnLevelLost share the gameIsOver flag, so the results scene opens at
 * most once from this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// Handles game logic for each level. Inits managers etc.
public class LevelController : MonoBehaviour 
{
	/// <summary>
	/// Half-width in seconds of the random offset that SetRandomLevelTime applies to the level
	/// time.
	/// </summary>
	private const float LEVELTIME_RANDOM_SECONDS  = 10f;
	//Player vs NPC balancing (extra time value added to the level total time)
	private const float GENERAL_ZONE_OPPONENT_ADDITIONAL_TIME = 5f;
	/// <summary>
	/// Each zone gets one of these two constants in GetFishingZoneTime (this one for the last zone,
	/// the general one for the others), and Start then adds both once more to the total.
	/// </summary>
	private const float LAST_ZONE_OPPONENT_ADDITIONAL_TIME = 10f;
	
	/// <summary>
	/// Scaled by one minus the difficulty value in Start, so a difficulty of 0 adds the full 30
	/// seconds and a difficulty of 1 adds none.
	/// </summary>
	private const float DIFFICULTY_OPPONENT_EXTRA_TIME = 30f;
	
	/// <summary>
	/// Static handle assigned in Awake; OnLevelFinished and OnLevelLost call through it themselves.
	/// </summary>
	public static LevelController instance;
	
    public BoatController boatController { get; private set; }
    public CharController charController { get; private set; }
    public CharacterConfig charConfig { get; private set; }

	public FishingZoneManager currentFishingZoneManager { get; private set; }

    public UIComboManagerNGUI comboManager {get; private set;}
	
	public float levelTimeMinutes = 5f; 
	public bool handleFishingSpots 	{ get; set; }
	public bool playerReachedGoal 	{ get; private set; }
	public bool levelstartDone 		{ get; set; }
	public bool levelresultsStarted { get; set; }
	public bool isPaused 			{ get; private set; }

	/// <summary>
	/// Seconds left in the race. It starts equal to levelMaxRealTime and Update counts it down.
	/// </summary>
	private float levelRealTime;
	/// <summary>
	/// Total race budget in seconds, computed in Start and shifted by SetRandomLevelTime.
	/// </summary>
	private float levelMaxRealTime;
	
	/// <summary>
	/// Sum of all zone times plus both opponent constants; GetOpponentTimeToNextZone subtracts it
	/// to leave pure travel time.
	/// </summary>
	private float fishingZonesTime;
	/// <summary>
	/// The boss zone's maxTime, which is also removed from travel time in
	/// GetOpponentTimeToNextZone.
	/// </summary>
	private float bossZoneExtraTime;
	private float levelSpeedStart;
	/// <summary>
	/// Grows by frame time in Update while speedChange is set, and is reset to zero on reaching
	/// speedChangeTime.
	/// </summary>
	private float speedChangeTimer;
	/// <summary>
	/// Set by StartFishingZone and cleared by a SetFishingZone call with newZone false;
	/// GetIsInFishingZone reads it.
	/// </summary>
	private bool newFishingZoneActive;
	private bool gameIsOver;
	
	private Vector3 finishLinePosition;
	
	private CameraScript cameraScript;
	private BoatConfig boatConfig;
	private LevelResultsSPController levelResultsSPController;
	/// <summary>
	/// One-frame flag set by SetFishingZone for a new zone; the next Update clears it and calls
	/// StartFishingZone.
	/// </summary>
	private bool fishingZonePrepare;
	[HideInInspector]
	public bool pauseFishingZone;
	private float fishingZoneDistance;
	private float startSpeed;
	private FishingZoneManager[] fishingZoneManagers;
	/// <summary>
	/// Zone x positions plus the finish line x, sorted ascending in Start; zoneDistances is a copy
	/// used by the index-based queries.
	/// </summary>
	private List<float> fishingZonePositions;
	private List<float> zoneDistances;
	
	[HideInInspector]
	public DFLAudioController dflAudioController;
	
	private ZoneTimeController ztController;
	
	[HideInInspector]
	public Transform tempObjectsContainer;
	
	private HUDController hudController;
	private GameObject inventorySystemPrefab;
	
	/// <summary>
	/// Chosen by the highest local x, separately from the world-x sort of fishingZoneManagers.
	/// </summary>
	private FishingZoneManager lastFishingZoneManagerInScene;
	
	private int countdown;
	private HUDLevelAbortCounter levelAbortCounter;
	
	private HUDInventorySystem hudInventorySystem;
	
	private HUDLevelOverviewController hudlvlOverviewController;
	
	private FishSituations[] fishSituationsArray;
	
	/// <summary>
	/// One score per zone, filled in zone order by FishingZoneFinished.
	/// </summary>
	private int[] fishingZoneScores;
	private int fishingZoneNumber;
	private HUDLevelInfoDisplay hudLevelInfoDisplay;
	/// <summary>
	/// Probability in the range 0 to 1, read from the boat's cash collector skill.
	/// </summary>
	private float doubleCoinChance;
	
	private bool startLevelTime;
	/// <summary>
	/// Offset last applied by SetRandomLevelTime, kept so the next call can take it back out first.
	/// </summary>
	private float randomTime;
	/// <summary>
	/// Once PauseOpponent sets this, Update neither counts the race time down nor ends the level on
	/// time.
	/// </summary>
	private bool opponentStaysInZone;
	private BossZone bz;
	
	
	private MoveOnController moveOnController;
	/// <summary>
	/// Only read in Awake.
	/// </summary>
	private bool searchBossZone = true;
	
	private bool speedUp = true;
	private bool speedChange = true;
	private float speedChangeTime = 3f;
	
	private float levelSpeedMax = 2f;
	private float levelSpeedMin = 1f;
	private float levelSpeedTarget = 2f;
	
	#region BOSS_ZONE
	public Vector3 opponentPreviewScale = new Vector3(0.5f,0.5f,1);
	private bool bossZoneActive;
	#endregion

	/// <summary>
	/// When false, Awake places the new boat at the main camera's position.
	/// </summary>
	[SerializeField]
	private bool defaultCameraStartPosition = true;
	public bool DefaultCameraStartPosition
	{
		get { return defaultCameraStartPosition; }
	}
	#region BossZone
	private GameObject bossNameObject;
	private GameObject bossNameLabelObject;
	private UILabel bossNameLabel;
	/// <summary>
	/// These three getters return null when Awake finds no object named BossFishName.
	/// </summary>
	public GameObject GetBossNameObject()
	{
		return bossNameObject;
	}
	public GameObject GetBossNameLabelObject()
	{
		return bossNameLabelObject;
	}
	
	public UILabel GetBossNameLabel()
	{
		return bossNameLabel;
	}
	#endregion
    
    void Awake()
    {
		instance = this;
		levelstartDone = false;
		levelresultsStarted = false;
		
		levelSpeedTarget = levelSpeedMax;
		
		Singleton<LevelPoolManager>.SharedInstance().Init();
		inventorySystemPrefab = Resources.Load("Prefabs/GUI/NGUI/Inventory/HUD_Inventory") as GameObject;
		
		PlayerSaveData p = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
		p.ShowOverallCollectedFishDebugMessage();
		
		Singleton<PopupManager>.SharedInstance().Reset();
		
		// When the scene starts before the app is initialized, this block initializes it and
		// derives the running level from the loaded scene name, falling back to CANYON_LEVEL_01
		// for an unknown name, then sets up the cup and the random opponent characters.
		if(!AppInitialization.GetIsInitialized())
		{
			AppInitialization.Init();
			Singleton<PopupManager>.SharedInstance().Reset();
			
			LevelConfigurations.LevelID currentLevelID = Singleton<LevelManager>.SharedInstance().GetLevelIDByLevelFilename(Application.loadedLevelName);
			if(currentLevelID == LevelConfigurations.LevelID._UNKOWN)
			{
				currentLevelID = LevelConfigurations.LevelID.CANYON_LEVEL_01;
			}
			Singleton<LevelManager>.SharedInstance().SetRunningLevel(currentLevelID);
			Singleton<LevelManager>.SharedInstance().isInLevel = true;
			
			p.leaguePlayerConfig.charID = p.selectedCharacterID;
			
			Singleton<LeagueManager>.SharedInstance().SetSelectedCup (Singleton<LevelManager>.SharedInstance().GetCupID(currentLevelID));
			Singleton<LeagueManager>.SharedInstance().SetRandomNPCCharacterIDs (p.leaguePlayerConfig.charID);
			Singleton<LeagueManager>.SharedInstance().leagueMatchDataUpdated = false;
		}
		
		Singleton<FishingBoxManager>.SharedInstance().ShowDebugLog();
		Singleton<LevelPoolManager>.SharedInstance().AddWeapon(WeaponID.DEFAULT_DYNAMITE,6);
		
		// The boat is built from the saved boat choice, and its BoatConfig supplies
		// doubleCoinChance.
		GameObject tmp = BoatCollection.CreateBoat( p.selectedBoatID );
		tmp.name = "Boat";
		
		if (false == defaultCameraStartPosition)
			tmp.transform.position = Camera.main.transform.position;
		
		boatController = tmp.GetComponent<BoatController>();
		boatConfig = tmp.GetComponent<BoatConfig>();
		doubleCoinChance = boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.CASH_COLLECTOR_CHANCE);
	
		
		GameObject character = CharacterCollection.CreateCharacter( p.selectedCharacterID );
		
		charController = character.GetComponent<CharController>();
		charController.playerCharacter = true;
		// Parenting the character to the boat makes it move with the boat's transform.
		charController.transform.parent = tmp.transform;
		character.name = "Character";
			
		// Adds the Character layer bit to the main camera's culling mask so that layer is drawn.
		Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Character");
		
		charConfig = character.GetComponent<CharacterConfig>();
		
		CreateInventorySystem(charController,p.selectedCharacterID);
		
		
		ztController = GameObject.FindObjectOfType<ZoneTimeController>();
      	fishingZoneManagers = GameObject.FindObjectsOfType<FishingZoneManager>();
		
		fishSituationsArray = GameObject.FindObjectsOfType<FishSituations>();
		
		rainAnchorController = GetComponent<RainAnchorController>();
		
		tempObjectsContainer = GameObject.Find("TempObjects").transform;
		
		hudController = transform.parent.GetComponentInChildren<HUDController>();
		// One score slot for each zone manager found; the loop sets them all to zero.
		fishingZoneScores = new int[fishingZoneManagers.Length];
		
		for(int i = 0; i < fishingZoneScores.Length;i++ )
		{
			fishingZoneScores[i] = 0;
		}
		
		Singleton<QuestSystem>.SharedInstance().SelectNewQuest(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
		
		hudLevelInfoDisplay = GameObject.Find("LevelInfo").GetComponent<HUDLevelInfoDisplay>();
		
		moveOnController = FindObjectOfType<MoveOnController>();
		
		fishingZonePositions = new List<float>();
		
		finishLinePosition = GameObject.Find("GAME_GoalMarker").transform.position;
		
		zoneDistances = new List<float>();
		
		// Sorting by world x makes the array index follow the order along the track, which
		// GetFishingZoneTime, GetLastFishingZone and GetFishingZoneManager rely on.
		Array.Sort(fishingZoneManagers, delegate(FishingZoneManager fs1, FishingZoneManager fs2) 
         {return fs1.transform.position.x.CompareTo( fs2.transform.position.x);});
		
		cameraScript = Camera.main.GetComponent<CameraScript>();
		
		levelResultsSPController = FindObjectOfType<LevelResultsSPController>();
		
		comboManager = FindObjectOfType<UIComboManagerNGUI>();

		dflAudioController = GetComponent<DFLAudioController>();
		
		handleFishingSpots = true;
		
		levelAbortCounter = FindObjectOfType<HUDLevelAbortCounter>();
		
		hudlvlOverviewController = FindObjectOfType<HUDLevelOverviewController>();
		
		// Keeps the first boss zone whose isAdditionalBoss is false; additional bosses are never
		// stored in bz.
		if(searchBossZone)
		{
			
			BossZone[] bossZones = FindObjectsOfType<BossZone>();
			if( bossZones.Length > 0 )
			{
				for(int i = 0; i < bossZones.Length; i++)
				{
					if(bossZones[i].isAdditionalBoss == false)
					{
						bz = bossZones[i];
						break;//only 1 boss zone allowed
					}
				}
			
			}
		}
		
		// A separate pass on local x marks the right-most zone as the last one; with no zones the
		// reference stays null and nothing is marked.
		float maxX = float.MinValue;
		for (int i = 0; i < fishingZoneManagers.Length; i++ ) 
		{
			float lpx = fishingZoneManagers[i].transform.localPosition.x;
			if( lpx > maxX )
			{
				lastFishingZoneManagerInScene = fishingZoneManagers[i];
				maxX = lpx;
			}
		}
		if( lastFishingZoneManagerInScene )
			lastFishingZoneManagerInScene.SetIsLastZone(true);
		
		bossNameObject = GameObject.Find("BossFishName");
		if(bossNameObject != null)
		{
			// The label is taken from the first UILabel found among the boss name object's
			// children.
			bossNameLabelObject = bossNameObject.GetComponentInChildren<UILabel>().gameObject;
			bossNameLabel = bossNameLabelObject.GetComponent<UILabel>();
		}
    }
    
    void Start()
    {
		Singleton<QuestSystem>.SharedInstance().OnLevelStart(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
		
		// Each zone adds its own time (fishing time, the optional bonus, plus 5 or 10 seconds) and
		// its world x to the position list.
		for(int i = 0; i < fishingZoneManagers.Length; i++)
		{	
			fishingZonesTime += GetFishingZoneTime(i);
			fishingZonePositions.Add(fishingZoneManagers[i].transform.position.x);
			float zoneWidthOffset = 0;
			if(i > 0)
			{
				zoneWidthOffset = fishingZoneManagers[i-1].GetFishingWidth();
			}	
		}
		
		fishingZonesTime = fishingZonesTime + LAST_ZONE_OPPONENT_ADDITIONAL_TIME + GENERAL_ZONE_OPPONENT_ADDITIONAL_TIME;
		// The finish line joins the waypoints, so after sorting the last entry is the largest x.
		fishingZonePositions.Add(finishLinePosition.x);
		
		fishingZonePositions.Sort();
		
		for(int i = 0; i < fishingZonePositions.Count; i++)
		{
			zoneDistances.Add(fishingZonePositions[i]);
		}
		// Example: 5 minutes, a zone total of 60 and difficulty 0.5 give 300 + 60 + 0.5 × 30 = 375
		// seconds, before boss time is added; subtracting 15 × 0.5 = 7.5 then leaves 367.5 when
		// there is no boss.
		levelMaxRealTime = (levelTimeMinutes*60) + fishingZonesTime + ((1 - Singleton<DifficultyPathManager>.SharedInstance().GetDifficultyValue()) * DIFFICULTY_OPPONENT_EXTRA_TIME);
		if(bz != null)
		{
			levelMaxRealTime+= bz.maxTime;
			bossZoneExtraTime = bz.maxTime;
		}
			
		levelMaxRealTime -= 15f * Singleton<DifficultyPathManager>.SharedInstance().GetDifficultyValue();
		levelRealTime = levelMaxRealTime;
    }
	
	/// <summary>
	/// Ends the race for either side. reachedGoal false with opponentFirst true runs the
	/// opponent-won sequence; any other combination opens the results scene directly. Only the
	/// gameIsOver block is guarded, so the opponent stop, overview cancel and boss zone shutdown
	/// after it run on every call.
	/// </summary>
	public void OnLevelFinished(bool reachedGoal = true, bool opponentFirst = false)
	{
		instance.GetMoveOnController().AllowMoveOn(false,0.5f);
		
		// In the tutorial level, the fishing box's dynamite is refilled to the box maximum.
		if( Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel() )
		{
			FishingBoxSaveData fboxSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
			
			FishingBoxConfig boxConfig = Singleton<FishingBoxManager>.SharedInstance().GetBoxConfig( fboxSaveData.currentBoxID );
			fboxSaveData.currentDynamite = boxConfig.dynamiteMax;
		}
	
		if (!gameIsOver)
		{
			gameIsOver = true;
			playerReachedGoal = reachedGoal;
			handleFishingSpots = false;
			
			// Disabling the component stops Update, so the race countdown and the back-button
			// pause no longer run.
			this.enabled = false;
			GetComponent<PlayerInputController>().handlePlayerControls = false;
			
			if(reachedGoal)
			{
				charController.OnPlayerReachedGoal();
			}
			
			// Passes the used share of the race time, at least 0.5. For example, 100 s left of 400
			// gives 1 - 0.25 = 0.75, while 300 s left gives 0.25, which is raised to 0.5.
			Singleton<LeagueManager>.SharedInstance().InitLevelFishDataEnd( Mathf.Max(0.5f,1-levelRealTime/levelMaxRealTime) );
			
			levelAbortCounter.StopCountDown();
			if(!reachedGoal && opponentFirst)
			{
				charController.PlayLoseAnimation(true);
				StartCoroutine(OpponentWonRace());
				hudlvlOverviewController.AllowOpponentActions(false);
			}
			else
			{
				
				levelResultsSPController.StartResultScene(reachedGoal);	
			}
		}
		startLevelTime = false;
		if(reachedGoal)
		{
			for(int i = 0; i < fishingZoneManagers.Length; i++)
			{
				fishingZoneManagers[i].StopOpponent();
			}
			hudlvlOverviewController.CancelLevelOverview();
		}
		// A boss zone that is still running is ended and its object deactivated.
		if( bz != null && !bz.GetBossZoneOver())
		{
			
			bz.EndBossZone();
			bz.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the zone timer UI and shows the opponent-won overview, then waits two scaled seconds
	/// before opening the results scene.
	/// </summary>
	IEnumerator OpponentWonRace()
	{
		ztController.HideEverything();
		hudlvlOverviewController.ShowOpponentWonDisplay();
		hudlvlOverviewController.MoveOverview(true);
		yield return new WaitForSeconds(2.0f);
		
		levelResultsSPController.StartResultScene(false,true, true);
	}
	
	void Update()
	{
		// Here speedChange only drives a timer. It adds frame time up to speedChangeTime (3 s),
		// clamps to exactly that value so the equality test can match, then clears the flag and
		// resets the timer.
		if(speedChange)
		{
			if(speedChangeTimer < speedChangeTime)
			{
				speedChangeTimer += Time.deltaTime;
			}
			if(speedChangeTimer > speedChangeTime)
			{
				speedChangeTimer = speedChangeTime;
			}
			if(speedChangeTimer == speedChangeTime)
			{
				speedChange = false;
				speedChangeTimer = 0;
			}
		}
		
		// Starts the zone one frame after SetFishingZone asked for it, and stops the speed change
		// timer.
		if(fishingZonePrepare)
		{
			float fishingZoneCamDistance =  cameraScript.transform.position.x - boatController.transform.position.x;
			
			fishingZonePrepare = false;
			StartFishingZone();
			speedChange = false;
		}
		
		// The back button opens the pause popup only during play, before the results start, when
		// the game is not already paused and no popup transition is running.
		if (levelstartDone && !levelresultsStarted && !isPaused)
		{		
			if (CalriVel.BackWasPressed() && !Singleton<PopupManager>.SharedInstance().isInPopupTransition)
			{
				SetPause(true);	
				Singleton<PopupManager>.SharedInstance().FadeInPopup( PausePopup.Create() );
			}
		}

		// Example: at 0.01 s left and a 0.02 s frame, the time goes negative, is clamped to 0, and
		// the opponent is declared the winner. A budget already at 0 ends the level even before
		// TriggerLevelTime.
		if (opponentStaysInZone == false)
		{
			if(startLevelTime)
			{
				if(levelRealTime>0)
				{
					levelRealTime-= Time.deltaTime;
				}
			}
			if(levelRealTime <= 0)
			{
				levelRealTime = 0;
				OnLevelFinished(false,true);
			}
		}
    }

    void OnApplicationPause(bool appPaused)
    {
        // Runs on devices only, while the component is enabled. Going to the background opens the
        // pause popup; coming back while still paused calls PauseEverything again.
        if ((Application.isEditor == false) && (this.enabled))
        {
            if (appPaused && (false == isPaused))
            {
                SetPause(true);
                Singleton<PopupManager>.SharedInstance().FadeInPopup( PausePopup.Create() );
            }
            else if (!appPaused && isPaused)
            {
                DarkTonic.MasterAudio.MasterAudio.PauseEverything();
            }
        }
    }

    /// <summary>
    /// Clears the zone through SetFishingZone, which does nothing once handleFishingSpots is false,
    /// so currentFishingZoneManager keeps the finished zone. fishingZoneNumber stops at the zone
    /// count, so extra calls write no score.
    /// </summary>
    private void FishingZoneFinished()
    {
		SetFishingZone(null, false, 0);
        if (currentFishingZoneManager != null)
		{
            currentFishingZoneManager.OnZoneFinished();
		}
		
		if( fishingZoneNumber < fishingZoneManagers.Length)
		{
			fishingZoneScores[fishingZoneNumber] = Singleton<UserProfile>.SharedInstance().GetCurrentLevelScore();
			fishingZoneNumber++;
		}
		
    }
	
	/// <summary>
	/// Instantiates the prefab that Awake loads, under the object tagged HUDInventoryContainer,
	/// named after the prefab and character ID, with scale and position reset. It is set to the
	/// in-game state and handed to the character.
	/// </summary>
	private void CreateInventorySystem(CharController cc,CharacterConfig.CharacterID id)
	{
		GameObject goInventory = (GameObject)Instantiate(inventorySystemPrefab);
		
		goInventory.transform.parent = GameObject.FindGameObjectWithTag("HUDInventoryContainer").transform;
		goInventory.name = inventorySystemPrefab.name + "_"+id.ToString();
		goInventory.transform.localScale = Vector3.one;
		goInventory.transform.localPosition = Vector3.zero;
		
		HUDInventorySystem inventorySystem = goInventory.GetComponent<HUDInventorySystem>();
		inventorySystem.Init();
		inventorySystem.inventoryState = HUDInventorySystem.State.INGAME;
		cc.InventorySystem = inventorySystem;

		hudInventorySystem = inventorySystem;
	}
	
    /// <summary>
    /// True from a new-zone request until a SetFishingZone call with newZone false.
    /// </summary>
    public bool GetIsInFishingZone()
    {
        return ((fishingZonePrepare || newFishingZoneActive));
    }

    /// <summary>
    /// Ignored while handleFishingSpots is false. A null manager keeps the current one, so newZone
    /// true with null relies on an earlier manager. speedUp is true only when leaving a zone, and
    /// either way speedChange restarts the timer in Update.
    /// </summary>
    public void SetFishingZone(FishingZoneManager fishingZoneManager, bool newZone, int questLimit)
    {
        if (!handleFishingSpots)
        {
            return;
        }

        if (fishingZoneManager != null)
        {
            currentFishingZoneManager = fishingZoneManager;
        }
        	
        speedUp = !newZone;
        speedChange = true;
        if (newZone )
        {
            fishingZonePrepare = true;
            // Distance along x from the camera to the zone's camera start position.
            fishingZoneDistance = currentFishingZoneManager.fishingZonePosCamStart - cameraScript.transform.position.x;
			hudlvlOverviewController.UpdatePlayerDistanceArrow(false);
        }
        else
        {
            newFishingZoneActive = false;
        }
    }
	
	public void SetSpeedChange(float brakeValue)
	{
		boatController.DeaccelerateInAir(brakeValue);
	}
	
	public void SetGravityChange(float gravityValue)
	{
		boatController.ModifyGravity(gravityValue);
	}
	

	
	private void StartFishingZone()
	{
		newFishingZoneActive = true;
		
		cameraScript.OnStartZone();
		
		ztController.StartTimer();
	}
	
	public void PauseFishingZone()
	{
		ztController.pauseZone = true;
	}
	
	public void ResumeFishingZone()
	{
		ztController.pauseZone = false;
	}

	/// <summary>
	/// Collects the prefabs of every zone, in track order.
	/// </summary>
	public List<GameObject> GetAllFishZonePrefabs()
	{
		List<GameObject> returnList = new List<GameObject>();
		
		for(int i = 0; i < fishingZoneManagers.Length; i ++)
		{
			returnList.AddRange(fishingZoneManagers[i].GetFishZonePrefabs());
		}
		
		return returnList;
	}    
    
	/// <summary>
	/// Does nothing when already in the requested state. A timeScale of 0 makes Time.deltaTime
	/// zero, so the race and speed timers in Update stop. With handleAudio false, MasterAudio is
	/// left alone. Player input and HUD buttons follow the pause state.
	/// </summary>
	public void SetPause(bool pause, bool handleAudio = true)
	{
		if (isPaused == pause)
			return;
		
		if (pause)
		{
		    Time.timeScale = 0;
			isPaused = true;
			
			if(handleAudio)
				DarkTonic.MasterAudio.MasterAudio.PauseEverything();
		}
		else 
		{
            Time.timeScale = 1;
			isPaused = false;
			
			if(handleAudio)
				DarkTonic.MasterAudio.MasterAudio.UnpauseEverything();
		}
		
		GetComponent<PlayerInputController>().handlePlayerControls = !isPaused;
		
		hudController.SetHudButtonsActive(!isPaused);
	}
	
    /// <summary>
    /// Called when the zone clock ends: it finishes the zone and shows the distance arrow again,
    /// which SetFishingZone hid for a new zone.
    /// </summary>
    public void ZoneTimeFinished()
    {
        FishingZoneFinished();
		hudlvlOverviewController.UpdatePlayerDistanceArrow(true);
    }

    public void UpdateFishingZoneTimer()
    {
        ztController.StartFastForwardTime();
    }

    public int GetZoneManagerCount()
    {
        return fishingZoneManagers.Length;
    }
	
	/// <summary>
	/// Defeat path sharing gameIsOver with OnLevelFinished. It zeroes the remaining time, reports 1
	/// as the used share and opens the results as goal not reached. Unlike OnLevelFinished, nothing
	/// here runs on a repeat call.
	/// </summary>
	public void OnLevelLost()
	{
		if( !gameIsOver )
		{
			gameIsOver = true;

			this.enabled = false;		

			levelAbortCounter.StopCountDown();
			levelRealTime = 0;
			Singleton<LeagueManager>.SharedInstance().InitLevelFishDataEnd(1);
			levelResultsSPController.StartResultScene(false);
			hudlvlOverviewController.CancelLevelOverview();
			startLevelTime = false;
			instance.GetMoveOnController().AllowMoveOn(false,0.5f);
			if( bz != null && !bz.GetBossZoneOver())
			{
				
				bz.EndBossZone();
				bz.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnRequestRevive() 
	{
		Debug.Log("Ask Player to revive");
	}
	
	public void OnPlayerAcceptRevive() 
	{
		Debug.Log("Revive");
	}
	
	/// <summary>
	/// Refusing the revive ends the level through OnLevelLost.
	/// </summary>
	public void OnPlayerRefuseRevive() 
	{
		Debug.Log("Game Over");
		
		OnLevelLost();
	}
	
	/// <summary>
	/// Dynamite in the inventory cancels the abort countdown and stops the polling coroutine.
	/// Without dynamite, StartCountdown(10) is called if no countdown is running.
	/// </summary>
	private void CheckCountdownConditions()
	{
		bool stop =true;
		if(hudInventorySystem.GetIsDynamiteAvailable())
		{
			levelAbortCounter.StopCountDown();
			stop = false;
			StopCoroutine("UpdateCountdownConditionCeck");
		}
		if(stop)
		{
			if(!levelAbortCounter.IsCountdownActive())
			{
				levelAbortCounter.StartCountdown(10);
			}
		}
	}
	
	public void StartCountdownConditionCheck()
	{
		if( !levelAbortCounter.IsCountdownActive())
		{
			// Started by name, which lets StopCoroutine with the same string stop it in
			// CheckCountdownConditions.
			StartCoroutine("UpdateCountdownConditionCeck");
		}
	}
	
	private IEnumerator UpdateCountdownConditionCeck()
	{
		// Checks every half second of scaled time until the countdown reports over or the game
		// ends.
		while( !levelAbortCounter.IsCountdownOver() && !gameIsOver )
		{
			CheckCountdownConditions();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private RainAnchorController rainAnchorController;
	public RainAnchorController GetAnchorController()
	{
		return rainAnchorController;
	}
	
	public FishSituations[] GetfishSituationsArray()
	{
		return fishSituationsArray;
	}
	public HUDController GetHUDController()
	{
		return hudController;
	}
	
	/// <summary>
	/// Example: scores 120 and 340 give "1: 120 / 2: 340 / ", trailing separator included.
	/// </summary>
	public string GetFishingZoneScores()
	{
		string str = string.Empty;
		for(int i = 0; i < fishingZoneScores.Length; i++)
		{
			str += ((i+1)+": "+fishingZoneScores[i]+" / ");
		}
		return str;
	}
	
	public void UpdateLevelCoins(int coinAmount)
	{
			hudLevelInfoDisplay.OnCoinCollected(coinAmount);
	}
	
	public bool GetLevelCoinModifier
	{
		get{
			// Rolls again on every read: true with probability doubleCoinChance, so a value of
			// 0.25 makes about one read in four true.
			return UnityEngine.Random.value < doubleCoinChance;
			
		}
	}
	
	public BossZone GetBossZone()
	{
		return bz;
	}
	
	/// <summary>
	/// Replaces bz; searchBossZone is only read in Awake.
	/// </summary>
	public void SetBossZone(BossZone bzNew)
	{
		bz = bzNew;
		searchBossZone = false;
	}
	
	#region Timer_Stuff
	public MoveOnController GetMoveOnController()
	{
		return moveOnController;
	}
	
	/// <summary>
	/// Freezes the camera per axis and records whether the boss zone is active, for
	/// GetBossZoneActive.
	/// </summary>
	public void SetFixedCam( bool x, bool y=false,bool bossZone=false)
	{
		cameraScript.FreezeCam(x, y);
		bossZoneActive = bossZone;
	}
	
	/// <summary>
	/// Splits travel time by the share of the track between waypoint index-1 (or x 0) and waypoint
	/// index. Example: waypoints 100, 300, 500 with 300 s of travel time give index 1 a sector of
	/// 200/500 × 300 = 120 s. The result is capped at the time left, and the last index always
	/// returns the time left.
	/// </summary>
	public float GetOpponentTimeToNextZone(int index)
	{
		float fullDist = zoneDistances[zoneDistances.Count-1];
		
		float lastZoneDist = 0;
		if(index > 0)
		{
			lastZoneDist = zoneDistances[index-1];
		}
		
		float sectorDist = zoneDistances[index] - lastZoneDist;
		float sectorDistPercantage = sectorDist/fullDist;
		float timeToSector = (levelMaxRealTime-fishingZonesTime-bossZoneExtraTime)* sectorDistPercantage;
		
		if(timeToSector > levelRealTime || (timeToSector < levelRealTime && (index == (zoneDistances.Count - 1))) )
		{	
			timeToSector = levelRealTime;
		}
		
		return timeToSector;
	}
	
	/// <summary>
	/// Example: a fishing time of 20 with a 25% bonus gives 20 + 5 = 25, plus 5 seconds for a
	/// middle zone or 10 for the last one. Without a requested extra time, the bonus is 0.
	/// </summary>
	public float GetFishingZoneTime(int index)
	{
		float linkBonusExtraTimePercantage = 0;
		
		if(Singleton<UserProfile>.SharedInstance().GetExtraTimeRequested() == true)
		{
			linkBonusExtraTimePercantage = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.interstitialTimeRewardValue/100f;
		}
		float linkBonusExtraTime = 0;
		float fishzoneTimeOpponent = fishingZoneManagers[index].GetFishingTime()+ Mathf.RoundToInt(fishingZoneManagers[index].GetFishingTime()* linkBonusExtraTimePercantage);
		
		if(index == (fishingZoneManagers.Length-1))
		{//last zone is bigger
			return fishzoneTimeOpponent+LAST_ZONE_OPPONENT_ADDITIONAL_TIME;
		}
		
		return fishzoneTimeOpponent+GENERAL_ZONE_OPPONENT_ADDITIONAL_TIME;
	}
	
	/// <summary>
	/// Indexes the sorted waypoints; the highest index holds the largest x.
	/// </summary>
	public float GetNextZoneTargetX(int index)
	{
		return zoneDistances[index];
	}
	
	public FishingZoneManager GetFishingZoneManager(int index)
	{
		return fishingZoneManagers[index];
	}
	
	/// <summary>
	/// The last zone in world-x order; throws when the level has no zones.
	/// </summary>
	public FishingZoneManager GetLastFishingZone()
	{
		return fishingZoneManagers[fishingZoneManagers.Length-1];
	}
	
	/// <summary>
	/// Update's race countdown starts only after this call.
	/// </summary>
	public void TriggerLevelTime()
	{
		startLevelTime = true;
	}
	
	public float GetTotalTime()
	{
		return levelMaxRealTime;
	}
	
	public float GetTotalZonesTime()
	{
		return fishingZonesTime;
	}
	
	public float GetCurrentTimeLeft()
	{
		return levelRealTime;
	}
	
	/// <summary>
	/// Takes the previous offset back out and applies a new one in the range -10 to 10 s, but only
	/// while the time left exceeds the last sector time plus 10 s. Otherwise randomTime is set to 0
	/// and the earlier offset stays in both totals.
	/// </summary>
	public void SetRandomLevelTime()
	{
		if( levelRealTime >  GetOpponentTimeToNextZone(zoneDistances.Count-1) + LAST_ZONE_OPPONENT_ADDITIONAL_TIME)
		{
			levelRealTime -= randomTime;
			levelMaxRealTime -= randomTime;

			randomTime = UnityEngine.Random.Range(-LEVELTIME_RANDOM_SECONDS,LEVELTIME_RANDOM_SECONDS);
			levelMaxRealTime += randomTime;
			levelRealTime += randomTime;
		}
		else
		{
			randomTime = 0;
		}
	} 
		
	public HUDLevelOverviewController GetLeveloverviewController()
	{
		return hudlvlOverviewController;
	}
	/// <summary>
	/// Stops the race countdown in Update and blocks opponent actions in the overview; nothing in
	/// this class clears the flag.
	/// </summary>
	public void PauseOpponent()
	{
		opponentStaysInZone = true;
		hudlvlOverviewController.AllowOpponentActions(false);
	}
	#endregion
	
	public bool GetBossZoneActive()
	{
		return bossZoneActive;
	}
	
	#region ZoneTimeController
	public ZoneTimeController GetZoneTimeController()
	{
		return ztController;
	}
	
	/// <summary>
	/// Returns false when no ZoneTimeController was found.
	/// </summary>
	public bool GetZoneTimeClockIsActive()
	{
		if(ztController != null)
		{
			return ztController.GetZoneTimeRunning();
		}
		return false;
	}
	#endregion
}
