/*
 * Drives one purchase tile. Awake finds child widgets by fixed paths. Init binds a
 * PurchaseItemData, subscribes to GlobalBillingManager's purchase-done and info-changed events,
 * and sets the price, art and headline. A click requests the purchase, disables the button and
 * spins a spinner while the item stays requested and available; the purchase-done event for this
 * item's id then resets the tile. Most methods read itemData, so Init must come before clicks or
 * resets. OnDestroy unsubscribes from the billing events only if Init ran.
 */
using System.Collections;
using UnityEngine;

public class PurchaseItem : MonoBehaviour
{
    protected GlobalBillingManager.PurchaseItemData itemData;
	protected UILabel headlineLabel;
	protected UILabel dollarLabel;
    protected GameObject dollarGo;
	protected UISprite dollarIcon;
	protected UILabel buttonLabel;
    protected UISprite buttonSprite;
	protected UISprite purchaseIconMain;

    protected DFLButtonController buttonController;
    protected UIButtonColor buttonColor;
    protected Color defaultNormalColor = Color.white;
    protected Collider buttonCollider;
    protected UISprite bg;
    protected float maxWidth;

    protected bool initCalled;
    protected Transform spinner;
    protected Transform myTransform;
    protected Vector3 headerLabelPos;
    private UIEventListener buttonEvent;
	
	/// <summary>
	/// Each path must exist under the tile, or Find returns null and the following GetComponent
	/// throws.
	/// </summary>
	protected virtual void Awake()
	{
        myTransform = transform;
		headlineLabel = myTransform.Find("HeadlineContainer/HeadlineLabel").GetComponent<UILabel>();
		dollarGo = myTransform.Find("HeadlineContainer/Dollar").gameObject;
		dollarIcon = myTransform.Find("HeadlineContainer/Dollar/DollarIcon").GetComponent<UISprite>();
		dollarLabel = myTransform.Find("HeadlineContainer/Dollar/DollarLabel").GetComponent<UILabel>();
		
		buttonLabel = myTransform.Find("Button/ButtonLabel").GetComponent<UILabel>();
		buttonSprite = myTransform.Find("Button").GetComponent<UISprite>();
		purchaseIconMain = myTransform.Find("IconMain").GetComponent<UISprite>();
		buttonCollider = buttonSprite.GetComponent<Collider>();

        buttonController = myTransform.Find("Background").GetComponent<DFLButtonController>();
        bg = buttonController.GetComponent<UISprite>();

		// The spinner starts hidden and the controller starts disabled until the owning popup
		// enables it.
		spinner = myTransform.Find("Button/Spinner");
        spinner.gameObject.SetActive(false);
        buttonController.enabled = false;

        // The reported width is the wider of the button and the background; for example, a 180
        // button and a 220 background give 220.
        maxWidth = buttonSprite.width;
        if (buttonSprite.width < bg.width) {
            maxWidth = bg.width;
        }
        buttonEvent = UIEventListener.Get(buttonSprite.gameObject);
        if (buttonEvent != null) {
            buttonEvent.onClick += OnClickPurchaseButton;
        }
        // This position is stored once as the base for SetHeadline, so repeated calls recompute
        // from it instead of drifting.
        headerLabelPos = dollarLabel.transform.localPosition;
	}

    /// <summary>
    /// The spinner turns 360 degrees per second. When timeScale is 0, deltaTime is 0, so real
    /// elapsed time is used and the spinner keeps turning while paused. The loop ends once the item
    /// is no longer requested or no longer available.
    /// </summary>
    IEnumerator UpdateSpinner()
    {
        float speed = -6;
        float dt = 0;
        float lastTime = Time.realtimeSinceStartup;
        while (itemData.isRequested && itemData.isAvailable)
        {
            dt = Time.realtimeSinceStartup - lastTime;

            if (Time.timeScale > 0)
            {
                speed = -360 * Time.deltaTime;
            }
            else
            {
                speed = -360 * dt;
            }
            spinner.Rotate(new Vector3(0, 0, speed));
            lastTime = Time.realtimeSinceStartup;
            yield return null;
        }
    }

    private void HandleOnPurchaseDone(bool success, GlobalBillingManager.PurchaseItemId itemId)
    {
        // Every tile receives every completion event, so only the event for this tile's own item
        // is handled.
        if (itemId == itemData.id) {
            ResetPurchaseItem(success);
        }
    }

    public virtual void Init(GlobalBillingManager.PurchaseItemData itemData)
    {
        this.itemData = itemData;
        this.initCalled = true;

        GlobalBillingManager.OnPurchaseDone += HandleOnPurchaseDone;
        GlobalBillingManager.OnUpdatePurchaseItemInfoChanged += HandleOnUpdatePurchaseItemInfoChanged;

        UpdatePurchaseInfo();

        buttonSprite.spriteName = itemData.buttonGfxName;
        purchaseIconMain.spriteName = itemData.iconSpriteName;

        SetHeadline(itemData);

        // If a request is already pending when the tile is bound, the button starts out disabled.
        if (itemData.isRequested && itemData.isAvailable) {
            DeactivateButton();
        }
    }

