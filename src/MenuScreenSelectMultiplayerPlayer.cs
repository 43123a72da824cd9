/*
 * A multiplayer setup screen where each player picks a boat and a character, then moves on to
 * level selection once both confirm. On wake it deactivates and destroys its own game object. When
 * entered, it switches the profile to multiplayer mode, shows the match score as the title,
 * refreshes both player configs and fades in both player displays and the navigation buttons.
 * Forward and back share one input flag, which the delayed-input helper clears and a coroutine
 * restores.
 */
using UnityEngine;

public class MenuScreenSelectMultiplayerPlayer : MenuScreenBase
{
    SwapWidgetPlayer swapWidgetPlayer1;
    SwapWidgetPlayer swapWidgetPlayer2;

    bool internalTransitionFinished = true; // set this to block input while transitioning

    public MenuScreenSelectMultiplayerPlayer()
    {
    }

    protected override void Awake()
    {
        gameObject.SetActive(false);
        Object.Destroy(gameObject);
    }
    protected override void Start()
    {
        base.Start();
    }

    void InitSwapWidget(SwapWidgetPlayer swapWidgetPlayer)
    {
        // Registers boat IDs 0 through 14 and character IDs 0 through 4 by casting loop indices to
        // the enums. Each widget then starts on the bathtub boat and the redneck character.
        for (int i = 0; i < 15; ++i)
            swapWidgetPlayer.AddBoatItem((BoatConfig.BoatID)i);
        swapWidgetPlayer.SetCurrentBoatItem(BoatConfig.BoatID.BATHTUB);

        // character init
        for (int i = 0; i < 5; ++i)
            swapWidgetPlayer.AddCharItem((CharacterConfig.CharacterID)i);
        swapWidgetPlayer.SetCurrentCharItem(CharacterConfig.CharacterID.REDNECK);
    }

    void OnItemSelectionChanged(object itemID)
    {
        // Both displays are refreshed whichever item changed, because the argument is not read.
        GetMenuMPPlayerDisplay(0).UpdateDisplay();
        GetMenuMPPlayerDisplay(1).UpdateDisplay();
    }

    void UpdateMPPlayerConfig()
    {
        swapWidgetPlayer1.UpdateMPPlayerConfig();
        swapWidgetPlayer2.UpdateMPPlayerConfig();
    }

    void BlockInputWithDelay(float delay)
    {
        // throttle user input
        internalTransitionFinished = false;
        StartCoroutine(CoroutineSetInternalTransitionFinished(delay));

        // block input on InControl.InputManager.Instance
        Singleton<DFLControllerManager>.SharedInstance().BlockControllerButtonsWithDuration(delay);
    }

    System.Collections.IEnumerator CoroutineSetInternalTransitionFinished(float delay)
    {
        yield return new WaitForSeconds(delay);
        internalTransitionFinished = true;
    }

    public override void OnEnterMenuScreen()
    {
        base.OnEnterMenuScreen();

        Singleton<UserProfile>.SharedInstance().currentGameMode = UserProfile.GameMode.MULTIPLAYER;

        // set title
        string titleLabelText = "" +
            Singleton<MPManager>.SharedInstance().GetMPPlayerConfig(0).matchesWon +
            " : " +
            Singleton<MPManager>.SharedInstance().GetMPPlayerConfig(1).matchesWon;
        SetMenuScreenTitle(galrerel.Language.Get(titleLabelText), 0.3f);

        // initially hide display content
        playerDisplay.FadeOut(0.0f);
        moneyDisplay.FadeOut(0.0f);

        UpdateMPPlayerConfig();

        // tween in part 1
        GetMenuMPPlayerDisplay(0).FadeIn(defaultTweenTime);
        GetMenuMPPlayerDisplay(1).FadeIn(defaultTweenTime);

        buttonBack.FadeIn(defaultTweenTime);
        buttonForward.FadeIn(defaultTweenTime);
    }

    public override void OnExitMenuScreen()
    {
        base.OnExitMenuScreen();
    }

    public void OnBroadcastMenuForwardClicked()
    {
        if (!menuIsActive || !menuFadeInDone || !internalTransitionFinished)
            return;

        // Forward only advances when both players have confirmed; any other press is ignored.
        if (swapWidgetPlayer1.userConfirmed && swapWidgetPlayer2.userConfirmed)
        {
            menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.SELECT_MULTIPLAYER_LEVEL);
        }
    }

    public void OnBroadcastMenuBackClicked()
    {
        if (!menuIsActive || !menuFadeInDone || !internalTransitionFinished)
            return;

        menuManager.EnterMenuScreen(DFLMenuManager.MenuScreenID.START);
    }
}
