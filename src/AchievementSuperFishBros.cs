/*
 * Sets up an achievement with a goal of 100 progress, along with its text keys, its icon and a
 * suffix appended to socialId.
 */
using System;

[Serializable]
public class AchievementSuperFishBros : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 100;
		headline = "T_ACHIEVEMENT_SUPERFISHBROS";
		description = "T_ACHIEVEMENT_SUPERFISHBROS_DESC";
		spriteNameNgui = "icon_achievement_superfishbros";
		socialId += "superfishbros";
	}
}
