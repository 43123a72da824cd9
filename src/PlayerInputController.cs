/*
 * Per-frame player input: reads controller, mouse and keyboard, smooths horizontal movement into
 * inputX, and turns fire presses into throws or superpower use via CharController,
 * HUDInventorySystem and UIComboManagerNGUI. Throw range comes from vertical stick input, or from
 * the mouse's horizontal distance to the boat as a fraction of screen width. While the boat is
 * frozen, jump, weapon and superpower actions call OnPlayerUnfreezeAction instead.
 * handlePlayerControls and handleThrowWeapon are public switches that gate input.
 */
using UnityEngine;

public class PlayerInputController : MonoBehaviour
{
    public enum ThrowType
    {
        SHORT,
        NORMAL,
        FAR,
        HEAVY
    }

    /// <summary>
    /// Dead zone: controller x below this magnitude is fed to HandleInputX as 0.
    /// </summary>
    public const float INPUT_X_MIN = 0.3f;
    const float INPUT_X_ACCELERATION = 10.0f;
    const float INPUT_X_DECCELARTION = 4.0f;
    /// <summary>
    /// Thresholds as fractions of screen width for GetInputYByMouseDistanceToBoat.
    /// </summary>
    const float DISTANCE_MAX_THROW_SHORT = 0.125f;
    const float DISTANCE_MAX_THROW_NORMAL = 0.3f;

    public bool handlePlayerControls
    {
        get;
        set;
    }

    public bool handleThrowWeapon
    {
        get;
        set;
    }

    UIComboManagerNGUI comboManager;
    BoatController      boatController;
    CharController      charController;
    HUDInventorySystem  inventorySystem;
    
    float inputX;
    int inputXResetCounter;

    void Awake()
    {
        handlePlayerControls = true;
        // In the tutorial level, weapon throwing starts disabled.
        if(Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel())
            handleThrowWeapon = false;
        else
            handleThrowWeapon = true;
    }

    // Use this for initialization
    void Start()
    {
        // References are resolved in Start, after every object's Awake has run.
        boatController  = LevelController.instance.boatController;
        charController  = LevelController.instance.charController;
        inventorySystem = charController.InventorySystem;
        comboManager    = FindObjectOfType<UIComboManagerNGUI>();
    }

    ThrowType GetThrowTypeByInputY(float inputY)
    {
        // Maps above 0.6 to FAR and below -0.6 to SHORT; this method never returns HEAVY.
        if (inputY > 0.6f)
            return ThrowType.FAR;
        if (inputY < -0.6f)
            return ThrowType.SHORT;
        return ThrowType.NORMAL;
    }
    
    float GetRelativeMouseDistanceToBoat()
    {
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float distancePx = mouseWorldPos.x - boatController.transform.position.x;
        // Positive when the mouse is right of the boat; the world x difference is divided by
        // ScreenInfo.screenWidth.
        return distancePx / ScreenInfo.screenWidth;
    }

    float GetInputYByMouseDistanceToBoat()
    {
        float distance = GetRelativeMouseDistanceToBoat();
        // The sign is ignored: 0.2 exceeds 0.125 but not 0.3, so it gives 0 (NORMAL), while -0.5
        // gives 1 (FAR).
        if (Mathf.Abs(distance) <= DISTANCE_MAX_THROW_SHORT)
            return -1f;
        if (Mathf.Abs(distance) <= DISTANCE_MAX_THROW_NORMAL)
            return 0f;
        return 1f;
    }

    // Update is called once per frame
    void Update()
    {
        InControl.InputDevice controller = Singleton<DFLControllerManager>.SharedInstance().GetActiveController();

        // In mouse-and-keyboard mode HandleInputX is not called here, so the inputX field keeps
        // its last value.
        if (Singleton<DFLControllerManager>.SharedInstance().currentInputType != DFLControllerManager.InputType.MOUSE_AND_KEYBOARD)
        {
            // This local shadows the inputX field, which only HandleInputX updates.
            float inputX = DFLInputWrapper.GetInputX(controller);
            if (Mathf.Abs(inputX) >= PlayerInputController.INPUT_X_MIN )
                HandleInputX(inputX);
            else
                HandleInputX(0);
        }

        // Controller fire takes priority; mouse firing is checked only when Action1 was not
        // pressed.
        if (controller != null && controller.Action1.WasPressed)
        {
            Debug.Log("PlayerInputController::Update() : Action1.WasPressed : IsKnown=" + controller.IsKnown + ", tickDiff=" + (controller.LastChangeTick - lastAction1ChangeTickOld));
            lastAction1ChangeTickOld = controller.LastChangeTick;
            charController.characterFlipByMouseX = false;
            charController.characterFlipByMovementX = true;
            OnUseWeapon(DFLInputWrapper.GetPlayerInputY(controller));
        }
        // Fire projectiles upon tap or upon continuous press
        else if (Input.touchCount == 0 && !HUDEventListener.eventHandled)
        {
            // Unfrozen, a held button fires every frame. Frozen, only the press frame counts, so
            // each click is one unfreeze action.
            if (!boatController.isFrozen && Input.GetMouseButton(0))
            {
                charController.characterFlipByMouseX = true;
                charController.characterFlipByMovementX = false;
                OnUseWeapon(GetInputYByMouseDistanceToBoat());
            }
            else if (boatController.isFrozen && Input.GetMouseButtonDown(0))
            {
                charController.characterFlipByMouseX = true;
                charController.characterFlipByMovementX = false;
                OnUseWeapon(GetInputYByMouseDistanceToBoat());
            }
        }

        // Jump also responds to W and Up arrow, independent of the input mode.
        if ((controller != null && controller.Action2.WasPressed) || (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))) 
        {
            OnJump();
        }

