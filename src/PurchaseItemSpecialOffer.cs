/*
 * Extends the purchase tile with a second icon for a linked item. Init binds the offer, then
 * reruns SetHeadline with the linked item's data and shows that item's icon. The reported width is
 * twice the background.
 */
using UnityEngine;

public class PurchaseItemSpecialOffer : PurchaseItem
{
    UISprite purchaseIconAdditional;

	protected override void Awake()
	{
        base.Awake();
        purchaseIconAdditional = myTransform.Find("IconAdditional").GetComponent<UISprite>();
        maxWidth = bg.width * 2;
	}

    public override void Init(GlobalBillingManager.PurchaseItemData itemData)
    {
        base.Init(itemData);

        // The linked item is looked up by the bound item's additionalId.
        GlobalBillingManager.PurchaseItemData specialOffer = Singleton<GlobalBillingManager>.SharedInstance().GetPurchaseItemData(itemData.additionalId);

        SetHeadline(specialOffer);

        purchaseIconAdditional.spriteName = specialOffer.iconSpriteName;
    }
}
