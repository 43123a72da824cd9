/*
 * Sets up an achievement with a goal of 50 progress, along with its text keys, its icon and a
 * suffix appended to socialId.
 */
using System;

[Serializable]
public class AchievementSleepyCrabs : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 50;
		headline = "T_ACHIEVEMENT_SLEEPYCRABS";
		description = "T_ACHIEVEMENT_SLEEPYCRABS_DESC";
		spriteNameNgui = "icon_achievement_sleepycrabs";
		socialId += "sleepycrabs";
	}
}
