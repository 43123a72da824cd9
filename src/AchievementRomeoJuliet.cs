/*
 * Sets up an achievement with a goal of 2 progress, along with its text keys, its icon and a
 * suffix appended to socialId.
 */
using System;

[Serializable]
public class AchievementRomeoJuliet : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 2;
		headline = "T_ACHIEVEMENT_ROMEO";
		description = "T_ACHIEVEMENT_ROMEO_DESC";
		spriteNameNgui = "icon_achievement_romeoandjuliet";
		socialId += "romeo";
	}
}
