/*
 * Runs the single-player end-of-level results sequence. It hides the level, scores the match
 * against the NPC opponent, writes money, league weights and match data to the save data, then
 * plays a timed series of result animations. Start caches scene objects and parks most result
 * panels hidden or off-screen, leaving the state at _UNKOWN so Update stays idle. StartResultScene
 * computes both scores, the stars and the earned cents, commits them and switches to INTRO. Update
 * then walks INTRO, CAUGHT_FISH, STARS and RANK_INFO to FINISHED, using checkTimer so each
 * numbered step fires once, in order, after its delay, while FixedUpdate pushes the boat off the
 * right edge. The back-to-menu button ends the sequence by saving and loading the menu scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using galrerel;
using miberen;
using DarkTonic.MasterAudio;

public class LevelResultsSPController : MonoBehaviour {

    private UIRoot uiRoot;
    private CameraScript cameraScript;
    private PlayerInputController playerInputController;
    private BoatController boatController;
    private BoatConfig boatConfig;
    private HUDController hudController;
    private UserProfile up;

    /// <summary>
    /// Starts as _UNKOWN, so Update does nothing until StartResultScene sets INTRO. It ends at
    /// FINISHED, which no case handles, so Update then only advances the timer.
    /// </summary>
    private LevelResultSPState currentState;
    /// <summary>
    /// Seconds since the current state began; SetNextState zeroes it and Update adds Time.deltaTime
    /// each frame.
    /// </summary>
    private float lsTimer;
    /// <summary>
    /// Index of the next step checkTimer may fire in the current state. It only grows, so a step
    /// never repeats and each step waits for every earlier one.
    /// </summary>
    private int lsCounter;

    /// <summary>
    /// Set at INTRO step 3 when the boat is not sunken. FixedUpdate keeps pushing the boat while it
    /// is true and clears it once the boat passes the right screen edge.
    /// </summary>
    private bool moveBoatOutOfScreen;
    /// <summary>
    /// Boat x when controls are released; the push speed grows with the distance from this point.
    /// </summary>
    private float boatStartPosX;

    private UILabel labelHeader;
    private GameObject fireworksFX;

    private LevelResultsScaleController myScaleController;
    private LevelResultsScaleController opScaleController;

    private LevelResultsCaughtFishController caughtFishController;
    private SlotMachineController slotmachineController;
    private GameObject slotmachineObject;

    private LevelResultsMoneyDisplay moneyDisplay;
    private LevelResultsRankDisplay rankDisplay;

    private GameObject starsParent;
    private LevelResultsStarController[] stars;

    private GameObject bg;
    private GameObject jetty;
    private GameObject boxParent;
    private GameObject dancingFishes;
    private GameObject earnedMoneyDisplay;

    private GameObject buttonBackToMenu;

    private LeagueManager leagueManager;
    private SaveDataContainer sdc;

    /// <summary>
    /// Player score for this level. It also serves directly as the cents earned, so a score of 250
    /// adds 250 cents.
    /// </summary>
    private int myLevelScore;
    private int opLevelScore;
    /// <summary>
    /// Heap fill fractions set by SetCaughtFishPercentage: the leader gets 1 and the other side
    /// gets its share of the leader's score.
    /// </summary>
    private float myCaughtFishPercentage;
    private float opCaughtFishPercentage;

    /// <summary>
    /// Copied from LeagueManager after UpdateCurrentLevelStars; 0 selects the losing branch in
    /// STARS.
    /// </summary>
    private int starsEarned;

    /// <summary>
    /// Slide time for the slot machine in STARS; public, so it can be tuned in the Inspector.
    /// </summary>
    public float slideTransitionDuration = 0.1f;
    /// <summary>
    /// Gap between star reveals; with the default 0.4 the stars appear 0.8, 1.2 and 1.6 seconds
    /// into STARS.
    /// </summary>
    public float starsInterval = 0.4f;
    
    /// <summary>
    /// Slide durations passed to LRFadeOut and LRFadeIn.
    /// </summary>
    private float lrFadeOutDuration = 0.4f;
    private float lrFadeInDuration = 0.5f;


    // Money display values
    public GameObject levelResultsParent { get; private set; }

    /// <summary>
    /// Equal to myLevelScore; ShowEarnedMoney and the millionaire achievement read it.
    /// </summary>
    private int centsEarnedWithCaughtFish;
    /// <summary>
    /// Money before the reward. RANK_INFO compares it with centsNew to decide whether the player's
    /// money counter animates.
    /// </summary>
    public int centsOld {get;set;}
    public int centsNew {get;set;}
    /// <summary>
    /// Chooses fireworks or the lost sound, the header text, and whether the caught weight counts
    /// as score.
    /// </summary>
    private bool playerReachedFinish;

    private DFLAudioController dflAudioController;

    /// <summary>
    /// Level objects hidden together at INTRO step 5; filled at the end of Start.
    /// </summary>
    private List<GameObject> sceneObjectsToDeactivate;

    private QuestManager questManager;

    /// <summary>
    /// When true, the HUD level info fades at INTRO step 5 instead of step 3. A run that did not
    /// reach the finish then still gets the finished header.
    /// </summary>
    private bool fadeOutLevelInfoWithDelay;

    private UILabel labelTimeDebug;

    private float slotmachineScale = 0.7f;


    /// <summary>
    /// Caches collaborators and UI nodes, then puts each results element in its starting pose:
    /// hidden, scaled to zero, or snapped off-screen by a zero-duration tween so later tweens can
    /// slide it in. StartResultScene depends on the references cached here.
    /// </summary>
    private void Start() {

        // _UNKOWN keeps Update idle until StartResultScene runs.
        SetNextState(LevelResultSPState._UNKOWN);
        LevelController.instance.levelresultsStarted = false;

        sceneObjectsToDeactivate = new List<GameObject>();

        uiRoot = GameObject.Find("NGUI_UI_Root").GetComponent<UIRoot>();
        cameraScript = Camera.main.GetComponent<CameraScript>();
        playerInputController = FindObjectOfType<PlayerInputController>();
        boatController = FindObjectOfType<BoatController>();
        boatConfig = FindObjectOfType<BoatConfig>();
        hudController = FindObjectOfType<HUDController> ();
        
        up = Singleton<UserProfile>.SharedInstance();
        sdc = up.GetSaveData();
        leagueManager = Singleton<LeagueManager>.SharedInstance();
        dflAudioController = FindObjectOfType<DFLAudioController>();
        
        levelResultsParent = GameObject.Find("LevelResultsSPLayer");
        
        bg = CalriVel.GetChildByName(levelResultsParent, "Bg");
        bg.SetActive(false);

        jetty = CalriVel.GetChildByName(levelResultsParent, "Jetty");
        // A zero-duration tween snaps the jetty one camera height down; INTRO step 4 slides it
        // back to zero over 0.5 seconds.
        TweenPosition.Begin(jetty, 0, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).y, 0));
        jetty.SetActive(false);

        boxParent = CalriVel.GetChildByName(levelResultsParent, "BoxParent");
        boxParent.SetActive(false);

        dancingFishes = CalriVel.GetChildByName(levelResultsParent, "DancingFishes");
        // LRFadeInit snaps it below the view; STARS slides it in only when no stars were earned.
        LRFadeInit(dancingFishes);
        dancingFishes.SetActive(false);

        labelHeader = CalriVel.GetChildByName(levelResultsParent, "LabelHeader").GetComponent<UILabel>();
        labelHeader.gameObject.SetActive(false);

        fireworksFX = CalriVel.GetChildByName(levelResultsParent, "FX_Fireworks");
        fireworksFX.SetActive(false);

        moneyDisplay = CalriVel.GetChildByName(levelResultsParent, "MoneyDisplay").GetComponent<LevelResultsMoneyDisplay>();
        // Pushed down by the camera width; RANK_INFO step 0 activates it and slides it back to
        // zero.
        TweenPosition.Begin(moneyDisplay.gameObject, 0, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).x, 0));
        moneyDisplay.gameObject.SetActive(false);
        
        earnedMoneyDisplay = CalriVel.GetChildByName(levelResultsParent, "EarnedMoneyDisplay");
        earnedMoneyDisplay.SetActive(false);

        buttonBackToMenu = CalriVel.GetChildByName(levelResultsParent, "ButtonBackToMenu");
        // A click leads to StartMenuScene.
        UIEventListener.Get(buttonBackToMenu).onClick += OnClickBackToMenu;

        // The button's parent is moved 300 units right and the button hidden. RANK_INFO step 2
        // activates the button and starts AnimWobble on the parent.
        buttonBackToMenu.transform.parent.localPosition = new Vector3(300, 0, 0);
        buttonBackToMenu.gameObject.SetActive(false);



        myScaleController = CalriVel.GetChildByName(levelResultsParent, "MyScale").GetComponent<LevelResultsScaleController>();
        // The player's scale starts half a camera width to the left and the opponent's half a
        // width to the right; CAUGHT_FISH step 0 slides both to zero.
        TweenPosition.Begin(myScaleController.gameObject, 0, new Vector3(-CalriVel.GetNGUICamSize(uiRoot).x / 2, 0, 0));
        myScaleController.InitHeapCharacter(sdc.playerSaveData.selectedCharacterID);
        // The bonus weight skill display is turned on only when a BoatConfig exists and
        // LEGENDARY_LUCK is available with a value above 0; otherwise it is turned off explicitly.
        if (boatConfig != null && 
            boatConfig.GetIsSkillAvailable(BoatSkill.SkillID.LEGENDARY_LUCK) && 
            boatConfig.GetCurrentSkillValue(BoatSkill.SkillID.LEGENDARY_LUCK) > 0)
        {
            myScaleController.PlayerHasBonusWeightSkill(true);
        }
        else
        {
            myScaleController.PlayerHasBonusWeightSkill(false);
        }




        opScaleController = CalriVel.GetChildByName(levelResultsParent, "OpScale").GetComponent<LevelResultsScaleController>();
        TweenPosition.Begin(opScaleController.gameObject, 0, new Vector3(CalriVel.GetNGUICamSize(uiRoot).x / 2, 0, 0));
        // Uses the same opponent lookup StartResultScene uses for the opponent's player ID.
        opScaleController.InitHeapCharacter(leagueManager.GetCurrentNPCOpponent(leagueManager.GetSelectedCup()).charID);

        caughtFishController = CalriVel.GetChildByName(levelResultsParent, "CaughtFishDisplay").GetComponent<LevelResultsCaughtFishController>();
        
        slotmachineObject = CalriVel.GetChildByName(levelResultsParent, "SlotMachine");
        slotmachineController = slotmachineObject.GetComponentInChildren<SlotMachineController>();
        // Parked one camera height down; STARS step 1 raises it only when stars were earned.
        TweenPosition.Begin(slotmachineObject, 0, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).y, 0));
        slotmachineObject.SetActive(false);

        starsParent = CalriVel.GetChildByName(levelResultsParent, "StarsParent");
        // The star row starts at zero scale; STARS step 0 scales it to one.
        TweenScale.Begin(starsParent, 0, Vector3.zero);
        
        stars = new LevelResultsStarController[3];
        stars[0] = CalriVel.GetChildByName(starsParent, "Star1").GetComponent<LevelResultsStarController>();
        stars[0].starConditionLabel.text = Language.Get("T_STARS_EXPLANATION_DEFAULT");
        stars[1] = CalriVel.GetChildByName(starsParent, "Star2").GetComponent<LevelResultsStarController>();
        // Stars 2 and 3 format their text with (starsCondition - 1) * 100 taken from
        // LeagueManager; star 1 uses the fixed default text.
        stars[1].starConditionLabel.text = string.Format(Language.Get("T_STARS_EXPLANATION"), (Singleton<LeagueManager>.SharedInstance().starsCondition_2 - 1) * 100);
        stars[2] = CalriVel.GetChildByName(starsParent, "Star3").GetComponent<LevelResultsStarController>();
        stars[2].starConditionLabel.text = string.Format(Language.Get("T_STARS_EXPLANATION"), (Singleton<LeagueManager>.SharedInstance().starsCondition_3 - 1) * 100);

        rankDisplay = CalriVel.GetChildByName(levelResultsParent, "RankDisplayParent").GetComponent<LevelResultsRankDisplay>();
        LRFadeInit(rankDisplay.gameObject);

        // In tutorial and test levels the reference is dropped after its setup tween, so every
        // rankDisplay step in RANK_INFO is skipped and rankShowTime keeps its default.
        if(Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel() ||
            Singleton<LevelManager>.SharedInstance().IsRunningLevelTestLevel()){
            rankDisplay = null;
        }


        // DeactivateSceneObjects hides these four together; HUDLayer is searched under the UI
        // root, the others by scene-wide name.
        sceneObjectsToDeactivate.Add(boatController.gameObject);
        sceneObjectsToDeactivate.Add(CalriVel.GetChildByName(uiRoot.gameObject, "HUDLayer"));
        sceneObjectsToDeactivate.Add(GameObject.Find("LEVEL_Base"));
        sceneObjectsToDeactivate.Add(GameObject.Find("LEVEL_Objects"));

        // May be null; INTRO fades quest info only when it exists and useQuests is set.
        questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger(Singleton<LevelManager>.SharedInstance().GetRunningLevel());

        labelTimeDebug = CalriVel.GetChildByName(levelResultsParent, "LabelTimeDebug").GetComponent<UILabel>();
        labelTimeDebug.gameObject.SetActive(false);
        // The whole results layer stays hidden until StartResultScene activates it.
        levelResultsParent.SetActive(false);

    }

    /// <summary>
    /// Pads to two digits: 7 gives "07", while 12 stays "12".
    /// </summary>
    private string AddZero(int timeValue)
    {
        if (timeValue < 10)
        {
            return "0" + timeValue.ToString();
        }
        return timeValue.ToString();
    }

    /// <summary>
    /// Commits the level result and starts the sequence. playerReachedFinish or opponentFirst lets
    /// the caught weight count as score, and levelInfoFade delays the HUD level info fade. Save
    /// data changed here is written to disk at INTRO step 5.
    /// </summary>
    public void StartResultScene(bool playerReachedFinish, bool levelInfoFade = false, bool opponentFirst = false) {
        this.fadeOutLevelInfoWithDelay = levelInfoFade;

        miberen.AbstractManager<galrerel.AnalyticsManager, miberen.AnalyticsConnector, System.Object>.Instance.EnterView(
            "LevelResults", "mnAnalytics0"
        );

        this.playerReachedFinish = playerReachedFinish;

        // Start set this flag to false; it is raised once the results begin.
        LevelController.instance.levelresultsStarted = true;

        // Only the state is set here; the rest of this method runs in the same frame, and INTRO's
        // first step fires on the next Update.
        SetNextState(LevelResultSPState.INTRO);

        // Finishing gives the tutorial or level-finished header. Not finishing gives the
        // level-finished header when levelInfoFade is set, and game over otherwise.
        if(playerReachedFinish) {
            
            if(Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel()) {
                SetHeaderText(Language.Get("T_TUTORIAL_FINISHED"));
            } else {
                SetHeaderText(Language.Get("T_RESULT_LEVELFINISHED"));
            }
            
        } else if(fadeOutLevelInfoWithDelay) {
            SetHeaderText(Language.Get("T_RESULT_LEVELFINISHED"));
        } else {            
            SetHeaderText(Language.Get("T_RESULT_GAMEOVER"));
        }

        levelResultsParent.SetActive(true);

        PlayerID myPlayerID = sdc.playerSaveData.leaguePlayerConfig.playerID;
        PlayerID opPlayerID = leagueManager.GetCurrentNPCOpponent(leagueManager.GetSelectedCup()).playerID;

        LeagueSaveData leagueSaveData = sdc.leagueSaveData;

        // A score of 0 also gives the opponent a heap fraction of 1 in SetCaughtFishPercentage.
        if (playerReachedFinish || opponentFirst)
        {
            // in case the player finished the level in time or the opponent was first,
            // take the caught weight as player score
            myLevelScore = (int)up.GetCurrentLevelScore();
        }
        else
        {
            // otherwise take no weight as player score
            myLevelScore = 0;
        }

        // This level's opponent score. For the saved league weight it is added to
        // opLevelScoreAtStart below.
        opLevelScore = leagueManager.GetOpLevelScore();

        // Must follow both score assignments, since it divides one score by the other.
        SetCaughtFishPercentage();

        // Here - star calculations
        leagueManager.UpdateCurrentLevelStars(myLevelScore, opLevelScore);
        // Read after UpdateCurrentLevelStars has received both scores.
        starsEarned = leagueManager.currentLevelStars;
        
        // get money before changing
        centsOld = sdc.playerSaveData.money.GetAllInCents();

        // The display starts at the pre-reward amount; RANK_INFO counts it up to centsNew.
        moneyDisplay.SetDisplayMoney(centsOld);

        // give points
        centsEarnedWithCaughtFish = myLevelScore;
        
        // Only a positive score pays. At 0, centsNew equals centsOld, so RANK_INFO skips the
        // player's money count and fish-to-money animation.
        if(centsEarnedWithCaughtFish>0){
            sdc.playerSaveData.money.AddMoney(centsEarnedWithCaughtFish);
            
            centsNew = sdc.playerSaveData.money.GetAllInCents();
        }else{
            centsNew = centsOld;
        }
    
        // A tutorial only marks itself finished. League weights, match data and the cup check are
        // written only for non-test levels in singleplayer mode.
        if(Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel()){
            sdc.tutorialSaveData.tutorialLevelFinished = true;
            
        }else if(!Singleton<LevelManager>.SharedInstance().IsRunningLevelTestLevel() 
                 && Singleton<UserProfile>.SharedInstance().currentGameMode == UserProfile.GameMode.SINGLEPLAYER){
            
            // save new weights
            CupConfig.CupID cupID = leagueManager.GetSelectedCup();
            
            // player
            int playerWeight = leagueSaveData.GetWeight(cupID, myPlayerID);
            // The player's weight accumulates (saved 1200 plus score 300 stores 1500). The
            // opponent's is set to opLevelScoreAtStart plus this level's score, not added to its
            // saved value.
            leagueSaveData.SetWeight(cupID, myPlayerID, playerWeight + myLevelScore);
            
            // opponent
            leagueSaveData.SetWeight(cupID, opPlayerID,Singleton<LeagueManager>.SharedInstance().opLevelScoreAtStart + opLevelScore);
            
            // Init runs after both weights are stored and before the match data is. The panel
            // stays hidden until RANK_INFO step 1.
            if(rankDisplay!=null){
                rankDisplay.Init();
                rankDisplay.gameObject.SetActive(false);
            }

            // update the match
            LeagueSaveData.LeagueMatchData leagueMatchData = new LeagueSaveData.LeagueMatchData();
            // The match record holds only this level's two scores, not the cup totals.
            leagueMatchData.cupID = leagueManager.GetSelectedCup();
            leagueMatchData.player1 = myPlayerID;
            leagueMatchData.player2 = opPlayerID;
            leagueMatchData.weightPlayer1 = myLevelScore;
            leagueMatchData.weightPlayer2 = opLevelScore;
            
            leagueSaveData.SetMatchData(leagueMatchData);

            // Runs after the match data is stored.
            leagueManager.CheckSelectedCupFinished();

        }
    
        // hide ads
        AdHandler adHandler = FindObjectOfType<AdHandler>();
        // No AdHandler in the scene means nothing is changed.
        if(adHandler!=null){
            adHandler.showAds = false;
        }


        // A win raises the difficulty path, a loss raises the lose count, and a tie changes
        // neither. The do-it-yourself achievement needs a win outside the tutorial with no combo
        // achievement flagged.
        if(Singleton<UserProfile>.SharedInstance().currentGameMode == UserProfile.GameMode.SINGLEPLAYER)
        {
            DifficultyPathManager difficultyPathManager = Singleton<DifficultyPathManager>.SharedInstance();
            if(opLevelScore < myLevelScore){
                difficultyPathManager.IncrementDifficultyPath();
            
                if(!LevelController.instance.comboManager.GetWasComboActiveAchievement() && !Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
                    Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_DO_IT_YOURSELF, 1);
                
            }else if(opLevelScore > myLevelScore){
                difficultyPathManager.IncrementLoseCount();
            }
        }

        // Called after the scores are set.
        myScaleController.UpdateCharacterSprites();

        // Any pending extra-time request is cleared once results start.
        if(Singleton<UserProfile>.SharedInstance().GetExtraTimeRequested()) {
            Singleton<UserProfile>.SharedInstance().SetExtraTimeRequested(false);
        }

        if(LevelController.instance.GetMoveOnController() != null) {
            LevelController.instance.GetMoveOnController().gameObject.SetActive(false);
        }

        // Singleplayer adds the score to the total even in tutorial and test levels, unlike the
        // league data above.
        if (Singleton<UserProfile>.SharedInstance().currentGameMode == UserProfile.GameMode.SINGLEPLAYER)
        {
            Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.AddTotalScore(myLevelScore);
        }
    }



    /// <summary>
    /// Traces: my 400 vs op 100 gives 1 and 0.25; my 100 vs op 400 gives 0.25 and 1; a 300-300 tie
    /// gives 1 and 1. A player score of 0 leaves myCaughtFishPercentage at its previous value, 0
    /// the first time. The else branch divides only when myLevelScore &gt; 0, and there
    /// opLevelScore &gt;= myLevelScore, so the divisor is above zero.
    /// </summary>
    private void SetCaughtFishPercentage()
    {
        if (myLevelScore > opLevelScore)
        {
            myCaughtFishPercentage = 1;
            opCaughtFishPercentage = (float)opLevelScore / myLevelScore;
        }
        else
        {
            if (myLevelScore > 0)
            {
                myCaughtFishPercentage = (float)myLevelScore / opLevelScore;
            }
            opCaughtFishPercentage = 1;
        }
    }


    /// <summary>
    /// Star indices are zero-based: with 2 stars earned, indices 0 and 1 return true and 2 returns
    /// false.
    /// </summary>
    private bool CheckStarEarned(int star){
        return star < starsEarned;
    }

    /**
     * Main state machine
     * Only called / enabled while in the result scene
     */
    void Update() {

        // Before StartResultScene the timer stays frozen and no step runs.
        if(currentState == LevelResultSPState._UNKOWN) {
            return;
        }

        // The timer advances before the switch, so if a frame is long enough, several steps whose
        // delays have all passed fire in order in that frame.
        lsTimer += Time.deltaTime;

        switch(currentState) {

            //Camera - lock Y position + stop camera fall
            //Player - stop moving
            //Fade out UI Elements
            //HUD-Items - fade out Stone-Button, Inventory, Timer
            case LevelResultSPState.INTRO:

                // Step 0 fires at once: music fades to silence over 0.5 seconds and fireworks show
                // only on a finish.
                if(checkTimer(0, 0)) {
                    MasterAudio.FadeAllPlaylistsToVolume(0f, .5f);

                    fireworksFX.SetActive(playerReachedFinish);
                    if(playerReachedFinish){
                        MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_Fireworks");
                    }else{
                        MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_Lost");
                    }
                    
                }

                // At 0.5 seconds the header pops in (scale 0 to 1.2), the HUD timer stops and the
                // audio controller stops all playlists.
                if(checkTimer(1, 0.5f)) {
                    CalriVel.NGUIScaleTo(labelHeader.gameObject, 0, 1.2f, 0.3f);
                    hudController.hudZoneTimeController.DeactivateTimer();
                    dflAudioController.StopAllPlaylists();

                    MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_LevelFinished_Stamp");
                }
                if(checkTimer(2, 0.8f)) {
                    CalriVel.NGUIScaleTo(labelHeader.gameObject, 1.25f, 1.1f, 0.3f);
                    
                    dflAudioController.OnLevelFinished(playerReachedFinish);
                }
                // At 1.3 seconds the HUD fades, player input and boat input are switched off, the
                // camera is frozen and the boat start x is recorded. The boat push then begins
                // unless the boat is sunken.
                if(checkTimer(3, 1.3f)) {
                    hudController.FadeOutHudControlButtons(1f);

                    if (questManager != null && questManager.useQuests)
                    {
                        hudController.FadeOutHudQuestInfo(1f);
                    }            

                    if(!fadeOutLevelInfoWithDelay) {
                        hudController.FadeOutHudLevelInfo(1f);
                    }

                    hudController.FadeOutInventory(1f);
                    hudController.FadeOutDynamiteButton(1f);

                    playerInputController.handlePlayerControls = false;
                    cameraScript.freezeCamPosX = true;
                    cameraScript.freezeCamPosY = true;

                    boatController.handleInputX = false;
                    boatController.handleCameraBorders = false;

                    boatStartPosX = boatController.transform.position.x;

                    moveBoatOutOfScreen = !boatController.isSunken;


                }

                // At 2.0 seconds the background's first child fades in from alpha 0 to 1 and an
                // error is logged if there is no child. The header moves to y = camHeight/2 -
                // labelHeight/2 - 10, so a 640 view with a 40 label gives 290.
                if(checkTimer(4, 2.0f)) {
                    bg.SetActive(true);
                    if (bg.transform.childCount > 0)
                    {
                        SRAnimAlpha.StartAnimation(bg.transform.GetChild(0).gameObject, 0.5f, 0, 1);
                    }
                    else
                    {
                        Debug.LogError("NO BG-CHILD WITH SPRITERENDERER SET!");
                    }

                    jetty.SetActive(true);
                    TweenPosition.Begin(jetty, 0.5f, Vector3.zero);

                    TweenPosition.Begin(labelHeader.gameObject, 0.3f, new Vector3(0, CalriVel.GetNGUICamSize(uiRoot).y / 2 - labelHeader.height / 2 - 10, 0));
                    CalriVel.NGUIScaleTo(labelHeader.gameObject, 1.1f, 1.0f, 0.3f);
                }

                // At 2.5 seconds the level objects are hidden and the save data, already changed
                // by StartResultScene, is written before moving to CAUGHT_FISH.
                if(checkTimer(5, 2.5f)) {
                    if(fadeOutLevelInfoWithDelay) {
                        hudController.FadeOutHudLevelInfo(1f);
                    }

                    DeactivateSceneObjects();
                    Singleton<UserProfile>.SharedInstance().GetSaveData().Save();

                    SetNextState(LevelResultSPState.CAUGHT_FISH);
                }

                break;




                //fish heap + earned money animate in
            case LevelResultSPState.CAUGHT_FISH:
                
                // Sets the heap growth time, the counting time (heapAnimationTime - 2) and the
                // fade time for this state.
                float heapAnimationTime = 5.0f;

                if(checkTimer(0, 0.0f)) {
                    CalriVel.NGUIScaleTo(boxParent, 0f, 1f, 0.3f);

                    TweenPosition.Begin(myScaleController.gameObject, 0.3f, Vector3.zero);
                    TweenPosition.Begin(opScaleController.gameObject, 0.3f, Vector3.zero);

                    if(!playerReachedFinish){
                        myScaleController.PlayCharWinLooseAnimation(false);
                    }

                    MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_SnareRoll");
                }

                // This empty step keeps the numbering. Without it lsCounter would stay at 1, so
                // step 2 and every later step here would never fire.
                if(checkTimer(1, 0.25f)) {
                }

                // At 0.5 seconds LevelController is deactivated and both heaps grow over 5 seconds
                // toward their fractions. The money heaps grow alongside them, hidden.
                if(checkTimer(2, 0.5f)) {
                    dflAudioController.OnResultScene();
                    LevelController.instance.gameObject.SetActive(false);
                    MasterAudio.FadeAllPlaylistsToVolume(0.2f, .5f);
                    MasterAudio.SetGroupVolume("GroupAtmoLoopsSFX", 0.0f);
                    

                    Singleton<HapticEffects>.SharedInstance().PlayFishRain(heapAnimationTime);

                    myScaleController.fishHeap.StartGrowing(heapAnimationTime, myCaughtFishPercentage);
                    myScaleController.PlayCharStumbleAnimation(myCaughtFishPercentage, heapAnimationTime);

                    myScaleController.moneyHeap.SetVisible(false);
                    myScaleController.moneyHeap.StartGrowing(heapAnimationTime, myCaughtFishPercentage);

                    opScaleController.fishHeap.StartGrowing(heapAnimationTime, opCaughtFishPercentage);
                    opScaleController.PlayCharStumbleAnimation(opCaughtFishPercentage, heapAnimationTime);

                    opScaleController.moneyHeap.SetVisible(false);
                    opScaleController.moneyHeap.StartGrowing(heapAnimationTime, opCaughtFishPercentage);

                    caughtFishController.InitAndStart(0.25f);
                }

                // At 1 second both score counters run for 3 seconds; millionaire progress grows by
                // the cents earned.
                if(checkTimer(3, 1f)) {
                    myScaleController.StartCountingTo(heapAnimationTime - 2, myLevelScore);
                    opScaleController.StartCountingTo(heapAnimationTime - 2, opLevelScore);
                    
                    Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_MILLIONAIRE, centsEarnedWithCaughtFish);
                }
                // At 5.0 seconds the caught-fish panel fades; at 5.1 STARS begins.
                if(checkTimer(4, heapAnimationTime)) {
                    caughtFishController.FadeOut(0.1f);
                }

                if(checkTimer(5, heapAnimationTime + 0.1f)) {
                    SetNextState(LevelResultSPState.STARS);
                }

                break;







            case LevelResultSPState.STARS:

                if(checkTimer(0, 0.0f)) {
                    
                    TweenScale.Begin(starsParent, 0.3f, Vector3.one);
                }

                if(checkTimer(1, 0.1f)) {
                    
                    // A win raises the slot machine to 30% of half the camera height below center
                    // (-96 for a 640 view) and handles the boat achievement. A loss brings in the
                    // dancing fish and silences the music.
                    if(starsEarned>0){
                        slotmachineObject.SetActive(true);
                        TweenPosition.Begin(slotmachineObject, slideTransitionDuration, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).y / 2 * 0.3f, 0));

                        SetHeaderText(Language.Get("T_RESULT_YOUWIN"));
                        MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_Won");

                        // HANDLE BOAT ACHIEVEMENTS
                        HandleBoatAchievements();
                        
                    }else{
                        dancingFishes.SetActive(true);
                        LRFadeIn(dancingFishes, lrFadeInDuration);

                        SetHeaderText(Language.Get("T_RESULT_YOULOSE"));
                        MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1, null, 0, "SFX_Results_DancingFish");

                        MasterAudio.FadeAllPlaylistsToVolume(0f, .5f);
                    }
                }

                float timeToAnim = 0.8f;
                // Each star fades in at its turn and is told whether it was earned.
                if(checkTimer(2, timeToAnim + starsInterval * 0)) {
                    stars[0].FadeIn(CheckStarEarned(0));
                }
                if(checkTimer(3, timeToAnim + starsInterval * 1)) {
                    stars[1].FadeIn(CheckStarEarned(1));
                }
                if(checkTimer(4, timeToAnim + starsInterval * 2)) {
                    stars[2].FadeIn(CheckStarEarned(2));
                }

                // With default timing, at 2.0 seconds the player's character plays its win
                // animation if any star was earned, and the opponent's character plays the
                // reverse.
                if(checkTimer(5, timeToAnim + starsInterval * 3)) {
                    myScaleController.PlayCharWinLooseAnimation(starsEarned>0);
                    opScaleController.PlayCharWinLooseAnimation(starsEarned<=0);

                    if(starsEarned == 3 && !Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
                        Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_ONE_HIT_WONDER, 1);
                    
                }
                // Only a loss leaves STARS here, 5.0 seconds in by default. With stars earned the
                // state remains STARS until ExitSlotMachine switches it to RANK_INFO.
                if (starsEarned <= 0 && checkTimer(6, timeToAnim + starsInterval*3 + 3)) {
                    LRFadeOut(dancingFishes, lrFadeOutDuration);
                    SetNextState(LevelResultSPState.RANK_INFO);
                }

                break;
                








            case LevelResultSPState.RANK_INFO:

                // These times are recomputed every frame while in RANK_INFO.
                float rankAnimationTime = 0.25f;
                
                float p1 = 1.5f;
                float t_end = p1+1;
                float rankShowTime = t_end + rankAnimationTime + 0.5f;
                
                if(rankDisplay != null){
                    // The default is 2.5 + 0.25 + 0.5 = 3.25 seconds. With a rank display and a
                    // rank difference of 3 it becomes 2.5 + 0.75 + 0.5 = 3.75.
                    rankShowTime = t_end + rankDisplay.GetRankDiff() * rankAnimationTime + 0.5f;
                }
                if(checkTimer(0, 0.0f)) {
                    MasterAudio.FadeAllPlaylistsToVolume(0.2f, .5f);
                        
                    moneyDisplay.gameObject.SetActive(true);
                    LRFadeIn(moneyDisplay.gameObject, lrFadeInDuration);
                }

                // At 0.5 seconds the rank panel slides in. The player's fish-to-money and money
                // count play only when money changed, while the opponent's conversion and the
                // earned-money popup are handled regardless.
                if(checkTimer(1, 0.5f)) {

                    if(rankDisplay != null){
                        rankDisplay.gameObject.SetActive(true);
                        LRFadeIn(rankDisplay.gameObject, lrFadeInDuration);
                    }

                    
                    if(centsOld!=centsNew){
                        myScaleController.ShowFishToMoneyAnimation();
                        
                        moneyDisplay.StartCountingTo(2, centsNew, true);
                    }

                    opScaleController.ShowFishToMoneyAnimation();

                    ShowEarnedMoney();
                }

                // At 1.5 seconds the rank stars animate and the back button appears.
                if(checkTimer(2, p1)) {
                    if(rankDisplay != null){
                        rankDisplay.ShowStarsAnimation();
                    }

                    buttonBackToMenu.gameObject.SetActive(true);

                    AnimWobble.StartAnimation(buttonBackToMenu.transform.parent.gameObject, Vector3.zero, 0.3f, null);
                }



                // At 2.5 seconds the rank slides and the rate-me dialog may be requested.
                if(checkTimer(3, t_end)) {
                    
                    if(rankDisplay != null){
                        rankDisplay.ShowRankSlideAnimation(rankAnimationTime);
                    }
                    
                    HandleRatemeDialog();
                }

                if (checkTimer(4, rankShowTime)) {
                    if(rankDisplay != null){
                        rankDisplay.ShowRankLabelAnimation();
                    }
                }


                // -- Interaction unlocked

                if(checkTimer(5, rankShowTime+0.2f)) {
                    // The league tutorial popup shows outside the tutorial only while that hint is
                    // unfinished; the state then becomes FINISHED.
                    if(!Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel() && 
                       !TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_LEAGUE)){
                        Singleton<PopupManager>.SharedInstance().FadeInPopup(TutorialPopup.Create(TutorialHint.HintID.POPUP_LEAGUE));
                    }
                    SetNextState(LevelResultSPState.FINISHED);
                }
                
                break;
        }   
    }
    
    private void HandleRatemeDialog(){
        // Requested only after at least two cup levels have been started and only on a win.
        if(sdc.playerSaveData.GetCupLevelsStarted() >= 2 && starsEarned > 0){
            DialogManager.Instance.RequestDialog(
                DialogManager.RequestType.DIALOG_REQUEST_TYPE_DEFAULT,
                "mnDialogRateMe0"
            );
        }
    }

    /// <summary>
    /// Adds one progress point to the achievement matching the boat; boats not listed get none.
    /// Reached only from the winning branch of STARS.
    /// </summary>
    private void HandleBoatAchievements()
    {
        BoatConfig.BoatID boatId = boatController.GetBoatId();
        switch (boatId) {
        
            case BoatConfig.BoatID.BATHTUB :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_BATH_DUCKS, 1);
                break;
            case BoatConfig.BoatID.BATTLESHIP :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_GLORIOUS_GUN, 1);
                break;
            case BoatConfig.BoatID.BED :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SLEEPY_CRABS, 1);
                break;
            case BoatConfig.BoatID.BIKEBOAT :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SMOKING_ENGINES, 1);
                break;
            case BoatConfig.BoatID.GHOSTSHIP :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SCARY_GILLS, 1);
                break;
            case BoatConfig.BoatID.REAPERSHIP :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_DEAD_SOULS, 1);
                break;
            case BoatConfig.BoatID.SEASHELLBOAT :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_PINK_LIME, 1);
                break;
            case BoatConfig.BoatID.VIKINGSHIP :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_BRUTAL, 1);
                break;
            case BoatConfig.BoatID.YACHT :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_DRIVE_BY, 1);
                break;
            case BoatConfig.BoatID.HOUSEBOAT :
                Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SWEET_HOMES, 1);
                break;
            default: 
                break;
        }
    }

    /// <summary>
    /// Hides every object collected in Start and stops all weapon and superpower sounds.
    /// </summary>
    private void DeactivateSceneObjects()
    {
        foreach (GameObject sceneObject in sceneObjectsToDeactivate)
        {
            sceneObject.SetActive(false);
        }

        MasterAudio.StopAllOfSound("GroupWeaponSFX");
        MasterAudio.StopAllOfSound("GroupSuperpowerSFX");
    }

	/// <summary>
	/// Runs each physics step; the flag drops to false as soon as UpdateBoatMovementOutOfScreen
	/// reports the boat is past the edge.
	/// </summary>
	public void FixedUpdate() {

        if(moveBoatOutOfScreen) {
            moveBoatOutOfScreen = UpdateBoatMovementOutOfScreen();
        }
    }

    /// <summary>
    /// Fires a step only when it is next in line and its delay has passed, then advances the
    /// counter. A delay measures from the start of the state, not from the previous step.
    /// </summary>
    private bool checkTimer(int counterValue, float delay) {
        if(lsCounter == counterValue && lsTimer >= delay) {
            lsCounter++;
            return true;
        }


        return false;
    }

    /// <summary>
    /// Zeroing both fields makes the new state's steps start at 0 with fresh delays.
    /// </summary>
    private void SetNextState(LevelResultSPState nextState) {
        lsTimer = 0;
        lsCounter = 0;

        currentState = nextState;
    }

    private bool UpdateBoatMovementOutOfScreen() {
        // The boat counts as gone once its x passes 10 units beyond the camera's right edge.
        float right = ScreenInfo.cameraRight + 10f;

        if(boatController.transform.position.x < right) {
            
            float screenMoved = Mathf.Abs(boatStartPosX - boatController.transform.position.x);

            // The 0.01 floor gives a nonzero speed at the start point, so the boat begins moving
            // and then speeds up.
            screenMoved = Mathf.Max(0.01f, screenMoved);

            //1 screen = 100%
            float v = (float)screenMoved / (float)(ScreenInfo.screenWidth / 2f) * 100f;
            // Example: with screenWidth 800, a 2-unit move gives 2 / 400 * 100 = 0.5; a 20-unit
            // move gives 5, which is also the cap.
            v = Mathf.Min(v, 5f);

            // Sets the velocity outright, replacing any horizontal speed and zeroing vertical
            // speed each step.
            boatController.GetComponent<Rigidbody2D>().velocity = new Vector2(v, 0f);

            

            return true;
        }

        return false;

        
    }

    /// <summary>
    /// These "fades" are position tweens: in slides to the origin, out and init move one camera
    /// height down.
    /// </summary>
    private void LRFadeIn(GameObject go, float duration) {
        TweenPosition.Begin(go, duration, Vector3.zero);
    }

    private void LRFadeOut(GameObject go, float duration) {
        TweenPosition.Begin(go, duration, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).y, 0));
    }

    /// <summary>
    /// Zero duration snaps the object into place at once.
    /// </summary>
    private void LRFadeInit(GameObject go) {
        TweenPosition.Begin(go, 0, new Vector3(0, -CalriVel.GetNGUICamSize(uiRoot).y, 0));
    }

    /// <summary>
    /// Each call starts its own coroutine.
    /// </summary>
    private void SetHeaderText(string s) {
        StartCoroutine(SwapHeaderText(s));
    }

    /// <summary>
    /// Squashes the label's width to zero over 0.15 seconds, swaps the text while it is invisible,
    /// then restores it, 0.3 seconds in total.
    /// </summary>
    private IEnumerator SwapHeaderText(string s) {
        float scaleDuration = 0.15f;
        TweenScale.Begin(labelHeader.gameObject, scaleDuration, new Vector3(0, 1, 1));
        yield return new WaitForSeconds(scaleDuration);
        labelHeader.text = s;
        TweenScale.Begin(labelHeader.gameObject, scaleDuration, Vector3.one);
    }

    public void OnClickBackToMenu(GameObject go) {
        StartMenuScene();
    }

    /// <summary>
    /// Ends quests and the level, pushes achievements and the fish-weight score, and saves before
    /// LoadLevel unloads this scene.
    /// </summary>
    public void StartMenuScene() {
        Singleton<QuestSystem>.SharedInstance().OnLevelEnd(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
        Singleton<LevelManager>.SharedInstance().OnExitLevel();
        Singleton<GlobalSocialGamingManager>.SharedInstance().PushAllChangedAchievements();
        Singleton<GlobalSocialGamingManager>.SharedInstance().PushLeaderboardScore(GlobalSocialGamingManager.LeaderboadId.FISH_WEIGHT);
        Singleton<ItemManager>.SharedInstance().DecreasePoolLastItemWonCount();
        Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
        Application.LoadLevel("MenuloadingScene");
    }

    /// <summary>
    /// The slot machine slides down and the sequence moves on to RANK_INFO, the only exit from
    /// STARS after a win.
    /// </summary>
    public void ExitSlotMachine() {
        LRFadeOut(slotmachineObject, lrFadeOutDuration);
        SetNextState(LevelResultSPState.RANK_INFO);
    }

    private void ShowEarnedMoney() {
        // Nothing is shown when nothing was earned.
        if (centsEarnedWithCaughtFish > 0) {
            StartCoroutine(CoroutineShowEarnedMoney());
        }
    }

    private IEnumerator CoroutineShowEarnedMoney() 
    {
        earnedMoneyDisplay.SetActive(true);
        // Splits the cents: 1234 shows 12 dollars and 34 cents; 5 shows 0 and 5 without padding.
        int cents = centsEarnedWithCaughtFish % 100;
        int dollars = centsEarnedWithCaughtFish / 100;
        CalriVel.GetChildByName(earnedMoneyDisplay, "LabelCents").GetComponent<UILabel>().text = cents.ToString();
        CalriVel.GetChildByName(earnedMoneyDisplay, "LabelDollars").GetComponent<UILabel>().text = dollars.ToString();
        earnedMoneyDisplay.transform.localScale = Vector3.zero;

        float scale = 0.85f;

        // Pops in to 0.85 scale over 0.3 seconds while drifting up 30 units over 4.5 seconds.
        // After 4 seconds it grows 5% and then shrinks to zero.
        TweenScale.Begin(earnedMoneyDisplay, 0.3f, Vector3.one * scale);

        TweenPosition.Begin(earnedMoneyDisplay, 4.5f, new Vector3(earnedMoneyDisplay.transform.localPosition.x, earnedMoneyDisplay.transform.localPosition.y + 30, earnedMoneyDisplay.transform.localPosition.z));
                
        yield return new WaitForSeconds(4.0f);

        TweenScale.Begin(earnedMoneyDisplay, 0.05f, Vector3.one * scale * 1.05f);
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(earnedMoneyDisplay, 0.2f, Vector3.zero);
    }
}
