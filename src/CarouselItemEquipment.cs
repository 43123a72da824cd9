/*
 * Builds and drives one card in the equipment carousel, either a shop item or an upgradable
 * fishing bag. A static factory instantiates the prefab and runs InitItem or InitBag, which set
 * itemID, find the child labels and pick the price and currency. Only then does it run Init, which
 * names the object from itemID and sets sorting layers. Selecting the card starts a delayed
 * animation, particles, sounds and the selection button fade, plus a looping preview on the equip
 * screen for bags, and deselecting stops each of them. Bag cards advance in place through
 * UpgradeBag, and the default dynamite card recomputes its price from the saved stock.
 */
using UnityEngine;
using System.Collections;

public class CarouselItemEquipment : CarouselItem {

    #region Fields
    
    /// <summary>
    /// Index 0 holds the coin icon and index 1 the dollar icon. UpgradeBag casts CurrencyType
    /// straight to these indices, so the enum order and the array order must stay matched.
    /// </summary>
    [Space(3), Header("CAROUSEL ITEM EQUIPMENT")]
    public Sprite[] currencySprites;

    // Public properties
    public GameObject itemIconGO {get; set;}
    public HGNumberfont labelDollars {get; set;}
    public HGNumberfont labelInfo {get; set;}
    
    // Private properties
    private Animator equipAnimator;
    private ShopItemSoundHandler soundHandler;
    private GameObject itemGameObject;
    /// <summary>
    /// Set only by InitBag and gates the bag preview; equipWeapon and maxLvlIcon are assigned only
    /// on that path.
    /// </summary>
    private bool isBagItem;
    private MenuScreenEquipWeapons equipWeapon;
    private SpriteRenderer maxLvlIcon;
    /// <summary>
    /// Base sorting order of the price label, captured at init so OnItemMoved can add the current
    /// depthAddition to it without adding up offsets over time.
    /// </summary>
    private int dollarSortingOrder;
    /// <summary>
    /// Price as displayed: whole dollars when the config holds 100 cents or more, otherwise the raw
    /// value shown as coins.
    /// </summary>
    private int priceValue;
    private SpriteRenderer selectionButton;
    /// <summary>
    /// Selection button colour with its own alpha, which moves between 0 when hidden and 0.25 when
    /// selected.
    /// </summary>
    private Color alphaColor;
    private SpriteRenderer currencySpriteRenderer;
    public enum CurrencyType {
        CURRENCY_COINS, 
        CURRENCY_DOLLARS
    }
    private CurrencyType currencyType;
    #endregion
    //--------------------------------------
    // INITIALIZE
    //--------------------------------------

    public static CarouselItemEquipment Create(object itemID, MenuScreenBase menuScreenBase){
        var prefab = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemEquipment");
        GameObject go = Instantiate(prefab) as GameObject;
        CarouselItemEquipment carouselItemEquipment = go.GetComponent<CarouselItemEquipment>();
        carouselItemEquipment.name = prefab.name + "_" + itemID.ToString();
        // InitItem must run before Init, because Init builds the object name from the itemID that
        // InitItem sets.
        carouselItemEquipment.InitItem(itemID);
        carouselItemEquipment.Init(menuScreenBase);
        return carouselItemEquipment;
    }

    public static CarouselItemEquipment CreateBag(FishingBoxConfig boxConfig, MenuScreenEquipWeapons equipWeapon){
        var prefab = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemEquipment");
        GameObject go = Instantiate(prefab) as GameObject;
        CarouselItemEquipment carouselItemEquipment = go.GetComponent<CarouselItemEquipment>();
        // InitBag sets itemID to the box ID before Init names the object from it.
        carouselItemEquipment.InitBag(boxConfig, equipWeapon);
        carouselItemEquipment.Init(equipWeapon);
        return carouselItemEquipment;
    }

