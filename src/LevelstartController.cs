/*
 * Runs the level-start sequence as a timed state machine. Awake caches scene objects, fills in and
 * hides the intro labels, moves the signal lights to an offset, and freezes time until Start has
 * run plus 1.5 real seconds. Update then steps through INTRO, FISH_VALUE_DISPLAY and SIGNAL_LIGHT;
 * each state fires numbered steps once through checkTimer against a per-state timer that
 * SetNextState resets. During the intro, player input, the LevelController and camera following
 * are switched off, the boat is parked left of the view, and FixedUpdate pushes it toward the
 * centre. OnLevelStartGo hands control back, and the last step disables this object and the start
 * layer.
 */
using DarkTonic.MasterAudio;
using miberen;
using galrerel;
using System.Collections;
using UnityEngine;

public class LevelstartController : MonoBehaviour
{
    /// <summary>
    /// When set, the first INTRO step calls OnLevelStartGo straight away and switches to _UNKOWN,
    /// which no case handles, so none of the later intro, fish or light steps run.
    /// </summary>
    [SerializeField]
    private bool hideIntro;

    private CameraScript cameraScript;
    private PlayerInputController playerInputController;
    private BoatController boatController;
    private HUDController hudController;

    private LevelstartState currentState;
    /// <summary>
    /// Seconds since the last state change. It is summed from Time.deltaTime, so it stays at 0
    /// while timeScale is 0.
    /// </summary>
    private float lsTimer;
    /// <summary>
    /// Index of the next step to fire in the current state. If a frame's deltaTime covers several
    /// delays, several steps can fire in that one Update.
    /// </summary>
    private int lsCounter;

    private UIRoot uiRoot;
    private float camWidth;
    private float camHeight;
    private bool moveBoatToCenter;

    private GameObject labelLevelName;
    private GameObject labelCupName;
    private GameObject versusDisplay;
    private GameObject labelGo;
    private SignalLight[] signalLights;
    private float signalLightHeight;
    private float lightsInterval = 0.75f;
    private float labelGoBlinkInterval = 0.25f;
    /// <summary>
    /// Stays true until INTRO step 1 at 0.5 s. Until then, a banner change re-parks the boat
    /// through OnBannerChanged.
    /// </summary>
    private bool handleBannerChange = true;
    private LevelstartFishDisplay fishDisplay;

    private LevelConfig levelConfig;
    private QuestManager questManager;
    private GameObject hudParent;

    private HUDLevelOverviewController hudlvlOverviewController;
    /// <summary>
    /// Set in Start, so the overlay coroutine can wait until Start has run.
    /// </summary>
    private bool startDone;

    public GameObject levelStartParent { get; private set; }

