/**
 * @file FishingZoneManager.cs
 * @date 12.01.2016
 * @brief Eine FishingZone moderiert die Fischszene.
 */

using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/** @class FishingZoneManager
 * @brief Auswerter einer FishingZone.
 * @ingroup Fishing
 * Eine FishingZone moderiert die Fische in einer gewissen Bucht. FischZonen kommen diverse vor
 * und werden auch unterschiedlich benannt. Wird das Boot in eine FishingZone gelenkt, verändert sich
 * in der Regel einiges in dem Spiel. Außerdem zeichnet jede Zone für sich selbst die Qualität der
 * Inanspruchnahme durch den Spieler auf. Sinkt die Zahl der gezeichneten Fische unter ein festgelegtes
 * Mindestmaß, dann verliert das Spiel und startet neu.
*/
public class FishingZoneManager : MonoBehaviour
{
    /** Die X-Verschiebung der Fischzone auf die eigentliche Fischzone. */
    [SerializeField]
    private float  fishingZoneOffsetX = 1.5f;
    /** Ab hier beginnt die FishingZone.*/
    public float fishingZonePosStart { get; private set; }
    /** Hier endet die FishingZOne.*/
    public float fishingZonePosEnd { get; private set; }
    /** Ab hier kann die Kamera pannen.*/
    public float fishingZonePosCamStart { get; private set; }
    /** Hier endet die Pannmöglichkeit der Kamera.*/
    public float fishingZonePosCamEnd { get; private set; }
    /** Solange die FishingZone noch aktiv ist, reicht ein Blick zur Wasseroberfläche zu prüfen.*/
    public bool isZoneActive { get; private set; }

    /// <summary>
    /// Marks this zone as the level's last one, which CheckZoneTime needs before it tracks the
    /// score race at all.
    /// </summary>
    public void SetIsLastZone(bool value)
    {
        isLastZone = value;
    }

    public List<GameObject> GetFishZonePrefabs(){
        return fishPrefabs;
    }

    /// <summary>
    /// Returns the scaled fishing time rounded to whole seconds, e.g. 10 * 0.8 = 8. The rewarded
    /// bonus that OnZoneStart adds is not included.
    /// </summary>
    public int GetFishingTime()
    {
        return Mathf.RoundToInt(fishingTime * fishingTimeModifier);
    }

    /// <summary>
    /// Static, so one consumed time reward stays active for every zone that starts after it, not
    /// just the current one.
    /// </summary>
    public static bool extraTimeActive = false;

    /** Solange die Zone aktiv ist, wird die Zeit bis zum Schluss mitgezählt.*/
    [SerializeField]
    private int fishingTime = 10;

    [SerializeField]
    private GameObject fishSituationContainer;

    /** gesammelte Fischprefabs der Fischzone */
    private List<GameObject> fishPrefabs;

    /** Quest-Manager des laufenden Levels */
    private QuestManager questManager;

