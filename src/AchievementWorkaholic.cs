using System;

[Serializable]
public class AchievementWorkaholic : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 100;
		headline = "T_ACHIEVEMENT_WORKAHOLIC";
		description = "T_ACHIEVEMENT_WORKAHOLIC_DESC";
		spriteNameNgui = "icon_achievement_workaholic";
		socialId += "workaholic";
	}
}