    void Awake()
    {
        startDone = false;

        currentState = LevelstartState.INTRO;

        // Stays false until OnLevelStartGo sets it.
        LevelController.instance.levelstartDone = false;

        // Unsubscribed again in OnDestroy.
        Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += OnBannerChanged;

        var profile = Singleton<UserProfile>.SharedInstance().GetSaveData();
        // An interstitial is requested only when the save data has ads enabled and the running
        // level is not the tutorial.
        if (profile.monetarizationSaveData.adsEnabled && !Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
        {
            AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate>.Instance.RequestInterstitial("mnIntersitialMeta0");
        }

        LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        levelConfig = levelManager.GetLevelConfig(levelManager.GetRunningLevel());

        cameraScript = Camera.main.GetComponent<CameraScript>();
        playerInputController = FindObjectOfType<PlayerInputController>();
        boatController = FindObjectOfType<BoatController>();
        hudController = FindObjectOfType<HUDController>();

        uiRoot = GameObject.Find("NGUI_UI_Root").GetComponent<UIRoot>();
        // Converts screen pixels to UIRoot units. Example: a 1920x1080 screen with activeHeight
        // 720 gives a ratio of 0.667, so camWidth is 1280 and camHeight is 720.
        float ratio = (float)uiRoot.activeHeight / (float)Screen.height;
        camWidth = Mathf.Ceil((float)Screen.width * ratio);
        camHeight = Mathf.Ceil((float)Screen.height * ratio);

        levelStartParent = GameObject.Find("LevelStartLayer");

        labelCupName = CalriVel.GetChildByName(levelStartParent, "LabelScenarioName");
        // Tutorial and test levels show the app-name text instead of the selected cup's name.
        if (levelManager.IsRunningLevelTutorialLevel() || levelManager.IsRunningLevelTestLevel())
        {
            labelCupName.GetComponent<UILabel>().text = Language.Get("T_APPNAME");
        }
        else
        {
            labelCupName.GetComponent<UILabel>().text = leagueManager.GetCupConfig(leagueManager.GetSelectedCup()).cupName;
        }
        labelCupName.SetActive(false);

        labelLevelName = CalriVel.GetChildByName(levelStartParent, "LabelLevelName");
        labelLevelName.GetComponent<UILabel>().text = levelConfig.levelName;
        labelLevelName.SetActive(false);

        versusDisplay = CalriVel.GetChildByName(levelStartParent, "VersusDisplay");
        versusDisplay.SetActive(false);
        signalLights = levelStartParent.GetComponentsInChildren<SignalLight>();
        // Needs at least one SignalLight under the start layer. The height of the first light's
        // Box sprite is used as the offset for every light.
        signalLightHeight = CalriVel.GetChildByName(signalLights[0].gameObject, "Box").GetComponent<UISprite>().localSize.y;
        foreach (SignalLight signalLight in signalLights)
        {
            // A duration of 0 puts each light at (0, signalLightHeight) at once. SIGNAL_LIGHT step
            // 0 tweens the lights back to the origin.
            TweenPosition.Begin(signalLight.gameObject, 0f, new Vector3(0f, signalLightHeight));
        }
        labelGo = CalriVel.GetChildByName(levelStartParent, "LabelGo");
        labelGo.GetComponent<UILabel>().text = Language.Get("T_LEVELSTART_GO");
        labelGo.SetActive(false);
        fishDisplay = CalriVel.GetChildByName(levelStartParent, "FishDisplay").GetComponent<LevelstartFishDisplay>();

        hudParent = CalriVel.GetChildByName(uiRoot.gameObject, "HUDLayer");

        questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger(Singleton<LevelManager>.SharedInstance().GetRunningLevel());

        hudlvlOverviewController = FindObjectOfType<HUDLevelOverviewController>();

        //delayed fade out to ensure framerate draw have time to apply
        Singleton<PopupManager>.SharedInstance().ShowSceneTransitionOverlay();
        StartCoroutine(CoroutineHandleTransitionOverlay());
    }

    void Start()
    {
        startDone = true;
    }

    IEnumerator CoroutineHandleTransitionOverlay()
    {
        // While timeScale is 0, Update still runs with zero deltaTime. INTRO step 0, whose delay
        // is 0, fires on the first frame, and the later steps wait until time resumes here.
        Time.timeScale = 0f;

        while (!startDone)
        {
            yield return null;
        }

        // Real time is used because scaled time does not advance while timeScale is 0.
        float delayTime = Time.realtimeSinceStartup + 1.5f;

        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return null;
        }

        // Sets timeScale to 1 whatever it was before the freeze, then removes the overlay icon and
        // fades the overlay over 0.5 s.
        Time.timeScale = 1f;
        Singleton<PopupManager>.SharedInstance().RemoveSceneTransitionOverlayIcon();
        Singleton<PopupManager>.SharedInstance().RemoveSceneTransitionOverlay(.5f);
    }