    /** FischZone im eigentlichen Sinn ist im Spielablauf aktiv */
    private bool fishingZoneInitialized = false;
    /** Aktuelle Prefab/Spiel-Fisch */
    private CharController activeCharacter;
    /** Prefab der Bojen an Start und Ende der Zone */
    public GameObject buoyObject;
    private GameObject[] buoyFlag = null;
    private GameObject[] buoySpot = null;
    private SpriteRenderer[] buoyTemplateRenderer;
    private OpponentPreview opponentPreview;
    private BoatController boatController;
    /** Der Manager für die Zeitzählung, welche für die Zone verwendet wird */
    private ZoneTimeController zoneTimeController;
    /** z.B. FishingSpotGizmo generiert die FishingZone im Spiel. */
    private FishingSpotGizmo fishingSpotGizmo;
    /** HUD-Ding auf dem FishingBar-Prefab; weil der Gegner auftaucht */
    private HUDCheckpointOpponentScore checkpoint;
    /** Der FishSpawner, der den Versatz der Spindel bewirkt. */
    private FishSpawnerZone zoneSpawner;
    /** BG Management */
    private HUDLevelOverviewController levelOverviewController;
    /** Kamera-Script, brauchen wir jetzt für die FishZone*/
    private CameraScript cameraScript;
    /** Ist das der letzte Hafen, dann müssen mehr Arbeiten erledigt werden. */
    private bool isLastZone;
    /* Ist der Gegner in der Zone anwesend, ist dieser true */
    private bool opponentIsInZone;
    /* Ist der Spieler in der Zone anwesend, ist dieser true */
    private bool playerIsInZone;
    /// <summary>
    /// Starts true so the first time notification in the last zone compares the scores. Once the
    /// player leads at one second or more, it stays false for the rest of the zone.
    /// </summary>
    private bool isPlayerScoreWorse = true;
    /* Ist der Ereignisnetz schon gespannt? Wir behelfen uns immer wieder damit. */
    private bool isEventActive;
    public bool hasOpponent = true;
    /// <summary>
    /// Defaults to true so a preview created before OpponentArrivedInZone runs comes in from the
    /// right side.
    /// </summary>
    private bool opponentSpawnsFromRight = true;

    /** In dieser Liste stehen die FishingZone-Shine (DFL)*/
    private List<GameObject> activeShines;
    /** Startflagge */
    private List<GameObject> startingFlags;
    /** Endflagge */
    private List<GameObject> endingFlags;
    /* Opponnent Template sollte gestartet werden */
    private GameObject prevChar;
    /* Wurde die Zeit fast aufgebraucht, und der Gegner soll rausschwimmen? */
    private bool opponentSpawned = false;    
    /// <summary>
    /// Set when the opponent leaves, but never read in the code shown here.
    /// </summary>
    private bool opponentLeaveZone;
    /* Wie lange bleibt der Gegner bis zu <previewTime> in der Zone? */
    private float fishingTimeModifier = 0.8f;

    /// <summary>
    /// The zone edges are widened by fishingZoneOffsetX on both sides of the gizmo spots, e.g.
    /// start 10 and end 30 give the range 8.5 to 31.5.
    /// </summary>
    void Awake(){
        zoneTimeController = Object.FindObjectOfType<ZoneTimeController> ();
        fishingSpotGizmo = GetComponent<FishingSpotGizmo> ();
        zoneSpawner = GetComponent<FishSpawnerZone> ();
        fishingZonePosStart = fishingSpotGizmo.fishingSpotStart.position.x - fishingZoneOffsetX;
        fishingZonePosEnd = fishingSpotGizmo.fishingSpotEnd.position.x + fishingZoneOffsetX;
        activeCharacter = LevelController.instance.charController;
        isZoneActive = false;
        // The quest manager has to exist before CollectZoneFishPrefabs, which reads useQuests from
        // it.
        questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
        CollectZoneFishPrefabs ();

        buoySpot = new GameObject[2];
        buoyTemplateRenderer = new SpriteRenderer[2];
        buoyFlag = new GameObject[2];

        // The children "BuoySpotStart" and "BuoySpotEnd" must exist, or GetComponent throws here.
        buoySpot[0] = CalriVel.GetChildByName(gameObject, "BuoySpotStart");
        buoyTemplateRenderer[0] = buoySpot[0].GetComponent<SpriteRenderer>();

        buoySpot[1] = CalriVel.GetChildByName(gameObject, "BuoySpotEnd");
        buoyTemplateRenderer[1] = buoySpot[1].GetComponent<SpriteRenderer>();

        checkpoint = FindObjectOfType<HUDCheckpointOpponentScore>();
        boatController = LevelController.instance.boatController;
        cameraScript = Camera.main.GetComponent<CameraScript>();
        levelOverviewController = FindObjectOfType<HUDLevelOverviewController>();
    }

    /// <summary>
    /// isEventActive keeps the banner handler from being subscribed twice across repeated enable
    /// calls.
    /// </summary>
    void OnEnable()
    {
        GlobalAdManager adManager = Singleton<GlobalAdManager>.SharedInstance();
        if (adManager && Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.adsEnabled && !isEventActive)
        {
            isEventActive = true;
            Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += HandleOnBannerChanged;
        }
    }