        // Flip character when in mouse & keyboard mode
        if (Singleton<DFLControllerManager>.SharedInstance().currentInputType == DFLControllerManager.InputType.MOUSE_AND_KEYBOARD)
        {
            // Faces the character toward the mouse, using the signed screen-width fraction.
            if(handlePlayerControls && !HUDEventListener.eventHandled)
                charController.FlipCharacterByMouseX(GetRelativeMouseDistanceToBoat());
        }
    }

    /// <summary>
    /// Read only by the debug log above, to show ticks since the last Action1 change.
    /// </summary>
    ulong lastAction1ChangeTickOld = 0;

    public void OnJump()
    {
        if(boatController.isFrozen)
        {
            boatController.OnPlayerUnfreezeAction();
            return;
        }
        // A jump needs the component enabled, controls on and no popup transition in progress.
        if (enabled && handlePlayerControls && boatController != null && !Singleton<PopupManager>.SharedInstance().isInPopupTransition)
            boatController.RequestJump();
    }

    public void OnUseWeapon(float inputY)
    {
        if (boatController.isFrozen)    
        {
            boatController.OnPlayerUnfreezeAction();
            return;
        }

        if (!enabled || !handlePlayerControls || !handleThrowWeapon || Singleton<PopupManager>.SharedInstance().isInPopupTransition)
            return;
        // Throws only after a running superpower has finished and CanThrow passes. With no
        // dynamite left, the dynamite popup opens instead.
        if (charController != null && charController.IsSuperPowerFinished && CanThrow())
        {
            if (inventorySystem.GetIsDynamiteAvailable())
            {
                charController.OnUseWeapon(GetThrowTypeByInputY(inputY));
            }
            else
            {
                inventorySystem.OpenDynamitePopup();
            }
        }
    }

    public void OnUseSuperpower()
    {
        if (boatController.isFrozen)    
        {
            boatController.OnPlayerUnfreezeAction();
            return;
        }

        if (!handlePlayerControls)
            return;
        // Clears the superpower flag before triggering the ability.
        if (comboManager.ComboActive && CanThrow())
        {
            comboManager.SetSuperPowerAvailable(false);
            charController.TriggerSpecialAbility();
        }
    }

    public float GetInputX()
    {
        return inputX;
    }

    public void HandleInputX(float v)
    {

        // Releasing eases inputX toward 0 by a Lerp factor of deltaTime*4 (about 0.067 at 60 fps,
        // so 1 becomes 0.933) and snaps below 0.001. Pressing snaps |v| >= 0.75 to ±1, adds
        // v*dt*10, and clamps to ±|v|. At 60 fps, v=1 goes from 0 to 1 in about six frames, and
        // stick 0.5 caps at 0.5.
        if (Mathf.Abs(v) < 0.001f || !handlePlayerControls)
        {
            if (Mathf.Abs(this.inputX) < 0.001f)
                this.inputX = 0f;
            else
                this.inputX = Mathf.Lerp(this.inputX, 0f, Time.deltaTime * INPUT_X_DECCELARTION);
        }
        else
        {
            if (Mathf.Abs(v) >= 0.75f)
            {
                v = Mathf.Sign(v);
            }

            this.inputX += v * Time.deltaTime * INPUT_X_ACCELERATION;
            this.inputX = Mathf.Clamp(this.inputX, -Mathf.Abs(v), Mathf.Abs(v));
        }
    }

    public bool CanThrow()
    {
        // Both the local switch and the character's own CanThrow must allow it.
        return handlePlayerControls && charController.CanThrow();
    }
}
