/*
 * Shows the reward for a league cup trophy. Create loads and instantiates the popup prefab and
 * stores the trophy and captain helper; Start then assembles the matching reward item, sets the
 * trophy sprite and fills the labels. Accepting, or the back event, fades the popup out, credits
 * any money reward, animates the menu money display and saves. After the fade-out, the captain
 * helper, if set, shows its cup-won message.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PopupCupReward : PopupBase {
  private GameObject acceptButton;

  private int moneyRewardInCent;
  private LeagueManager.Trophy trophy;

  private CaptainHelperController currentCaptainHelper;

  public static PopupCupReward Create(LeagueManager.Trophy trophy, CaptainHelperController captain) {
    GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/Popups/LeagueReward/POPUP_CupReward");
    prefab = Instantiate(prefab);
    PopupCupReward pop = prefab.GetComponent<PopupCupReward>();
    // Init runs right after Instantiate, so the trophy is set before Start reads it.
    pop.Init(trophy, captain);
    return pop;
  }

  public void Init(LeagueManager.Trophy trophy, CaptainHelperController captain) {
    this.trophy = trophy;
    currentCaptainHelper = captain;
  }

  private void Start() {

    SpriteRenderer rewardItem = transform.Find("PopupBackground/Reward/RewardItem").GetComponent<SpriteRenderer>();
    UILabel rewardLabel = transform.Find("PopupBackground/Reward/RewardLabel").GetComponent<UILabel>();
    UISprite trophyIcon = transform.Find("PopupBackground/Trophy").GetComponent<UISprite>();
    HGNumberfont amountLabelFont = transform.Find("PopupBackground/Reward/RewardAmount").GetComponent<HGNumberfont>(); 
    moneyRewardInCent = 0;

    ItemConfig tempConfig = null;
    // Any other trophy value leaves tempConfig null and ends in the error log below, with the
    // reward left empty.
    switch (trophy) {
      case LeagueManager.Trophy.GOLD:
        tempConfig = Singleton<ItemManager>.SharedInstance().AssembleReward(ItemConfigurations.RewardState.CUP_TROPHY_GOLD, true);
        trophyIcon.spriteName = "icon_big_trophy_gold";
        // Only gold also pushes a leaderboard score.
        Singleton<GlobalSocialGamingManager>.SharedInstance().PushLeaderboardScore(GlobalSocialGamingManager.LeaderboadId.GOLD_TROPHY);
        break;
      case LeagueManager.Trophy.SILVER:
        tempConfig = Singleton<ItemManager>.SharedInstance().AssembleReward(ItemConfigurations.RewardState.CUP_TROPHY_SILVER, true);
        trophyIcon.spriteName = "icon_big_trophy_silver";
        break;
      case LeagueManager.Trophy.BRONZE:
        tempConfig = Singleton<ItemManager>.SharedInstance().AssembleReward(ItemConfigurations.RewardState.CUP_TROPHY_BRONZE, true);
        trophyIcon.spriteName = "icon_big_trophy_bronze";
        break;
    }

    if (tempConfig != null) {
      rewardItem.sprite = tempConfig.iconSprite;
      
      // Offsets the sprite by its bounds: half its size minus its center times 100 on each axis.
      // For example, size 2 and center 0.5 give 1 − 50 = −49.
      rewardItem.transform.localPosition = new Vector3((rewardItem.sprite.bounds.size.x / 2) - rewardItem.sprite.bounds.center.x * 100,
                                                       (rewardItem.sprite.bounds.size.y / 2) - rewardItem.sprite.bounds.center.y * 100,
                                                       rewardItem.transform.localPosition.z);

      if (tempConfig.itemID is ItemConfigurations.DollarPackage) {
        moneyRewardInCent = tempConfig.priceInCents;
        rewardLabel.text = string.Empty;
        // Dollar packages show whole dollars through integer division (250 cents shows 2), while
        // coin packages show the raw value.
        amountLabelFont.SetLabel((moneyRewardInCent / 100).ToString(), false);
      } else if (tempConfig.itemID is ItemConfigurations.CoinPackage) {
        moneyRewardInCent = tempConfig.priceInCents;
        rewardLabel.text = string.Empty;
        amountLabelFont.SetLabel((moneyRewardInCent).ToString(), false);
      } else {
        rewardLabel.text = galrerel.Language.Get(tempConfig.itemNameMacro);
        amountLabelFont.SetLabel(string.Empty, false);
      }
    } else {
      Debug.LogError("PopupCupReward no item found, Trophy " + trophy);
    }

    acceptButton = transform.Find("PopupBackground/ButtonAccept").gameObject;
    UIEventListener.Get(acceptButton).onClick += OnClickAcceptButton;
  }

  public void OnClickAcceptButton(GameObject go) {
    Singleton<PopupManager>.SharedInstance().FadeOutPopup(this);
    // Money is credited only when a MenuMoneyDisplay exists in the scene, and that display then
    // counts toward the new total.
    if (moneyRewardInCent > 0) {
      MenuMoneyDisplay moneyDisplay = GameObject.FindObjectOfType<MenuMoneyDisplay>();
      if (moneyDisplay) {
        var moneySave = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.money;
        moneySave.AddMoney(moneyRewardInCent);
        moneyDisplay.StartCountingTo(1f, moneySave.GetAllInCents(), true);
      }
    }

    // Saves even when no money was credited.
    Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
  }

  public override void OnFadeInDone() {
    base.OnFadeInDone();
    MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1, null, 0, "sfx_cup_finished");
  }

  public override void OnFadeOutDone(bool destroyOnFadeOutDone) {
    base.OnFadeOutDone(destroyOnFadeOutDone);

    if (currentCaptainHelper != null) {
      currentCaptainHelper.Create(CaptainHelperController.CAPTAIN_ID.CAPTAIN_CUP_WON);
    }
  }

  public override void OnBackEvent() {
    base.OnBackEvent();
    // Passes null as the button object, which OnClickAcceptButton never reads.
    OnClickAcceptButton(null);
  }
}