    /// <summary>
    /// The handler is removed only if OnEnable added it; isEventActive tracks that.
    /// </summary>
    void OnDisable()
    {
        GlobalAdManager adManager = Singleton<GlobalAdManager>.SharedInstance();
        if (adManager && isEventActive)
        {
            isEventActive = false;
            Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged -= HandleOnBannerChanged;
        }
    }

    /// <summary>
    /// CheckZoneTime is subscribed only while the zone is active, so a zone destroyed mid-session
    /// has to unsubscribe here or the static event keeps a reference to it.
    /// </summary>
    void OnDestroy()
    {
        if (isZoneActive)
        {
            ZoneTimeController.OnTimeNotified -= CheckZoneTime;
        }
    }

    /** Ändert sich das Banner, werden die Kamerapositionen der Zone im nächsten Frame neu berechnet. */
    void HandleOnBannerChanged()
    {
        StartCoroutine(WaitForNextFrameUpdateZonePos());
    }

    /// <summary>
    /// Waits one frame, presumably so the screen width has settled after the banner change before
    /// the camera range is computed again.
    /// </summary>
    IEnumerator WaitForNextFrameUpdateZonePos()
    {
        yield return null;
        UpdateFishingZoneCamPositions(false);
    }

    public float GetFishingWidth(){
       return fishingSpotGizmo.width;
    }

    /// <summary>
    /// The lists are created here, so OnZoneStart and OnZoneFinished must not run before Start.
    /// </summary>
    void Start () {
        activeShines = new List<GameObject> ();
        startingFlags = new List<GameObject> ();
        endingFlags = new List<GameObject> ();

        for (int i = 0; i < buoySpot.Length; ++i) {
			// The template sprite only marks the spot; the buoy instance replaces it.
			if (buoyTemplateRenderer[i]) {
				Destroy (buoyTemplateRenderer [i]);
			}

			if(buoyObject != null)  {
				GameObject buoyInstance = Instantiate (buoyObject);
				buoyInstance.transform.parent = buoySpot [i].transform;
				buoyInstance.transform.localPosition = Vector3.zero;

                GameObject start = CalriVel.GetChildByName(buoyInstance, "FlagStart");
                GameObject end = CalriVel.GetChildByName(buoyInstance, "FlagEnd");
                // flip start bouy horizontally
                if (i == 1) {
                  start.transform.localScale = new Vector3(-start.transform.localScale.x, start.transform.localScale.y, 1);
                }
                startingFlags.Add(start);
                endingFlags.Add(end);
                end.SetActive(false);
			} else {
				Debug.Log ("NO BUOY OBJECT SET!");
			}

            // The shine is looked up under the buoy spot's parent, not under the buoy itself, and
            // it is added even when no buoy prefab is set.
            GameObject shine = CalriVel.GetChildByName(buoySpot[i].transform.parent.gameObject, "ActiveShine");
            activeShines.Add(shine);
            shine.SetActive (false);
		}

        if (hasOpponent)
        {
            CreateOpponentPreview();
        }

        StartCoroutine ("UpdateFishSpawner");
        // Passing true skips the camera update, because the camera may not be ready during Start.
        UpdateFishingZoneCamPositions(true);

        /* Gibt es da noch Ziele, die Gegenstände zerstören müssen? */
        Quest quest = questManager.selectedQuest;

        // Destroyable objects fill the container's child slots in order until either the slots or
        // the quest's object list run out. destroyableIndex lives on the quest, so it carries over
        // across zones.
        if (questManager.useQuests && fishSituationContainer != null && quest.type == Quest.QuestType.DESTROY_OBJECTS)
        {
            Transform situationContainerTransform = fishSituationContainer.transform;
            for (var i = 0; i < situationContainerTransform.childCount && quest.destroyableIndex < quest.questDestroyableObjects.Length; ++ i)
            {
                var destroyablePrefab = quest.questDestroyableObjects[quest.destroyableIndex];
                var destroyable = GameObject.Instantiate(destroyablePrefab);
                destroyable.transform.parent = situationContainerTransform.GetChild(i);

                var destroyableComponent = destroyable.GetComponent<DestroyableObject>();
                if (destroyableComponent)
                    destroyableComponent.SetQuestManager(questManager);
                else
                    Debug.LogError("Quest object is not destroyable!");

                quest.destroyableIndex ++;
            }
        }
    }