    override protected void Init(MenuScreenBase msb){
        // Cleared before base.Init so the base setup sees no unlock condition for equipment cards.
        hasUnlockCondition = false;
        base.Init(msb);
        
        // Overwrites the name given in Create; both factories reach this point only after itemID
        // is set.
        name = "ItemEquipment_" + itemID.ToString();
        
        equipAnimator = GetComponentInChildren<Animator>();
        // The animator stays off until the card is selected and the delayed coroutine turns it on.
        if(equipAnimator){
            equipAnimator.enabled = false;
        }

        soundHandler = GetComponentInChildren<ShopItemSoundHandler>();

        // Resources.Load seems to lose sorting layer names, re-apply the sorting-layerback to UI .. confusing
        CalriVel.SetLayerRecursively(gameObject, "UI");
        CalriVel.SetSortingLayerNameRecursively(gameObject, "Default");

        // The items inside this carousel item will have particle system renderers
        for(int i = 0; i < unityParticleSystem.Length; i++){
            unityParticleSystem[i].GetComponent<Renderer>().sortingLayerName = "Default";
        }
        SetUnityParticleSystemsEnabled(false);
    }
    
    private void InitItem(object itemID){
        ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);

        this.itemID = itemID;

        itemIconGO = CalriVel.GetChildByName(gameObject, "ItemIcon");
        labelInfo = CalriVel.GetChildByName(gameObject, "ItemInfo").GetComponent<HGNumberfont>();
        labelDollars = CalriVel.GetChildByName(gameObject, "LabelDollars").GetComponent<HGNumberfont>();
        currencySpriteRenderer = CalriVel.GetChildByName(gameObject, "DollarIcon").GetComponent<SpriteRenderer>();

        dollarSortingOrder = labelDollars.sortingOrder;

        // With a specificObject, its string is used as a Resources path and the loaded prefab sits
        // at the icon's origin at unit scale. Otherwise the config's icon sprite is drawn directly
        // on the icon object in the UI layer at order 0.
        if(itemIconGO && itemConfig != null){
            if(itemConfig.specificObject != null) {
                var prefab = Resources.Load<GameObject>(itemConfig.specificObject.ToString());
                if(prefab) {
                    itemGameObject = Instantiate(prefab);
                    itemGameObject.transform.parent = itemIconGO.transform;
                    itemGameObject.transform.localPosition = Vector3.zero;
                    itemGameObject.transform.localScale = Vector3.one;
                }
            }else {
                var sr = itemIconGO.AddComponent<SpriteRenderer>();
                sr.sprite = itemConfig.iconSprite;
                sr.sortingOrder = 0;
                sr.sortingLayerName = "UI";
            }
        }

        // dollar label
        priceValue = 0;
        // Example: 499 cents gives 4 through integer division and is shown as dollars, while 50
        // stays 50 and is shown as coins.
        if(itemConfig.priceInCents >= 100) {
            priceValue = itemConfig.priceInCents / 100;
        } else {
            priceValue = itemConfig.priceInCents;
        }

        // The same 100-cent threshold picks the icon and the CurrencyType, so the sprite and the
        // label colours always agree.
        if(currencySprites != null) {
            if(itemConfig.priceInCents >= 100) {
                currencySpriteRenderer.sprite = currencySprites[1];
                currencyType = CurrencyType.CURRENCY_DOLLARS;

            } else {
                currencySpriteRenderer.sprite = currencySprites[0];
                currencyType = CurrencyType.CURRENCY_COINS;
            }
        }

        // Selection Button

        selectionButton = CalriVel.GetChildByName(gameObject, "ButtonObject").GetComponent<SpriteRenderer>();
        // Keeps the button's RGB but starts it fully transparent; CoroutineShowButton raises the
        // alpha when the card is selected.
        alphaColor = new Color(selectionButton.color.r, selectionButton.color.g, selectionButton.color.b, 0);
        selectionButton.color = alphaColor;
        CheckSelectionButtonEnabled();

