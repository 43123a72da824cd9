/*
 * Defines an achievement whose target is the JAPAN cup level count from LevelManager, read in Init
 * after base registration, with fixed text keys, icon and social id suffix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementJapanCup : Achievement 
{
    public AchievementJapanCup()
    {
    }

    public override void Init(AchievementType type)
    {
        base.Init(type);

        maxProgress             = LevelManager.SharedInstance().GetCupLevelsMax(CupConfig.CupID.JAPAN);

        headline                = "T_ACHIEVEMENT_RISINGSUN";
        description             = "T_ACHIEVEMENT_RISINGSUN_TEXT";

        spriteNameNgui          = "icon_achievement_risingsun";

        socialId                += "japancup";
    }
}
