/*
 * Fills a reward icon and amount label from the running level's quest reward config. For character
 * customization rewards, it places the icon on a head preview at an anchor chosen by item id
 * range. OnReceiveReward credits money when a config exists, hides the head and moves the icon
 * under the coin effect. The quest manager comes from QuestSystem for the running level, with
 * LevelController's own QuestManager as the fallback.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class HUDRewardInfo : MonoBehaviour 
{
	public int priceInCent = 0;
	
	private UILabel amountLabel;
	private UI2DSprite iconSprite;
	private ItemConfig itemConfig;
	private Transform rewardCoin;
	
	private GameObject customHead;
	private GameObject anchorFace;
	private GameObject anchorGlasses;
	private GameObject anchorHat;
	
	private Vector3 rewardPositionDefault;
	
	
	private void Start()
	{
    var questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
    if (questManager == null)
    {
      questManager = LevelController.instance.GetComponent<QuestManager>();
    }
    
		itemConfig = questManager.rewardItemConfig;
		
		
		amountLabel = transform.Find("Icon/Amount").GetComponent<UILabel>();
		iconSprite = transform.Find("Icon").GetComponent<UI2DSprite>();
		
		if(itemConfig != null)
		{
			amountLabel.text = itemConfig.amount.ToString();
			iconSprite.sprite2D = itemConfig.iconSprite;
            iconSprite.MakePixelPerfect();
    	    // The aspect ratio is taken from the sprite bounds before the height is fixed at 60.
    	    iconSprite.aspectRatio = (float)iconSprite.sprite2D.bounds.size.x / (float)iconSprite.sprite2D.bounds.size.y;
			iconSprite.height = 60;
    			

			// The config's price replaces the inspector value. Without a config, the inspector
			// value is only displayed, and OnReceiveReward does not credit it.
			priceInCent = itemConfig.priceInCents;

			if (itemConfig.itemID is ItemConfigurations.DollarPackage)
			{
				amountLabel.color = GameConfig.LabelColor.Dollar;
				amountLabel.effectColor = GameConfig.LabelColor.EffectDollar;
			}
			else if (itemConfig.itemID is ItemConfigurations.CoinPackage)
			{
				amountLabel.color = GameConfig.LabelColor.Coin;
				amountLabel.effectColor = GameConfig.LabelColor.EffectCoin;
			}
			else
			{ 
				// Items that are neither dollar nor coin packages show no amount.
				amountLabel.text = string.Empty;	
			}
		}
		else
		{
			amountLabel.text = (priceInCent).ToString();
		}
		
		rewardCoin = transform.Find("FX_Giftbox/coin");
		
		customHead = CalriVel.GetChildByName(this.gameObject,"CustomHead");
		anchorFace = CalriVel.GetChildByName(customHead,"AnchorFace");
		anchorGlasses = CalriVel.GetChildByName(customHead,"AnchorGlasses");
		anchorHat = CalriVel.GetChildByName(customHead,"AnchorHat");
		// The head preview stays hidden unless the reward is a customization item.
		customHead.SetActive(false);
		
		// The icon's world position is captured before any anchor move, so hats and
		// non-customization rewards can restore it.
		rewardPositionDefault = iconSprite.transform.position;
		
		// Reads rewardItemConfig with a null check, like the branch above.
		if(questManager.rewardItemConfig != null && questManager.rewardItemConfig.itemID is ItemConfigurations.CharacterCustomization)
		{
			customHead.SetActive(true);
			iconSprite.transform.localScale = new Vector3(0.6f,0.6f,1);
			
			int id = 0;
			// The id range decides the anchor, as the inline notes show.
			id = (int)questManager.rewardItemConfig.itemID;
			
			if(id < 1000) // glasses
			{
				iconSprite.transform.position = anchorGlasses.transform.position;
			}
			else if(id < 2000) // hats
			{
				iconSprite.transform.position = rewardPositionDefault;
				iconSprite.transform.localScale = Vector3.one;
				customHead.SetActive(false);
			}
			else // face
			{
				iconSprite.transform.position = anchorFace.transform.position;
			}
		}
		else
		{
			customHead.SetActive(false);
			iconSprite.transform.position = rewardPositionDefault;
			iconSprite.transform.localScale = Vector3.one;
		}
	}
	
	public void OnReceiveReward()
	{
		if (itemConfig != null)
		{
			// Credits priceInCent once for each call.
			Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money.AddMoney(priceInCent);
		}
			
		if(customHead.activeSelf)
		{
			customHead.SetActive(false);
		}
		
		// Reparenting the icon under the coin effect makes it follow that effect.
		iconSprite.transform.parent = rewardCoin;
	}
}
