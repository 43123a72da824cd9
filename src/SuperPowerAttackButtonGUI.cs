/*
 * HUD attack button that shows the dynamite count for the player's fishing box and forwards a
 * gamepad press to the superpower. Start must run before the other methods, since it finds the
 * child widgets, the input and HUD controllers and the save data they all read.
 * ChangeAttackButtonSprite toggles the superpower visuals and the active flag that Update checks
 * before polling Action3. UpdateWeaponCount switches the count label between a number and an
 * out-of-dynamite message.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using InControl;

public class SuperPowerAttackButtonGUI : MonoBehaviour
{
    private UISprite attackButton;
    private string superPowerOverlayStr;
    private FrameAnimatorNGUICoroutine superPowerFXAnimation;
    private UISprite superPowerFXSprite;
    private UISprite superPowerIcon;
    private PlayerInputController playerInputController;

    private HUDController hudController;

    private UILabel weaponCountLabel;
    private UILabel weaponMaxCountLabel;
    private UISprite weaponPlusIcon;
    private bool isOutOfDynamite = false;

    /// <summary>
    /// True while the count label shows the out-of-dynamite message, so each style switch in
    /// UpdateWeaponCount is applied once per transition.
    /// </summary>
    private bool weaponCountChanged;

    private bool powerButtonActive = false;

    FishingBoxSaveData boxSaveData;

    /// <summary>
    /// Replaced in Awake by the localised prefix plus a space; Start appends the box's dynamite
    /// maximum to it.
    /// </summary>
    private string weaponMax = "max ";

    public int GetCurrentWeaponCount()
    {
        return boxSaveData.currentDynamite;
    }

    public bool GetIsWeaponAvailable()
    {
        return boxSaveData.currentDynamite > 0;
    }

    public bool GetIsPowerButtonActive
    {
        get { return powerButtonActive; }
    }

    private void Awake()
    {
        weaponMax = galrerel.Language.Get("T_HUD_MAX") + " ";
    }

    void Start()
    {
        attackButton = GetComponent<UISprite>();
        superPowerOverlayStr = FindObjectOfType<CharacterConfig>().superPowerButtonStr;
        superPowerFXAnimation = transform.Find("SuperPowerFX").GetComponent<FrameAnimatorNGUICoroutine>();
        superPowerFXSprite = superPowerFXAnimation.GetComponent<UISprite>();
        superPowerIcon = transform.Find("SuperPowerIcon").GetComponent<UISprite>();
        superPowerIcon.spriteName = superPowerOverlayStr;
        superPowerIcon.MakePixelPerfect();

        superPowerFXAnimation.enabled = false;
        superPowerFXSprite.enabled = false;
        superPowerIcon.enabled = false;

        playerInputController = FindObjectOfType<PlayerInputController>() as PlayerInputController;
        hudController = FindObjectOfType<HUDController>() as HUDController;

        weaponCountLabel = transform.Find("NGUI_INVENTORY_Weapon/WeaponCount").GetComponent<UILabel>();
        weaponMaxCountLabel = transform.Find("NGUI_INVENTORY_Weapon/WeaponMaxCount").GetComponent<UILabel>();

        boxSaveData = UserProfile.SharedInstance().GetSaveData().playerSaveData.fishingBox;
        FishingBoxManager fishingBoxMgr = FishingBoxManager.SharedInstance();
        FishingBoxConfig boxConfig = fishingBoxMgr.GetBoxConfig(boxSaveData.currentBoxID);

        int dynamiteMax = boxConfig.dynamiteMax;
        weaponMaxCountLabel.text = weaponMax + dynamiteMax.ToString();

        // Evaluated only here, so the plus icon is fully visible when the box starts empty and
        // hidden otherwise; this class does not update it afterwards.
        isOutOfDynamite = !GetIsWeaponAvailable();

        weaponPlusIcon = transform.Find("NGUI_INVENTORY_Weapon/PlusIcon").GetComponent<UISprite>();

        if (!isOutOfDynamite)
        {
            weaponPlusIcon.alpha = 0;
        }
        else
        {
            weaponPlusIcon.alpha = 1;
        }

        UpdateWeaponCount();
    }

    void Update()
    {
        // The active controller is fetched every frame, but Action3 is read only while the power
        // button is active, so presses at other times are ignored.
        InputDevice inputDevice = DFLControllerManager.SharedInstance().GetActiveController();
        if (powerButtonActive)
        {
            if (inputDevice != null)
            {
                if (inputDevice.Action3.WasPressed)
                {
                    OnPress(true);
                }
            }
        }
    }

    public void ChangeAttackButtonSprite(bool powerActive)
    {
        superPowerIcon.enabled = powerActive;
        superPowerFXSprite.enabled = powerActive;
        superPowerFXAnimation.enabled = powerActive;

        if (powerActive)
        {
            hudController.FadeInSuperpowerButton(0.25f);
            powerButtonActive = true;
            // Refreshes the label whenever the button becomes active, so the count matches the
            // saved dynamite at that moment.
            UpdateWeaponCount();
        }
        else
        {
            hudController.FadeOutSuperpowerButton(0.25f);
            powerButtonActive = false;
        }
    }

    private void OnPress(bool pressed)
    {
        // Does nothing if Start found no PlayerInputController, or on release.
        if (playerInputController && pressed)
        {
            playerInputController.OnUseSuperpower();
        }
    }

    public void UpdateWeaponCount()
    {
        int currentWeaponCount = GetCurrentWeaponCount();

        if (currentWeaponCount > 0)
        {
            weaponCountLabel.text = currentWeaponCount.ToString();
            if (weaponCountChanged)
            {
                weaponCountChanged = false;
                // Width and height are read before and written back after the change so the label
                // keeps its size when its line limit changes.
                int originalWidth = weaponCountLabel.width;
                int originalHeight = weaponCountLabel.height;
                weaponCountLabel.maxLineCount = 1;
                weaponCountLabel.effectColor = new Color(81f/255f,46f/255f,11f/255f, 1f);
                weaponCountLabel.width = originalWidth;
                weaponCountLabel.height = originalHeight;
                // A negative x scale mirrors the label horizontally; both branches set it.
                weaponCountLabel.transform.localScale = new Vector3(-1f, 1f, 1f);
            	}
         }
        else
        {
            // Entered only on the change from a positive count to zero; while the count stays at
            // zero the label is left alone.
            if (!weaponCountChanged)
            {
                weaponCountChanged = true;
                int originalWidth = weaponCountLabel.width;
                int originalHeight = weaponCountLabel.height;
                weaponCountLabel.text = galrerel.Language.Get("T_HUD_OUTOFDYNAMITE");
                // A maxLineCount of 0 lifts the single-line limit so the longer message can wrap,
                // and the red effect colour marks it.
                weaponCountLabel.maxLineCount = 0;
                weaponCountLabel.effectColor = Color.red;
                weaponCountLabel.width = originalWidth;
                weaponCountLabel.height = originalHeight;
                weaponCountLabel.transform.localScale = new Vector3(-1f, 1f, 1f);
                     }
        }
    }
}