    void Update()
    {
        lsTimer += Time.deltaTime;

        switch (currentState)
        {
            case LevelstartState.INTRO:
                #region LevelStartIntro
                if (checkTimer(0, 0))
                {
                    OnLevelStartIntro();

                    LevelController.instance.dflAudioController.OnLevelIntroStart();

                    Singleton<LeagueManager>.SharedInstance().InitLevelFishDataStart();
                    Singleton<LeagueManager>.SharedInstance().UpdateSaveDataOnLevelStart();

                    // With hideIntro, control is given back immediately, and the state moves to
                    // one with no handling.
                    if (hideIntro)
                    {
                        OnLevelStartGo();
                        SetNextState(LevelstartState._UNKOWN);
                    }
                }
                if (checkTimer(1, 0.5f))
                {
                    handleBannerChange = false;
                }
                if (checkTimer(2, 1.25f))
                {
                    // Cup and level labels get the same pair of scale calls at 1.25 s, and the
                    // versus display gets it at 2 s.
                    CalriVel.NGUIScaleTo(labelCupName, 0, 1.25f, 0.75f);
                    CalriVel.NGUIScaleTo(labelCupName, 1.25f, 1, 0.25f);
                    CalriVel.NGUIScaleTo(labelLevelName, 0, 1.25f, 0.75f);
                    CalriVel.NGUIScaleTo(labelLevelName, 1.25f, 1, 0.25f);
                }
                if (checkTimer(3, 2))
                {
                    CalriVel.NGUIScaleTo(versusDisplay, 0, 1.25f, 0.75f);
                    CalriVel.NGUIScaleTo(versusDisplay, 1.25f, 1, 0.25f);
                }
                if (checkTimer(4, 2.75f))
                {
                    // At 2.75 s the timer and counter reset, so the fish steps count from 0 again.
                    SetNextState(LevelstartState.FISH_VALUE_DISPLAY);
                }
                #endregion
                break;
            case LevelstartState.FISH_VALUE_DISPLAY:
                #region FishValueDisplay
                if (checkTimer(0, 0))
                {
                    fishDisplay.FadeIn(0.5f);
                }
                if (checkTimer(1, 1))
                {
                    // From 1 s into this state, FixedUpdate starts setting the boat's velocity
                    // toward the screen centre.
                    moveBoatToCenter = true;
                }
                if (checkTimer(2, 2.3f))
                {
                    // Labels tween to x 0 and to their current y plus camHeight over 0.6 s,
                    // staggered at 2.3, 2.5 and 2.7 s.
                    TweenPosition.Begin(labelCupName, 0.6f, new Vector3(0, labelCupName.transform.position.y + camHeight));
                }
                if (checkTimer(3, 2.5f))
                {
                    TweenPosition.Begin(labelLevelName, 0.6f, new Vector3(0, labelLevelName.transform.position.y + camHeight));
                }
                if (checkTimer(4, 2.7f))
                {
                    TweenPosition.Begin(versusDisplay, 0.6f, new Vector3(0, versusDisplay.transform.position.y + camHeight));
                }
                if (checkTimer(5, 3f))
                {
                    SetNextState(LevelstartState.SIGNAL_LIGHT);
                }
                #endregion
                break;
            case LevelstartState.SIGNAL_LIGHT:
                #region SignalLight
                // Step 0 slides the lights back to the origin over 0.5 s and starts the quests for
                // the running level.
                if (checkTimer(0, 0))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        TweenPosition.Begin(signalLights[i].gameObject, 0.5f, Vector3.zero);
                    }

                    questManager.OnQuestStart();
                    // The quest hint arrow is shown only when quests are used and the ARROW_QUEST
                    // hint is not yet finished.
                    if (questManager.useQuests && !TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_QUEST))
                    {
                        TutorialHintArrow questDown = CalriVel.GetChildByName(hudParent, "TutorialHintArrowQuest").GetComponent<TutorialHintArrow>();
                        questDown.SetVisible(questDown.visibleDuration);
                    }
                }
                // Red steps fire at 1.5, 2.25 and 3.0 s, each passing a different single true
                // flag. Green and control hand-back follow at 3.75 s.
                float startOffset = 1.5f;
                if (checkTimer(1, startOffset + (lightsInterval * 0)))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeInLights(SignalLight.LightColor.RED, true, false, false);
                    }
                    MasterAudio.PlaySound3DAtVector3("GroupLevelStartSFX", cameraScript.gameObject.transform.position, 1, null, 0, "SFX_Levelstart_Beep_1");
                }
                if (checkTimer(2, startOffset + (lightsInterval * 1)))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeInLights(SignalLight.LightColor.RED, false, true, false);
                    }
                    MasterAudio.PlaySound3DAtVector3("GroupLevelStartSFX", cameraScript.gameObject.transform.position, 1, null, 0, "SFX_Levelstart_Beep_1");
                }
                if (checkTimer(3, startOffset + (lightsInterval * 2)))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeInLights(SignalLight.LightColor.RED, false, false, true);
                    }
                    MasterAudio.PlaySound3DAtVector3("GroupLevelStartSFX", cameraScript.gameObject.transform.position, 1, null, 0, "SFX_Levelstart_Beep_1");
                    fishDisplay.FadeOut(0.3f);
                }
                if (checkTimer(4, startOffset + (lightsInterval * 3)))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeOutLights(SignalLight.LightColor.RED, true, true, true);
                        signalLights[i].FadeInLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                    hudController.FadeInHudControlButtons(.5f);
                    hudController.FadeInHudLevelInfo(.5f);

                    // The jump button gets y 100 by default and is raised to y 268 outside the
                    // tutorial, where the inventory and dynamite buttons also fade in.
                    hudController.SetPositionJumpButton(new Vector3(-86f, 100f, 0f));

                    if (!Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
                    {
                        hudController.FadeInInventory(.5f);
                        hudController.FadeInDynamiteButton(.5f);
                        hudController.SetPositionJumpButton(new Vector3(-86f, 268f, 0f));
                    }

                    OnLevelStartGo();
                    MasterAudio.PlaySound3DAtVector3("GroupLevelStartSFX", cameraScript.gameObject.transform.position, 1, null, 0, "SFX_Levelstart_Beep_2");
                }
                // goTimerStart is 1.5 + 0.75 * 3 = 3.75 s. The blink steps fire at 3.75, 4.0,
                // 4.25, 4.5, 4.75 and 5.0 s, and teardown fires at 5.81 s.
                float goTimerStart = startOffset + (lightsInterval * 3);
                if (checkTimer(5, goTimerStart + (labelGoBlinkInterval * 0)))
                {
                    labelGo.SetActive(true);

                    // The move-on controller is optional, so it is used only when the
                    // LevelController returns one.
                    if (LevelController.instance.GetMoveOnController() != null)
                    {
                        LevelController.instance.GetMoveOnController().AllowMoveOn(true, 0.5f);
                    }
                }
                if (checkTimer(6, goTimerStart + (labelGoBlinkInterval * 1)))
                {
                    labelGo.SetActive(false);
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeOutLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                }
                if (checkTimer(7, goTimerStart + (labelGoBlinkInterval * 2)))
                {
                    labelGo.SetActive(true);
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeInLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                    // The level-start audio call comes on the second "go" blink, at 4.25 s.
                    LevelController.instance.dflAudioController.OnLevelStart();
                }
                if (checkTimer(8, goTimerStart + (labelGoBlinkInterval * 3)))
                {
                    labelGo.SetActive(false);
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeOutLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                }
                if (checkTimer(9, goTimerStart + (labelGoBlinkInterval * 4)))
                {
                    labelGo.SetActive(true);
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        signalLights[i].FadeInLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                }
                // At 5.0 s the lights slide back to their offset over 0.25 s and the green lights
                // fade out.
                if (checkTimer(10, goTimerStart + (labelGoBlinkInterval * 5)))
                {
                    for (int i = 0; i < signalLights.Length; i++)
                    {
                        TweenPosition.Begin(signalLights[i].gameObject, 0.25f, new Vector3(0f, signalLightHeight));
                        signalLights[i].FadeOutLights(SignalLight.LightColor.GREEN, true, true, true);
                    }
                    labelGo.SetActive(false);
                }
                if (checkTimer(11, goTimerStart + (labelGoBlinkInterval * 5) + 0.81f))
                {
                    hudlvlOverviewController.FadeInOverview();
                    hudlvlOverviewController.TriggerOpponentMovement();

                    LevelController.instance.TriggerLevelTime();

                    // Deactivating this object stops further Update calls. The remaining lines
                    // still run in this call.
                    gameObject.SetActive(false);
                    fishDisplay.Cleanup();
                    levelStartParent.SetActive(false);
                }
                #endregion
                break;
        }
    }

    public void FixedUpdate()
    {
        if (moveBoatToCenter)
        {
            // Keeps pushing the boat until UpdateBoatMovementToCenter returns false, which clears
            // the flag.
            moveBoatToCenter = UpdateBoatMovementToCenter();
        }
    }

    /// <summary>
    /// Fires at most once per step index: only when counterValue is the next step and the state
    /// timer has reached the delay. Example: with lsCounter 2 and lsTimer 1.3, checkTimer(2, 1.25)
    /// returns true and sets the counter to 3, while checkTimer(3, 2) stays false until 2 s.
    /// </summary>
    private bool checkTimer(int counterValue, float delay)
    {
        if (lsCounter == counterValue && lsTimer >= delay)
        {
            lsCounter++;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resetting both the timer and the counter makes the new state's step 0, whose delay is 0,
    /// fire on the next Update.
    /// </summary>
    private void SetNextState(LevelstartState nextState)
    {
        lsTimer = 0;
        lsCounter = 0;
        currentState = nextState;
    }

    /// <summary>
    /// Takes input, LevelController updates and horizontal camera movement away for the intro, then
    /// parks the boat off to the left.
    /// </summary>
    private void OnLevelStartIntro()
    {
        playerInputController.handlePlayerControls = false;
        LevelController.instance.enabled = false;
        cameraScript.freezeCamPosX = true;
        boatController.handleInputX = false;
        boatController.handleCameraBorders = false;

        SetInitialBoatPosition();
    }

    /// <summary>
    /// Undoes each switch made in OnLevelStartIntro, marks the level start as done and starts skill
    /// tracking.
    /// </summary>
    private void OnLevelStartGo()
    {
        playerInputController.handlePlayerControls = true;
        LevelController.instance.enabled = true;
        LevelController.instance.levelstartDone = true;
        boatController.StartSkillTracking();
        cameraScript.freezeCamPosX = false;
        boatController.handleInputX = true;
        boatController.handleCameraBorders = true;
    }

    /// <summary>
    /// Acts only before control is handed back and while the boat is at or left of the view's
    /// midpoint, cameraLeft plus half of screenWidth. Speed falls from 4.5 at half a screen left of
    /// centre toward 0.5 at the centre. Example: screenWidth 20 and the boat 5 units left of centre
    /// give 4 * (5 / 10) + 0.5 = 2.5. A dist of 0 or below uses half the width, which gives 4.5.
    /// </summary>
    private bool UpdateBoatMovementToCenter()
    {
        if (!boatController.handleInputX)
        {
            if (boatController.transform.position.x <= (ScreenInfo.cameraLeft + (ScreenInfo.screenWidth * 0.5f)))
            {
                float dist = ScreenInfo.cameraCenter.x - boatController.transform.position.x;
                if (dist <= 0)
                {
                    dist = ScreenInfo.screenWidth / 2;
                }
                float xVel = 4 * (dist / (ScreenInfo.screenWidth / 2)) + 0.5f;
                boatController.myRigidbody2D.velocity = new Vector2(xVel, 0);
                return true;
            }
        }

        // Returning false stops FixedUpdate from calling again. The rigidbody keeps its last
        // velocity.
        return false;
    }

    /// <summary>
    /// Places the boat's right edge 1.5 units left of the view's left edge. Example: cameraLeft -10
    /// and a collider 4 wide give x = -13.5. The cast needs the boat's Collider2D to be a
    /// BoxCollider2D.
    /// </summary>
    private void SetInitialBoatPosition()
    {
        Vector3 boatPos = boatController.transform.position;
        BoxCollider2D boatCollider = (BoxCollider2D)boatController.GetComponent<Collider2D>();
        float newPosX = ScreenInfo.cameraLeft - boatCollider.size.x / 2 - 1.5f;
        boatController.transform.position = new Vector3(newPosX, boatPos.y, boatPos.z);
    }

    /// <summary>
    /// Re-parks the boat only while handleBannerChange is still true, before 0.5 s into the intro.
    /// </summary>
    private void OnBannerChanged()
    {
        if (handleBannerChange)
        {
            SetInitialBoatPosition();
        }
    }

    void OnDestroy()
    {
        if (Singleton<GlobalAdManager>.SharedInstance() != null)
        {
            // Pairs with the subscription made in Awake.
            Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged -= OnBannerChanged;
        }
    }
}
