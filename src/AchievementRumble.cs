/*
 * Sets up an achievement whose goal is the level manager's JUNGLE cup level maximum, along with
 * its text keys, its icon and a socialId suffix.
 */
using System;

[Serializable]
public class AchievementRumble : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = Singleton<LevelManager>.SharedInstance().GetCupLevelsMax(CupConfig.CupID.JUNGLE);
		headline = "T_ACHIEVEMENT_RUMBLE";
		description = "T_ACHIEVEMENT_RUMBLE_DESC";
		spriteNameNgui = "icon_achievement_jungle";
		socialId += "rumble";
	}
}