    /** Berechnet die Kamerapositionen der FishingZone neu. */
    void UpdateFishingZoneCamPositions(bool OnStart)
    {
        // The camera center can pan only half a screen inside each edge, e.g. start 8.5 with width
        // 12 gives 14.5. In a zone narrower than one screen, CamStart ends up greater than CamEnd.
        fishingZonePosCamStart = fishingZonePosStart + ScreenInfo.screenWidth * 0.5f;
        fishingZonePosCamEnd = fishingZonePosEnd - ScreenInfo.screenWidth * 0.5f;

        if(cameraScript != null && !OnStart)
            cameraScript.UpdateFishingZone();
    }


    /** Startet den Spawner, sobald die Zone den rechten Kamerarand erreicht hat. */
    IEnumerator UpdateFishSpawner(){
        // Polls every half second until the zone's left edge reaches the right camera border. The
        // loop ends once the spawner reports that it is active.
        while(!zoneSpawner.spawnerActive){
            float spawnPosX = this.transform.position.x;
            float leftSpawnBorder = spawnPosX;
            if(leftSpawnBorder <= ScreenInfo.cameraRight){
                zoneSpawner.StartSpawning();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /** Startet die Zone. Die Zeitzählung beginnt, Audio, Shines und Flaggen werden umgeschaltet. */
    public void OnZoneStart(){
        // The timer is started only once per zone; on later calls only the audio, move-on state,
        // shines and flags are switched again.
        if (!isZoneActive && !fishingZoneInitialized)
        {
            fishingZoneInitialized = true;
            boatController.startCameraMovementAfterRevive = false;
            float t_fishingTime = fishingTime * fishingTimeModifier;
            MonetarizationSaveData saveData = Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
            // The pending reward is used up on the first zone and then stays on through
            // extraTimeActive.
            if (saveData.interstitialTimeRewardAvailable == true)
            {
                saveData.interstitialTimeRewardAvailable = false;
                extraTimeActive = true;
            }

            if (extraTimeActive == true)
            {
                // The bonus is a percentage of the scaled time, rounded, e.g. 8 s with a value of
                // 25 gives 8 + 2 = 10 s.
                t_fishingTime += Mathf.RoundToInt(t_fishingTime * (Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData.interstitialTimeRewardValue / 100.0f));
            }
            zoneTimeController.StartZone(t_fishingTime);
            isZoneActive = true;
            // This subscription is removed again in OnZoneFinished or OnDestroy.
            ZoneTimeController.OnTimeNotified += CheckZoneTime;
            playerIsInZone = true;
        }

        // now we are in the fishing zone
        LevelController.instance.dflAudioController.OnEnterFishingZone();
        // with entering the zone we want to play the taunt sound
        activeCharacter.PlayVocalSound(VocalAudioController.VocalType.VOCAL_FISHING, true, 0);

        LevelController.instance.GetMoveOnController().AllowMoveOn(false, 0.5f);

        for (int i =0; i < activeShines.Count; i++) {
            activeShines [i].SetActive (true);
        }

        for (int i =0; i < startingFlags.Count; i++) {
            startingFlags [i].SetActive (true);
        }

        for (int i =0; i < endingFlags.Count; i++) {
            endingFlags [i].SetActive (false);
        }

    }


    /** Beendet die Zone: der Spawner stoppt, Audio und Weiterfahrt werden zurückgesetzt,
     * Shines und Flaggen umgeschaltet. */
    public void OnZoneFinished(){
        // Unlike OnZoneStart, nothing here guards this method; fishingZoneInitialized stays true,
        // so the zone can never be started again.
        isZoneActive = false;

        boatController.startCameraMovementAfterRevive = true;

        zoneSpawner.FinishSpawning ();

        // We have left the fishing zone and returned to land
        LevelController.instance.dflAudioController.OnLeaveFishingZone();

        ZoneTimeController.OnTimeNotified -= CheckZoneTime;

        LevelController.instance.GetMoveOnController().AllowMoveOn(true, 2);


        for (int i =0; i < activeShines.Count; i++) {
            activeShines [i].SetActive (false);
        }

        for (int i =0; i < startingFlags.Count; i++) {
            startingFlags [i].SetActive (false);
        }

        for (int i =0; i < endingFlags.Count; i++) {
            endingFlags [i].SetActive (true);
        }

        opponentSpawned = false;
    }


    /// <summary>
    /// Fills the list fishPrefabs with the default fish prefabs and the prefabs for the fish that have to be captured for a quest
    /// </summary>
    void CollectZoneFishPrefabs()
    {

        // Uses a copy so that adding quest fish does not change the spawner's default list.
        fishPrefabs = zoneSpawner.GetCopyOfDefaultFishPrefabList();

        if (questManager.useQuests)
        {
            // The prefab index i matches the position in questFishAttributeArray.
            for (var i = 0; i < questManager.selectedQuest.questFishAttributeArray.Length; i++)
            {
                fishPrefabs.Add(questManager.GetQuestFishPrefab(i));
            }
        }
    }


    /** Nur falls der Gegner im Spiel ist. */
    void CreateOpponentPreview(){
        // Placed one screen to the right of the zone, one unit above the water, at z 0.65, and
        // kept hidden until it is activated.
        prevChar = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Player/OpponentPreview/OpponentPreview"));
        prevChar.transform.parent = this.transform;

        float waterX = transform.position.x + ScreenInfo.screenWidth;
        float waterY = WaterManager.GetGlobalCurrentWaterY(transform.position.x) + 1;
        prevChar.transform.position = new Vector3((float)waterX, (float)waterY, 0.65f);
        PlayerConfig opponent = Singleton<LeagueManager>.SharedInstance().GetCurrentNPCOpponent(Singleton<LeagueManager>.SharedInstance().GetSelectedCup());

        opponentPreview = prevChar.GetComponent<OpponentPreview>();
        opponentPreview.AssignOpponent(opponent);
        // The preview lasts three quarters of the scaled time, e.g. 10 * 0.75 * 0.8 = 6 s. Any
        // rewarded bonus is not counted.
        opponentPreview.previewTime = fishingTime * 0.75f * fishingTimeModifier;
        opponentPreview.fzm = this;
        prevChar.SetActive (false);
    }

    public void OpponentArrivedInZone(){
        opponentIsInZone = true;
        if (this == LevelController.instance.GetLastFishingZone())
        {
            levelOverviewController.TriggerWarningDisplay();
            if(Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
            {
                LevelController.instance.PauseOpponent();
            }
        }
        // Half of the spawner's maximum score is added when the opponent arrives and half when it
        // leaves, so a full visit adds the whole maximum.
        Singleton<LeagueManager>.SharedInstance().AddCurrentSpawnerScoreMax((int)(zoneSpawner.scoreMax * 0.5f));

        // If the player is not there yet, the opponent comes in from the right; otherwise it comes
        // in from the left edge of the camera.
        if (!playerIsInZone)
        {
            opponentSpawnsFromRight = true;

        }
        else
        {
            opponentSpawnsFromRight = false;
        }
    }

    public void OpponentLeavesZone(){
        opponentIsInZone = false;
        Singleton<LeagueManager>.SharedInstance().AddCurrentSpawnerScoreMax((int)(zoneSpawner.scoreMax * 0.5f));
        if (hasOpponent)
        {
            opponentPreview.LeaveArea();
        }
        opponentLeaveZone = true;
        if (hasOpponent && checkpoint != null)
        {
            checkpoint.HideOpponentScore();
        }
    }

    public void PlayerEntersZone(){
        if (!playerIsInZone)
        {
            playerIsInZone = true;
        }

        if (opponentIsInZone && hasOpponent)
        {
            opponentPreview.ActivateOpponentPreview(opponentSpawnsFromRight);
        }
    }

    public void PlayerLeavesZone()
    {
        if (playerIsInZone)
            playerIsInZone = false;

        if (opponentIsInZone && hasOpponent)
        {
            opponentPreview.ActivateOpponentPreview(opponentSpawnsFromRight);
        }
    }

    void ActivateOpponentPreview(bool spawnRight)
    {
        if (hasOpponent && prevChar != null)
        {
            prevChar.SetActive(true);
            if (spawnRight)
            {
                // Limited to the zone width so that the opponent never appears beyond the end of
                // the zone.
                var opponentXPos = Mathf.Min(transform.position.x + ScreenInfo.screenWidth, transform.position.x + GetFishingWidth());
                var opponentYPos = WaterManager.GetGlobalCurrentWaterY(transform.position.x) + 1;
                prevChar.transform.position = new Vector3((float)opponentXPos, (float)opponentYPos, 0.65f);
            }
            else
            {
                // Just off the left camera edge, but never left of the zone start.
                var opponentXPos = Mathf.Max(ScreenInfo.cameraLeft - 2, transform.position.x);
                prevChar.transform.position = new Vector3((float)opponentXPos, WaterManager.GetGlobalCurrentWaterY(transform.position.x) + 1, prevChar.transform.position.z);
            }
            opponentPreview.forceActivate = true;
            opponentPreview.InitWaypoints();
            // The hint arrow is added every time the preview is activated until the hint is marked
            // as finished.
            if(!TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_OPPONENT))
            {
                TutorialHintArrowCreator hintArrow = opponentPreview.gameObject.AddComponent<TutorialHintArrowCreator>();
                hintArrow.hintID = TutorialHint.HintID.ARROW_OPPONENT;
                hintArrow.useCustomScale = true;
                hintArrow.customScale = new Vector3(0.7f, 0.7f, 1);
                hintArrow.arrowOffset = new Vector3(0, 50, 0);
            }
        }
    }

    void CheckZoneTime(float currentTime)
    {
        if (isLastZone && isPlayerScoreWorse)
        {
            var lm = Singleton<LeagueManager>.SharedInstance();
            var up = Singleton<UserProfile>.SharedInstance();
            // While time remains, the flag is updated; it can only turn false, which ends the
            // check. When the timer reaches zero while the player is still behind, a win is
            // checked once more, so the achievement goes to a player who was behind until the last
            // second.
            if (currentTime >= 1)
            {
                isPlayerScoreWorse = lm.GetOpLevelScoreCurrent() > up.GetCurrentLevelScore();
            }
            else if(isPlayerScoreWorse && currentTime <= 0)
            {
                bool hasWon = lm.GetOpLevelScoreCurrent() < up.GetCurrentLevelScore();
                if (hasWon)
                {
                    Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_NO_STRESS, 1);
                }
            }
        }
    }

    /** Show Opponent if Player in Fishing Zone */
    void Update()
    {

        // SetOpponentSpawned ensures the preview is placed only once per visit, not every frame.
        if (hasOpponent && opponentIsInZone && playerIsInZone && !opponentPreview.GetOpponentSpawned())
        {
            ActivateOpponentPreview(opponentSpawnsFromRight);
            opponentPreview.SetOpponentSpawned(true);
        }
    }

    public void StopOpponent()
    {
        if (hasOpponent && opponentIsInZone)
        {
            if (opponentPreview.GetOpponentSpawned())
            {
                if (opponentPreview.gameObject.activeSelf)
                {
                    opponentPreview.gameObject.SetActive(false);
                }
            }
        }
    }
}