        // Check if equipment is bought or not
        if (itemID is WeaponID && (WeaponID)itemID == WeaponID.DEFAULT_DYNAMITE) 
            SetPriceByStock();
        else 
            UpdateDollarLabel(priceValue, currencyType);
    }

    private void InitBag(FishingBoxConfig boxConfig, MenuScreenEquipWeapons equipWeapon){
        itemIconGO = CalriVel.GetChildByName(gameObject, "ItemIcon");
        labelDollars = CalriVel.GetChildByName(gameObject, "LabelDollars").GetComponent<HGNumberfont>();
        labelInfo = CalriVel.GetChildByName(gameObject, "ItemInfo").GetComponent<HGNumberfont>();
        currencySpriteRenderer = CalriVel.GetChildByName(gameObject, "DollarIcon").GetComponent<SpriteRenderer>();

        // Cleared for bag cards, which take their data from the box config rather than an item
        // config.
        hasItemConfigAvailable = false;

        dollarSortingOrder = labelDollars.sortingOrder;

        itemID = boxConfig.boxID;
        this.equipWeapon = equipWeapon;
        isBagItem = true;

        GameObject prefab = boxConfig.carouselItemPrefab;

        if(prefab != null){
            itemGameObject = Instantiate(prefab);
            itemGameObject.transform.parent = itemIconGO.transform;
            itemGameObject.transform.localPosition = Vector3.zero;
            itemGameObject.transform.localScale = Vector3.one;
            
            // The box's own carousel prefab supplies the Shop_Bag sprite and the MaxLevelIcon that
            // UpgradeBag later reuses; the icon starts hidden.
            SpriteRenderer sprRenderer = itemGameObject.transform.Find("Shop_Bag").GetComponent<SpriteRenderer>();
            sprRenderer.sprite = boxConfig.shopSprite;

            maxLvlIcon = itemGameObject.transform.Find("MaxLevelIcon").GetComponent<SpriteRenderer>();
            maxLvlIcon.enabled = false;
        }

        // Same rule as for items: 100 cents or more become whole dollars, and smaller values are
        // shown unchanged.
        int dollarValue = 0;
        if(boxConfig.priceInCents >= 100) {
            dollarValue = boxConfig.priceInCents  / 100;
        } else {
            dollarValue = boxConfig.priceInCents;
        }

        labelInfo.SetLabel(boxConfig.name, false);

        selectionButton = CalriVel.GetChildByName(gameObject, "ButtonObject").GetComponent<SpriteRenderer>();
        alphaColor = new Color(selectionButton.color.r, selectionButton.color.g, selectionButton.color.b, 0);
        selectionButton.color = alphaColor;
        CheckSelectionButtonEnabled();

        if(currencySprites != null) {
            if(boxConfig.priceInCents >= 100) {
                currencySpriteRenderer.sprite = currencySprites[1];
                currencyType = CurrencyType.CURRENCY_DOLLARS;

            } else {
                currencySpriteRenderer.sprite = currencySprites[0];
                currencyType = CurrencyType.CURRENCY_COINS;
            }
        }
        UpdateDollarLabel(dollarValue, currencyType);
    }

    public void UpgradeBag(FishingBoxConfig boxConfig, bool nextBoxExists){
        // With a next box, the card takes that box's sprite, price, name and ID. Example: 250
        // cents shows 2 with the dollar icon at index 1, and 80 shows 80 with the coin icon at
        // index 0.
        if(nextBoxExists){
            SpriteRenderer sprRenderer = itemGameObject.transform.Find("Shop_Bag").GetComponent<SpriteRenderer>();
            sprRenderer.sprite = boxConfig.shopSprite;

            int dollarValue = 0;
            if(boxConfig.priceInCents >= 100) {
                dollarValue = boxConfig.priceInCents / 100;
                currencyType = CurrencyType.CURRENCY_DOLLARS;
            } else {
                dollarValue = boxConfig.priceInCents;
                currencyType = CurrencyType.CURRENCY_COINS;
            }
            if(currencySprites != null) {
                currencySpriteRenderer.sprite = currencySprites[(int)currencyType];
            }
            // The currency type follows the next box's price, so colour and icon match its value.
            UpdateDollarLabel(dollarValue, currencyType);
            
            labelInfo.SetLabel(boxConfig.name, false);
            
            itemID = boxConfig.boxID;
        }else{
            maxLvlIcon.enabled = true;
            // At max level the icon is raised by the current depthAddition so it draws at the
            // card's present depth. Its parent is then recentred, and the price label's parent and
            // the name label are hidden.
            maxLvlIcon.sortingOrder += depthAddition;
            
            itemGameObject.transform.parent.localPosition = Vector3.zero;

            // Hide the label if max level
            labelDollars.transform.parent.gameObject.SetActive(false);
            labelInfo.gameObject.SetActive(false);
        }
    }

    private void UpdateDollarLabel(int priceInCents, CurrencyType currency){
        int dollarValue = priceInCents;
        // A value of 0 clears the label and returns before any colour changes. Any other value
        // gets coin or dollar colours and is written exactly as given, with no further division.
        if(priceInCents == 0){
            labelDollars.SetLabel(string.Empty, false);
            return;
        }   
        
        if(currency == CurrencyType.CURRENCY_COINS){
            labelDollars.labelColor = GameConfig.LabelColor.Coin;
            labelDollars.outlineColor = GameConfig.LabelColor.EffectCoin;
        }else{
            labelDollars.labelColor = GameConfig.LabelColor.Dollar;
            labelDollars.outlineColor = GameConfig.LabelColor.EffectDollar;
        }
        labelDollars.SetLabel(dollarValue.ToString(), false);
    }

    //--------------------------------------
    // PUBLIC
    //--------------------------------------

    override public void OnItemSelected(bool isInitialItemSelection){
        base.OnItemSelected(isInitialItemSelection);
        // This coroutine is started by reference and cannot be stopped by name, so it rechecks
        // itemSelected after its delay. The SFX and button coroutines are started by name so that
        // DisableItemSound and OnItemDeselected can stop them.
        StartCoroutine(CoroutineStartAnimationWithDelay(0.5f));
        // The select sound is skipped on the initial selection.
        if(isInitialItemSelection == false){
            StartCoroutine("CoroutineStartEquipmentSfxWithDelay", 0.5f);
        }
        SetHideBagPreview(false);
        // Starts the 0.1 s button fade-in; the dynamite check that follows refreshes that card's
        // price against the stock as it is now.
        StartCoroutine("CoroutineShowButton");

        // Check if equipment is bought or not
        if (itemID is WeaponID && (WeaponID)itemID == WeaponID.DEFAULT_DYNAMITE) 
            SetPriceByStock();
    }

    override public void OnItemDeselected(){
        base.OnItemDeselected();
        if(equipAnimator != null){
            equipAnimator.enabled = false;
        }

        if(soundHandler != null){
            soundHandler.StopItemSounds();
        }
        
        SetHideBagPreview(true);
        SetUnityParticleSystemsEnabled(false);
        StopCoroutine("CoroutineShowButton");

        // The alpha returns to 0 but is written to the button only while it is enabled, which
        // matches the controller check.
        alphaColor.a = 0;
        if(selectionButton.enabled){
            selectionButton.color = alphaColor;
        }
    }

    public void DisableItemSound(){
        if(soundHandler != null){
            // Also cancels a select sound still waiting on its delay, but only when the card has a
            // sound handler.
            StopCoroutine("CoroutineStartEquipmentSfxWithDelay");
            soundHandler.StopItemSounds();
        }
    }

    public void EnableItemSound(){
        if(soundHandler != null){
            soundHandler.PlayItemSounds();
        }
    }

    public void ResetItemAnim(){
        if(equipAnimator != null){
            equipAnimator.enabled = true;
            // Restarts the animator's current state from its beginning at normalized time 0.
            int hash = equipAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash;
            equipAnimator.Play(hash, -1, 0.0f);
        }
    }

    public void SetHideBagPreview(bool hide){
        // Only bag cards react. Hiding stops the preview loop by name and hides the preview at
        // once, while showing starts the loop.
        if(isBagItem){
            if(hide){
                StopCoroutine("CoroutineShowBagPreview");
                equipWeapon.HideBagPreview();
            }else{
                StartCoroutine("CoroutineShowBagPreview");
            }
        }
    }

    override public void OnItemMoved(float centerDistancePercentage){
        // depthAddition is read before and after the base call, and the price label is re-sorted
        // only when it changed. Example: a base order of 5 and a new depthAddition of 3 give 8.
        int currentDepthAddition = depthAddition;
        base.OnItemMoved(centerDistancePercentage);  

        if(currentDepthAddition != depthAddition){
            labelDollars.SetSortingOrder(dollarSortingOrder + depthAddition, true);
        }
    }

    private IEnumerator CoroutineStartAnimationWithDelay(float delay){
        yield return new WaitForSeconds(delay);

        // The card may have been deselected during the delay, so nothing starts unless it is still
        // selected.
        if(itemSelected){
            if(equipAnimator != null){
                equipAnimator.enabled = true;
                int animClipName = equipAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash;
                equipAnimator.Play(animClipName, -1, 0.0f);
            }
            
            SetUnityParticleSystemsEnabled(true);

            if(soundHandler != null){
                soundHandler.PlayItemSounds();
            }
        }
    }
    
    private IEnumerator CoroutineStartEquipmentSfxWithDelay(float delay){
        yield return new WaitForSeconds(delay);

        if(itemSelected){
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1, null, 0f, "SFX_Select_Weapon");
        }
    }

    private IEnumerator CoroutineShowButton(){
        yield return new WaitForSeconds(0.1f);
        // 0.25 is the alpha for a selected card; deselection puts it back to 0.
        alphaColor.a = 0.25f;
        
        if(selectionButton.enabled){
            selectionButton.color = alphaColor;
        }
    }

    private IEnumerator CoroutineShowBagPreview(){
        equipWeapon.ShowBagPreview();
        yield return new WaitForSeconds(1f);
        equipWeapon.HideBagPreview();
        yield return new WaitForSeconds(1f);
        // After 1 s shown and 1 s hidden the coroutine restarts itself by name, so StopCoroutine
        // with this name in SetHideBagPreview can end the loop.
        StartCoroutine("CoroutineShowBagPreview");
    }

    private void OnInputDeviceChanged(){
        // Re-runs the controller check so the button's visibility follows the current input
        // device.
        CheckSelectionButtonEnabled();
    }

    private void CheckSelectionButtonEnabled(){
        // The selection button is hidden while a controller is in use and shown otherwise.
        if(Singleton<DFLControllerManager>.SharedInstance().UsingController()){
            selectionButton.enabled = false;
        }else{
            selectionButton.enabled = true;
        }
    }

    /// <summary>
    /// Prices the default dynamite pack against the room left in the current fishing box; it runs
    /// at init and on every selection of that card. A full box clears the price and info. If the
    /// pack holds more than the room left, the remaining count is shown: max 10, current 8 and pack
    /// 5 give x2 and a 2 in coin colours. Otherwise the normal price and x5 appear.
    /// </summary>
    public void SetPriceByStock(){
        FishingBoxSaveData fishingBoxSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox;
        FishingBoxConfig fishingBoxConfig = Singleton<FishingBoxManager>.SharedInstance().GetBoxConfig(fishingBoxSaveData.currentBoxID);
        int currentCount = fishingBoxSaveData.currentDynamite;
        int maxCount = fishingBoxConfig.dynamiteMax;
        ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);

        if (currentCount == maxCount) {
            labelDollars.SetLabel(string.Empty, false);
            UpdateDollarLabel(0, CurrencyType.CURRENCY_COINS);
            labelInfo.SetLabel(string.Empty, false);
            
        }else {
            if (itemConfig.amount > maxCount - currentCount) {
                int remains = maxCount - currentCount;
                UpdateDollarLabel(remains, CurrencyType.CURRENCY_COINS);
                labelInfo.SetLabel("x" + remains.ToString(), false);
            } else {
                UpdateDollarLabel(priceValue, currencyType);
                labelInfo.SetLabel("x" + itemConfig.amount.ToString(), false);
            }
        }
    }

}
