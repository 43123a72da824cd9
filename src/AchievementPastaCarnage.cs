/*
 * Sets up an achievement whose goal is the level manager's VENICE cup level maximum, along with
 * its text keys, its icon and a socialId suffix.
 */
using System;

[Serializable]
public class AchievementPastaCarnage : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = Singleton<LevelManager>.SharedInstance().GetCupLevelsMax(CupConfig.CupID.VENICE);
		headline = "T_ACHIEVEMENT_PASTA";
		description = "T_ACHIEVEMENT_PASTA_DESC";
		spriteNameNgui = "icon_achievement_venice";
		socialId += "pasta";
	}
}
