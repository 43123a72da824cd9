/*
 * Moves the in-game HUD parts on and off screen with position tweens: each part rests at local
 * zero when shown and at a fixed offset when hidden. Awake looks up each part under the HUDLayer
 * object by name and snaps them to their hidden offsets. It also subscribes to banner changes so
 * that anchors are refreshed whenever the ad banner changes. The joystick and jump button only
 * slide in while the input type is touchscreen. The inventory slot is shared between the inventory
 * and the superpower button, and superpowerButtonActive decides which of the two is moved.
 */
using UnityEngine;
using System.Collections;

public class HUDController : MonoBehaviour 
{
    // HUD element game object references
    private GameObject hudParent;
    public ZoneTimeController hudZoneTimeController { get; private set; }
    private GameObject hudPauseButton;
    private GameObject hudWeaponButton;
    private GameObject hudJumpButton;
    private GameObject hudJoystick;
    private GameObject hudInventory;
    private GameObject hudLevelInfo;

    private VirtualJoystickNGUI virtualJoystick;

    private TutorialHintArrow tutorialArrowSpecialWeapon;

    private GameObject hudSuperpowerButton;
    /// <summary>
    /// True while the superpower button occupies the inventory slot; FadeInInventory and
    /// FadeOutInventory move whichever part this flag selects.
    /// </summary>
    private bool superpowerButtonActive = false;

    void Awake()
    {
        hudParent = GameObject.Find( "HUDLayer" );

        hudZoneTimeController = CalriVel.GetChildByName( hudParent, "ClockContainer" ).GetComponent<ZoneTimeController>();
        
        hudPauseButton = CalriVel.GetChildByName( hudParent, "PauseButtonParent" );
        hudWeaponButton = CalriVel.GetChildByName( hudParent, "WeaponButtonParent" );
        hudJumpButton = CalriVel.GetChildByName( hudParent, "JumpButtonParent" );
        hudJoystick = CalriVel.GetChildByName( hudParent, "JoystickParent" );
        hudInventory = CalriVel.GetChildByName( hudParent, "InventoryContainer" );
        hudSuperpowerButton = CalriVel.GetChildByName( hudParent, "SuperpowerButton" );
        hudLevelInfo = CalriVel.GetChildByName( hudParent, "LevelInfoParent" );

        virtualJoystick = hudJoystick.GetComponentInChildren<VirtualJoystickNGUI>();

        // always start with HUD being disabled
        FadeOutHudControlButtons( 0.0f );
        FadeOutHudLevelInfo( 0.0f );
        FadeOutInventory( 0.0f );
        FadeOutDynamiteButton( 0.0f );

        // The superpower button is hidden 350 units below its slot, the same offset
        // FadeOutInventory uses.
        TweenPosition.Begin( hudSuperpowerButton, 0, new Vector3(0f, -350f,0f) );

        // update anchors for banner positions
        Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += HandleOnBannerChanged;
    }

