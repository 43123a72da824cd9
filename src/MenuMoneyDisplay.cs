/*
 * Shows the player's money as a dollar label and a cents label, both derived from one cent total,
 * and can animate that total counting from its current value to a new one. Awake caches the child
 * widgets and hooks up the plus button, the controller-only button and the billing purchase event.
 * Start reads the saved money and shows it. StartCountingTo sets a target and a per-second speed;
 * Update then steps a float counter each frame through SetDisplayMoney, which refreshes the labels
 * only when the rounded value changes. A successful purchase other than ad removal counts to the
 * saved total over one second, and OnDestroy unhooks the events and stops the looping count sound.
 */
using UnityEngine;
using System.Linq;
using System.IO;

using DarkTonic.MasterAudio;

public class MenuMoneyDisplay : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between two banknote animations. StartCountingTo also preloads the timer
    /// with this value, so the first dollar step of a count can trigger an animation at once.
    /// </summary>
    private const float DOLLARS_ANIM_MIN_TIME_DIFF = 0.5f;

    //==================================================================================================================
    // private data members
    //==================================================================================================================
    private bool updateCoinLabel = true;
    /// <summary>
    /// Each StartCountingTo call overwrites both flags. While counting, updateCoinLabel decides
    /// whether UpdateLabels writes the cents label.
    /// </summary>
    private bool showBanknoteAnim = true;

    private UILabel labelDollars = null;
    private UILabel labelCents = null;
    private UISprite centIcon = null;
    private UISprite dollarIcon = null;

    private GameObject buttonPlus = null;
    private GameObject buttonGetMoney_ControllerOnly = null;

    private MenuBanknoteAnimation menuBanknoteAnim = null;

    private GameObject moveableObjects = null;
    private float moveableObjectsStartX = 0;

    private UISprite box = null;
    private float boxStartWidth = 0;

    /// <summary>
    /// centsCurrent is the integer value on screen. centsCounter is a float accumulator, so that
    /// fractional per-frame steps add up. counterSpeed is in cents per second, and its sign gives
    /// the direction.
    /// </summary>
    private int centsCurrent = 0;
    private bool runCounting;
    private float counterSpeed = 0;
    private float centsCounter = 0;

    /// <summary>
    /// Target of the running count; Update snaps the display to it when counting ends.
    /// </summary>
    private int centsNew = 0;

    /// <summary>
    /// Dollar value at the last banknote animation; HandleBanknoteAnimation compares against it.
    /// </summary>
    private int dollarsLastChange = 0;
    private float dollarsLastChangeTimer = 0;

    /// <summary>
    /// Handle to the looping cash-count sound, kept so it can be stopped when counting ends, when a
    /// new count starts or on destroy.
    /// </summary>
    private PlaySoundResult coinCountLoopPSR = null;

    //InAppPopup popup include purchases
    private InAppPopup inAppPopup = null;

    private PlayerSaveData psd = null;

    // time
    private float dt = 0.1666f;
    /// <summary>
    /// realtimeSinceStartup of the last frame whose deltaTime was 0. It stays 0 until such a frame
    /// occurs; until then dt keeps its fallback of 0.1666 s.
    /// </summary>
    private float lastUpdateTime = 0;

    private UIEventListener buttonPlusEvent = null;
    private UIEventListener buttonGetMoneyEvent = null;

    //==================================================================================================================
    // private methods
    //==================================================================================================================
    private void Awake()
    {
        // initializations
        this.runCounting = false;

        //get money label
        this.labelDollars = CalriVel.GetChildByName(this.gameObject, "LabelDollars").GetComponent<UILabel>();
        this.labelCents = CalriVel.GetChildByName(this.gameObject, "LabelCents").GetComponent<UILabel>();
        this.dollarIcon = CalriVel.GetChildByName(this.gameObject, "DollarIcon").GetComponent<UISprite>();
        this.centIcon = CalriVel.GetChildByName(this.gameObject, "CentIcon").GetComponent<UISprite>();

        this.labelDollars.color = GameConfig.LabelColor.Dollar;
        this.labelDollars.effectColor = GameConfig.LabelColor.EffectDollar;

        this.labelCents.color = GameConfig.LabelColor.Coin;
        this.labelCents.effectColor = GameConfig.LabelColor.EffectCoin;

        //get menuBanknoteAnim references
        this.menuBanknoteAnim = (MenuBanknoteAnimation)FindObjectOfType(typeof(MenuBanknoteAnimation));

        //gameobjects that move when new digits are added
        this.moveableObjects = CalriVel.GetChildByName(this.gameObject, "MoveableObjects");
        // Start X is recorded so UpdateLabels can place the moving group relative to it.
        this.moveableObjectsStartX = this.moveableObjects.transform.localPosition.x;

        //gameobjects boxes that scale when new digits are added
        this.box = CalriVel.GetChildByName(this.gameObject, "Box").GetComponent<UISprite>();
        this.boxStartWidth = this.box.localSize.x;

        // Both buttons may be absent from the hierarchy, so every later use checks for null.
        this.buttonPlus = CalriVel.GetChildByName(this.gameObject, "ButtonPlus", false);
        this.buttonGetMoney_ControllerOnly = CalriVel.GetChildByName(this.gameObject, "ButtonGetMoney_ControllerOnly", false);

        if (this.buttonPlus != null)
        {
            this.buttonPlusEvent = UIEventListener.Get(this.buttonPlus);
            this.buttonPlusEvent.onClick += OnClickPlus;
        }

        if (this.buttonGetMoney_ControllerOnly != null)
        {
            this.buttonGetMoneyEvent = UIEventListener.Get(this.buttonGetMoney_ControllerOnly);
            this.buttonGetMoneyEvent.onClick += OnClickGetMoney_ControllerOnly;
        }

        // Static event, removed again in OnDestroy; otherwise the event would keep calling into a
        // destroyed component.
        GlobalBillingManager.OnPurchaseDone += HandleOnInAppPurchaseDone;
    }

    void Start()
    {
        //get reference to the player save data
        this.psd = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

        // centsCurrent starts at 0, so SetDisplayMoney skips its label refresh when the saved
        // money is 0. UpdateLabels is therefore called explicitly next.
        this.SetDisplayMoney(this.psd.money.GetAllInCents());

        //set money
        this.UpdateLabels();
    }

    public void OnClickPlus(GameObject go)
    {
        this.ShowInAppPurchases();
    }

    public void OnClickGetMoney_ControllerOnly(GameObject go)
    {
        this.ShowInAppPurchases();
    }

    public void ShowInAppPurchases()
    {
        PopupManager p = Singleton<PopupManager>.SharedInstance();
        p.FadeInPopup(InAppPopup.Create(), false);
    }

    /// <summary>
    /// Speed = (target − current) / duration. For example, counting from 250 to 1250 cents over 2 s
    /// gives 500 cents/s. dollarsLastChange starts at the current dollars, so only crossing a new
    /// dollar boundary can trigger a banknote.
    /// </summary>
    public void StartCountingTo(float duration, int cents, bool playCoinSFX = true, bool updateCoinLabel = true, bool showBankoteAnim = false)
    {
        this.updateCoinLabel = updateCoinLabel;
        this.showBanknoteAnim = showBankoteAnim;

        this.centsNew = cents;

        this.dollarsLastChange = this.centsCurrent / 100;

        this.centsCounter = this.centsCurrent;
        this.counterSpeed = (this.centsNew - this.centsCurrent) / duration;

        this.dollarsLastChangeTimer = DOLLARS_ANIM_MIN_TIME_DIFF;

        if (playCoinSFX)
        {
            MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Results_Fish_To_Gold");
            // Any earlier loop is stopped before a new one starts, so that two count loops never
            // overlap.
            if (coinCountLoopPSR != null)
            {
                this.coinCountLoopPSR.ActingVariation.Stop();
            }
            this.coinCountLoopPSR = MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Results_CashCount_LOOP");
        }

        this.runCounting = true;
    }

    /// <summary>
    /// Does nothing when the value is unchanged, so frames where the rounded counter stays the same
    /// do not rewrite the labels.
    /// </summary>
    public void SetDisplayMoney(int cents)
    {
        if (cents != this.centsCurrent)
        {
            this.centsCurrent = cents;
            this.UpdateLabels();
        }
    }

    private void UpdateLabels()
    {
        // For example, 1234 cents gives the dollar label "12" and the cents label "34". The cents
        // are not zero-padded, so 1205 shows "5".
        int cents = this.centsCurrent % 100;
        int dollars = this.centsCurrent / 100;

        if (this.updateCoinLabel)
        {
            this.labelCents.text = cents.ToString();
        }
        this.labelDollars.text = dollars.ToString();

        // Digit count of the dollars: for 12, log10 is about 1.08, so digits is 2.
        int digits = (int)(Mathf.Log10(dollars) + 1);
        int exponent = Mathf.Max(0, digits - 3);

        float shiftX = 0f;

        Vector3 mpos = this.moveableObjects.transform.localPosition;
        // Min and Max clamp against the start values, so the group can only move left and the box
        // can only grow, both by the same shiftX.
        float newX = Mathf.Min(this.moveableObjectsStartX, this.moveableObjectsStartX - shiftX);
        this.moveableObjects.transform.localPosition = new Vector3(newX, mpos.y, mpos.z);

        int boxSize = Mathf.Max((int)this.boxStartWidth, (int)(this.boxStartWidth + shiftX * 2));
        this.box.SetDimensions(boxSize, this.box.height);
    }

    /// <summary>
    /// The timer accumulates deltaTime. An animation fires only when the dollar value has risen
    /// past the last animated value and at least 0.5 s has passed. A fast count through several
    /// dollars within 0.5 s therefore shows one animation, and falling values never show one.
    /// </summary>
    private void HandleBanknoteAnimation(int centsCurrent)
    {
        int dollarsCurrentValue = centsCurrent / 100;
        dollarsLastChangeTimer += Time.deltaTime;

        if (dollarsCurrentValue > this.dollarsLastChange
            && this.dollarsLastChangeTimer >= DOLLARS_ANIM_MIN_TIME_DIFF)
        {
            this.menuBanknoteAnim.ShowAnimation(Vector3.zero, new Vector3(-90f, 0f, 0f), 1f);
            this.dollarsLastChange = dollarsCurrentValue;
            this.dollarsLastChangeTimer = 0f;
        }
    }

    void Update()
    {
        if (!this.runCounting)
        {
            return;
        }

        // in the first two frames Unity reports a deltaTime of 0, so it is calculated manually
        if (Time.deltaTime > 0)
        {
            this.dt = Time.deltaTime;
        }
        else if (this.lastUpdateTime > 0)
        {
            // Without a time stamp from a previous zero-delta frame, dt keeps its previous value.
            this.dt = Time.realtimeSinceStartup - this.lastUpdateTime;
        }

        // Counting continues while the counter has not reached the target in the direction of the
        // speed. If the speed is 0 (target equals current), the first frame goes straight to the
        // finishing branch.
        if (this.counterSpeed > 0 && this.centsCounter < this.centsNew || this.counterSpeed < 0 && this.centsCounter > this.centsNew)
        {
            this.centsCounter += this.counterSpeed * this.dt;

            this.SetDisplayMoney(Mathf.RoundToInt(this.centsCounter));
        }
        else
        {
            // The last float step can overshoot the target, so the display is snapped to the exact
            // target once the counter is past it.
            this.SetDisplayMoney(this.centsNew);

            if (coinCountLoopPSR != null)
            {
                coinCountLoopPSR.ActingVariation.Stop();
                coinCountLoopPSR = null;
            }

            // Written regardless of updateCoinLabel, so the final cents are shown even when the
            // count left the label untouched.
            this.labelCents.text = (this.centsCurrent % 100).ToString();

            this.runCounting = false;
        }

        if (this.showBanknoteAnim)
        {
            // Also runs on the finishing frame, so reaching the target can still trigger a
            // banknote.
            this.HandleBanknoteAnimation(this.centsCurrent);
        }

        // store current time
        if (Time.deltaTime <= 0)
        {
            this.lastUpdateTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Re-enables the button controllers that FadeOut disabled, then wobbles the panel in.
    /// </summary>
    public void FadeIn(float duration)
    {
        if (this.buttonPlus != null)
        {
            this.buttonPlus.GetComponent<DFLButtonController>().enabled = true;
        }
        if (this.buttonGetMoney_ControllerOnly != null)
        {
            this.buttonGetMoney_ControllerOnly.GetComponent<DFLButtonController>().enabled = true;
        }
        AnimWobble.StartAnimation(this.gameObject, Vector3.zero, duration);
    }

    /// <summary>
    /// Disables the buttons so they cannot be pressed while the panel slides 400 units along x.
    /// </summary>
    public void FadeOut(float duration)
    {
        if (this.buttonPlus != null)
        {
            this.buttonPlus.GetComponent<DFLButtonController>().enabled = false;
        }
        if (this.buttonGetMoney_ControllerOnly != null)
        {
            this.buttonGetMoney_ControllerOnly.GetComponent<DFLButtonController>().enabled = false;
        }

        TweenPosition.Begin(this.gameObject, duration, new Vector3(400f, 0f, 0f));
    }

    public void SetPlusButtonActive(bool active)
    {
        if (this.buttonPlus != null)
        {
            this.buttonPlus.SetActive(active);
        }
        if (this.buttonGetMoney_ControllerOnly != null)
        {
            this.buttonGetMoney_ControllerOnly.SetActive(active);
        }
    }

    /// <summary>
    /// Ad removal changes no money, so it is ignored. Every other successful item counts to the
    /// saved total over 1 s, with sound and cents updates but without banknotes.
    /// </summary>
    private void HandleOnInAppPurchaseDone(bool success, GlobalBillingManager.PurchaseItemId itemId)
    {
        if (success)
        {
            switch (itemId)
            {
                case GlobalBillingManager.PurchaseItemId.REMOVE_ADS:
                    {
                        break;
                    }
                default:
                    {
                        this.StartCountingTo(1.0f, this.psd.money.GetAllInCents(), true, true, false);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in Awake and stops any count loop still playing.
    /// </summary>
    private void OnDestroy()
    {
        GlobalBillingManager.OnPurchaseDone -= HandleOnInAppPurchaseDone;

        if (this.buttonPlusEvent != null)
        {
            this.buttonPlusEvent.onClick -= OnClickPlus;
        }
        if (this.buttonGetMoneyEvent != null)
        {
            this.buttonGetMoneyEvent.onClick -= OnClickGetMoney_ControllerOnly;
        }

        if (this.coinCountLoopPSR != null)
        {
            this.coinCountLoopPSR.ActingVariation.Stop();
            this.coinCountLoopPSR = null;
        }
    }
}
