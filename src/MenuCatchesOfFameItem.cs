/*
 * Draws one catches-of-fame entry. Awake caches the child widgets by name. Init reads the item
 * config and the saved catch record, where a non-null record means the item has been caught. It
 * chooses the plate from the icon sprite name and sizes the icon at twice its pixel-perfect size.
 * Caught items show their localized name and catch date, and others hide both labels and show the
 * icon as a black shape.
 */
using System;
using UnityEngine;

public class MenuCatchesOfFameItem : MonoBehaviour
{
	UISprite icon;
	UILabel labelDate;
	UILabel labelItemName;

    /// <summary>
    /// Default plate sprite names, which serialization lets a prefab or scene override.
    /// </summary>
    [SerializeField]
    private string plateTrash = "catch_trash_board";
	[SerializeField]
    private string plateFish = "catch_fish_board";
	[SerializeField]
    private string plateRelic = "catch_relics_board";

    UISprite plateSprite;

	void Awake()
	{
		GameObject go = gameObject;
		
		this.icon = CalriVel.GetChildByName(go, "Icon").GetComponent<UISprite>();
		this.labelDate = CalriVel.GetChildByName(go, "LabelDate").GetComponent<UILabel>();
		this.labelItemName = CalriVel.GetChildByName(go, "LabelItemName").GetComponent<UILabel>();
		this.plateSprite = CalriVel.GetChildByName(go, "Plate").GetComponent<UISprite>();
	}
	
	public void Init(ItemConfigurations.WallOfFameCollection wallOfFameItemID)
	{
		ItemConfig iConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(wallOfFameItemID);
		ItemSaveData iSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData;

        var catchesOfFameData = iSaveData.GetCatchesOfFameData(wallOfFameItemID);

        bool itemUnlocked = (catchesOfFameData != null);


        string spriteName = iConfig.iconSpriteName;

        // Checks run in the order fish, relic, trash, and the first substring match wins; if none
        // matches, the plate keeps its existing sprite.
        if (spriteName.Contains("fish"))
        {
            plateSprite.spriteName = this.plateFish;
        }
        else if (spriteName.Contains("relic"))
        {
            plateSprite.spriteName = this.plateRelic;
        }
        else if (spriteName.Contains("trash"))
        {
            plateSprite.spriteName = this.plateTrash;
        }
		this.icon.spriteName = spriteName;
		this.icon.MakePixelPerfect();

        // MakePixelPerfect sets the sprite's native size first, so a 64x48 sprite ends up 128x96.
        icon.SetDimensions(icon.width * 2, icon.height * 2);

        if (itemUnlocked)
        {
            this.labelItemName.text = galrerel.Language.Get(iConfig.itemNameMacro);
            // A US locale gets month-day-year, and every other country gets day-month-year.
            if (galrerel.Locale.Default.CountryCode.ToLower() == "us")
            {
                // The stored date is a DateTime binary value, decoded with FromBinary.
                this.labelDate.text = DateTime.FromBinary(catchesOfFameData.date).ToString("MM-dd-yyyy");
            }
            else
            {
                this.labelDate.text = DateTime.FromBinary(catchesOfFameData.date).ToString("dd-MM-yyyy");
            }
        }
        else
        {
            this.labelItemName.enabled = false;
            this.labelDate.enabled = false;
            // An opaque black tint turns the icon into a silhouette of an uncaught item.
            icon.color = new Color(0, 0, 0, 1);
        }
	}
}
