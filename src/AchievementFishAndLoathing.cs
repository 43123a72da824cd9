/*
 * Defines an achievement whose target is the CANYON cup level count from LevelManager, read in
 * Init after base registration, with fixed text keys, icon and social id suffix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementFishAndLoathing : Achievement 
{
	public AchievementFishAndLoathing()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);

        maxProgress             = LevelManager.SharedInstance().GetCupLevelsMax(CupConfig.CupID.CANYON);

        headline = "T_ACHIEVEMENT_FISHANDLOATHING";
        description = "T_ACHIEVEMENT_FISHANDLOATHING_DESC";

        spriteNameNgui = "icon_achievement_fishandloathing";

        socialId += "fishandloathing";
	}
}
