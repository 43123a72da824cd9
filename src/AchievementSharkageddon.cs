/*
 * Sets up an achievement with a goal of 5 progress, along with its text keys, its icon and a
 * suffix appended to socialId.
 */
using System;

[Serializable]
public class AchievementSharkageddon : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 5;
		headline = "T_ACHIEVEMENT_SHARKAGEDDON";
		description = "T_ACHIEVEMENT_SHARKAGEDDON_DESC";
		spriteNameNgui = "icon_achievement_sharkageddon";
		socialId += "sharkageddon";
	}
}