    /// <summary>
    /// A headline shows localized text and hides the dollar group unless the bound item is a
    /// special offer. Without a headline, the dollar value is shown and the headline label is
    /// disabled, again unless it is a special offer. The special-offer check reads the bound
    /// itemData, not the parameter, which matters when a subclass passes other data.
    /// </summary>
    protected void SetHeadline(GlobalBillingManager.PurchaseItemData itemData)
    {
        if (itemData.hasHeadline)
        {
            headlineLabel.text = galrerel.Language.Get(itemData.headlineMacro);
            if (!this.itemData.isSpecialOffer)
            {
                dollarGo.SetActive(false);
            }
        }
        else
        {
            dollarGo.SetActive(true);
            dollarLabel.text = itemData.valueInDollar.ToString();
            float iconWidth = dollarIcon.width - 8;
            if (dollarLabel.width != iconWidth)
            {
                // Both label and icon end up shifted by half their width difference; for example,
                // a label 60 wide and an icon 32 wide give halfOfLabels 46, and both move right by
                // 14.
                float halfOfLabels = ((dollarLabel.width + iconWidth) * 0.5f);
                float labelX = dollarLabel.width - halfOfLabels;
                Vector3 pos = headerLabelPos;
                pos.x += labelX;
                dollarLabel.transform.localPosition = pos;

                pos = headerLabelPos;
                labelX = (halfOfLabels - iconWidth);
                pos.x += labelX;
                dollarIcon.transform.localPosition = pos;
            }
            if (!this.itemData.isSpecialOffer)
            {
                headlineLabel.enabled = false;
            }
        }
    }

    private void UpdatePurchaseInfo()
    {
        // The store price is shown only after it has been updated and when it is neither empty nor
        // "0"; otherwise the localized button text is used.
        if (itemData.realPrice != "0" && itemData.realPriceUpdated && itemData.realPrice.Length > 0 && !itemData.realPrice.Equals(string.Empty))
        {
            buttonLabel.text = itemData.realPrice;
        }
        else
        {
            buttonLabel.text = galrerel.Language.Get(itemData.buttonTextMacro);
            if (buttonLabel.width > 120)
            {
                buttonLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                // Example: a text width of 150 gives scale 0.8, so the label is clamped to 120 and
                // its shadow or outline distance shrinks by the same factor.
                float scale = 120f/buttonLabel.width;
                buttonLabel.width = 120;
                Vector2 effectDist = buttonLabel.effectDistance;
                effectDist *= scale;
                buttonLabel.effectDistance = effectDist;
            }
        }
    }

    public void UpdateDollarLabel(string value)
    {
        buttonLabel.text = value;
    }

    public void OnClickPurchaseButton(GameObject go)
    {
        OnPurchaseItem();
    }

    public void OnPurchaseItem()
    {
        // The guard ignores clicks while a request is pending or the item is unavailable, so one
        // click makes at most one request.
        if (!itemData.isRequested && itemData.isAvailable)
        {
            DeactivateButton();

            Singleton<GlobalBillingManager>.SharedInstance().RequestPurchase(itemData);

            StartCoroutine(UpdateSpinner());
        }
    }

    private void DeactivateButton()
    {
        // The FREE_DOLLARS button keeps its collider active even while a request is in flight.
        if (itemData.id != GlobalBillingManager.PurchaseItemId.FREE_DOLLARS) {
            buttonCollider.enabled = false;
        }
        if (itemData.showSpinner) {
            spinner.gameObject.SetActive(true);
        }
    }

    public void ResetPurchaseItem(bool success)
    {
        // A failure or an unmanaged item re-enables the button. A successful managed item leaves
        // the collider disabled and switches to the success graphic with an empty label.
        if (!itemData.isManaged || !success)
        {
            buttonCollider.enabled = true;
        }
        else if (success)
        {
            buttonLabel.text = string.Empty;
            buttonSprite.spriteName = itemData.buttonSuccessGfxName;
        }

        spinner.gameObject.SetActive(false);
    }

    void HandleOnUpdatePurchaseItemInfoChanged ()
    {
        UpdatePurchaseInfo ();
    }
    public void SetButtonControllerAvailable(bool enabled)
    {
        // Unity's implicit bool check skips this when the controller component is missing or
        // destroyed.
        if (buttonController) {
            buttonController.enabled = enabled;
        }
    }

    public void SetItemColor(Color c)
    {
        buttonController.SetUnselectedColor(c);
    }

    public void ResetItemColor()
    {
        buttonController.ResetUnselectedColorToCustomColor();
    }

    public DFLButtonController GetButtonController()
    {
        return buttonController;
    }

    public float GetItemWidth()
    {
        return maxWidth;
    }

    void OnDestroy()
    {
        // Handlers were added only in Init, so they are removed only if Init ran.
        if (initCalled)
        {
            GlobalBillingManager.OnPurchaseDone -= HandleOnPurchaseDone;
            GlobalBillingManager.OnUpdatePurchaseItemInfoChanged -= HandleOnUpdatePurchaseItemInfoChanged;
        }

        if (buttonEvent != null) {
            buttonEvent.onClick -= OnClickPurchaseButton;
        }
    }
}