    private void HandleOnBannerChanged()
    {
        UpdateAnchors();
    }
    public void FadeInHudJoystick(float duration)
    {
        // With any non-touch input the joystick is left at its current position;
        // OnInputDeviceChanged handles later switches.
        if( Singleton<DFLControllerManager>.SharedInstance().currentInputType == DFLControllerManager.InputType.TOUCHSCREEN )
        {
            TweenPosition.Begin( hudJoystick, duration, Vector3.zero );

            // HintArrow
            if( !TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_MOVE) )
            {
                TutorialHintArrow tutHintArrow = CalriVel.GetChildByName( hudJoystick, "TutorialHintArrowMove" ).GetComponent<TutorialHintArrow>();
                tutHintArrow.SetVisible(tutHintArrow.visibleDuration);
            }
        }
    }

    public void FadeOutHudJoystick(float duration)
    {
        // The joystick hides 350 units to the left, while the jump button and dynamite button hide
        // 350 units to the right.
        TweenPosition.Begin( hudJoystick, duration, new Vector3(-350f, 0, 0) );
    }

    public void FadeInHudJumpButton(float duration)
    {
        if( Singleton<DFLControllerManager>.SharedInstance().currentInputType == DFLControllerManager.InputType.TOUCHSCREEN )
        {
            TweenPosition.Begin( hudJumpButton, duration, Vector3.zero  );

            // HintArrow
            if( !TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_JUMP) )
            {
                TutorialHintArrow tutHintArrow = CalriVel.GetChildByName( hudJumpButton, "TutorialHintArrowJump" ).GetComponent<TutorialHintArrow>();
                tutHintArrow.SetVisible(tutHintArrow.visibleDuration);
            }
        }
    }

    public void FadeOutHudJumpButton(float duration)
    {
        TweenPosition.Begin( hudJumpButton, duration, new Vector3(350f, 0, 0) );
    }

    public void SetPositionJumpButton( Vector3 buttonPos )
    {
        // Moves the first child of the jump button parent, so the parent can still be tweened in
        // and out on its own.
        GameObject jumpButton = hudJumpButton.transform.GetChild( 0 ).gameObject;
        jumpButton.transform.localPosition = buttonPos;
    }

    public void FadeInHudQuestInfo(float duration)
    {
        // Looked up by name on every call, because no field caches the quest display.
        GameObject questInfo = CalriVel.GetChildByName( hudParent, "QuestInfoDisplay" );
        TweenPosition.Begin( questInfo, duration, Vector3.zero );
    }

    public void FadeOutHudQuestInfo(float duration)
    {
        GameObject questInfo = CalriVel.GetChildByName( hudParent, "QuestInfoDisplay" );
        TweenPosition.Begin( questInfo, duration, new Vector3(0, 350f, 0) );
    }

    public void FadeOutHudLevelInfo(float duration)
    {
        TweenPosition.Begin( hudLevelInfo, duration, new Vector3(0, 100f, 0) );
    }

    public void FadeInHudLevelInfo(float duration)
    {
        TweenPosition.Begin( hudLevelInfo, duration, new Vector3(0, 0, 0) );
    }

    public void FadeInHudControlButtons(float duration)
    {
        // The pause button slides in without any check; the jump button and joystick calls apply
        // their own touchscreen check.
        TweenPosition.Begin( hudPauseButton.gameObject, duration, Vector3.zero );
        
        FadeInHudJumpButton( duration );

        FadeInHudJoystick( duration );
    }

    public void FadeOutHudControlButtons(float duration)
    {
        TweenPosition.Begin( hudPauseButton, duration, new Vector3(0f,100f,0f) );
        
        FadeOutHudJumpButton( duration );

        FadeOutHudJoystick( duration );
    }

    public void FadeInInventory(float duration)
    {
        // Only the part that currently owns the inventory slot is moved; the other is left where
        // it is.
        if( !superpowerButtonActive ) 
        {
            TweenPosition.Begin( hudInventory, duration, Vector3.zero );
        } else 
        {
            TweenPosition.Begin( hudSuperpowerButton, duration, Vector3.zero );
        }
    }

    public void FadeOutInventory(float duration)
    {
        if( superpowerButtonActive ) 
        {
            TweenPosition.Begin( hudSuperpowerButton, duration, new Vector3(0f, -350f,0f) );
        } else 
        {
            TweenPosition.Begin( hudInventory, duration, new Vector3(0, -350f, 0) );
        }
    }

    public void FadeInSuperpowerButton(float duration)
    {
        TweenPosition.Begin( hudSuperpowerButton, duration, Vector3.zero );

        // Called before the flag is set, so FadeOutInventory still sees false and slides the
        // inventory out rather than the superpower button.
        FadeOutInventory( 0.25f );

        superpowerButtonActive = true;
    }

    public void FadeOutSuperpowerButton(float duration)
    {
        TweenPosition.Begin( hudSuperpowerButton, duration,  new Vector3(0f, -350f,0f) );

        // Cleared before FadeInInventory, so that call slides the inventory back in instead of the
        // superpower button.
        superpowerButtonActive = false;
        
        FadeInInventory( 0.25f );
    }

    public void FadeInDynamiteButton(float duration)
    {
        TweenPosition.Begin( hudWeaponButton, duration, Vector3.zero );
    }

    public void FadeOutDynamiteButton(float duration)
    {
        TweenPosition.Begin( hudWeaponButton, duration, new Vector3(350f, 0, 0) );
    }

    public void SetHudButtonsActive(bool active)
    {
        // Without the includeInactive argument, only colliders on active objects under HUDLayer
        // are found and toggled.
        BoxCollider[] colliders = hudParent.GetComponentsInChildren<BoxCollider>();

        foreach( BoxCollider collider in colliders )
        {
            collider.enabled = active;
        }
    }
    
    private void OnInputDeviceChanged()
    {
		LevelController lc = LevelController.instance;
		// Controls are only moved between the end of the level start and the start of the results,
		// so a device change outside play leaves the HUD as it is.
		bool showControls = (lc != null && lc.levelstartDone && !lc.levelresultsStarted);
        if(showControls) {
            // fade out or in hud joystick
            if( Singleton<DFLControllerManager>.SharedInstance().currentInputType != DFLControllerManager.InputType.TOUCHSCREEN )
            {
                FadeOutHudJoystick( 0.5f );
                FadeOutHudJumpButton( 0.5f );
            }
            else
            {
                FadeInHudJoystick( 0.5f );
                FadeInHudJumpButton( 0.5f );
            }
        }
    }

    public void ShowTutorialArrowSpecialWeapon(float delay)
    {
        StartCoroutine(CoroutineShowTutorialArrowSpecialWeapon(delay));
    }

    private IEnumerator CoroutineShowTutorialArrowSpecialWeapon(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Found by name across the whole scene once the delay has passed, each time the coroutine
        // runs.
        TutorialHintArrow tutorialArrowSpecialWeapon = GameObject.Find("TutorialHintArrowSpecialWeapon").GetComponent<TutorialHintArrow>();
        tutorialArrowSpecialWeapon.SetVisible(tutorialArrowSpecialWeapon.visibleDuration);
    }

    public void UpdateAnchors() {
        UpdateAnchor("NGUILeftBottom");
        UpdateAnchor("NGUILeftTop");
        UpdateAnchor("NGUIRightBottom");
        UpdateAnchor("NGUICenter");
        UpdateAnchor("NGUIRightTop");
        UpdateAnchor("SlotAnchor");
        UpdateAnchor("NGUICenterTop");
    }

    private void UpdateAnchor( string objectName )
    {
        // Anchor objects that are missing or have no UIWidget are skipped without error.
        GameObject gameObject = CalriVel.GetChildByName( hudParent, objectName );
        if(gameObject != null) {
            UIWidget widget = gameObject.GetComponent<UIWidget>();
            if(widget != null) {
                widget.ResetAndUpdateAnchors();
            }
        }
    }

    void OnDestroy() {
        // Unsubscribes so the ad manager no longer calls into this destroyed HUD; the null check
        // covers SharedInstance returning null.
        if (Singleton<GlobalAdManager>.SharedInstance() != null) {
            Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged -= HandleOnBannerChanged;
        }
    }
}
