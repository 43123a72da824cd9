/*
 * Fills one row of the achievement list. Awake caches the child widgets by name, and Init stores
 * the achievement type and draws the row. UpdateDisplay can be called again to refresh the row
 * from GlobalSocialGamingManager's current achievement data.
 */
using UnityEngine;

public class MenuAchievementItem : MonoBehaviour
{
	Achievement.AchievementType aID;
	
	UISprite icon;
	UILabel labelName;
	UILabel labelDescription;
	UISprite progressDisplay;
	UILabel labelProgress;

	void Awake()
	{
		this.icon = CalriVel.GetChildByName(gameObject, "Icon").GetComponent<UISprite>();
		
		this.labelName = CalriVel.GetChildByName(gameObject, "LabelName").GetComponent<UILabel>();
		this.labelDescription = CalriVel.GetChildByName(gameObject, "LabelDescription").GetComponent<UILabel>();
		this.progressDisplay = CalriVel.GetChildByName(gameObject, "ProgressDisplay").GetComponent<UISprite>();
		this.labelProgress = CalriVel.GetChildByName(gameObject, "LabelProgress").GetComponent<UILabel>();
	}
	
	public void Init(Achievement.AchievementType aID)
	{
		this.aID = aID;

		UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{
		Achievement a = Singleton<GlobalSocialGamingManager>.SharedInstance().GetAchievement(aID);
		
		this.icon.spriteName = a.GetSpriteNameNgui();
		
		this.labelName.text = a.GetHeaderline();
		this.labelDescription.text = a.GetDescription();
		// The progress value is used as a fraction: it is the fill amount as is, and ×100 rounded
		// for the label, e.g. 0.456 shows "46%".
		this.progressDisplay.fillAmount = a.GetCurrentProgressInPercent();
		int percent = Mathf.RoundToInt(a.GetCurrentProgressInPercent() *100f);
		this.labelProgress.text = percent.ToString() +"%";
	}
}
