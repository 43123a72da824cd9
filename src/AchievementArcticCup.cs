/*
 * Defines an achievement whose target is the ANTARCTICA cup level count from LevelManager, read in
 * Init after base registration, with fixed text keys, icon and social id suffix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementArcticCup : Achievement 
{
    public AchievementArcticCup()
    {
    }

    public override void Init(AchievementType type)
    {
        base.Init(type);

        maxProgress             = LevelManager.SharedInstance().GetCupLevelsMax(CupConfig.CupID.ANTARCTICA);

        headline                = "T_ACHIEVEMENT_MOLTENICE";
        description             = "T_ACHIEVEMENT_MOLTENICE_TEXT";

        spriteNameNgui          = "icon_achievement_icecup";

        socialId                += "arcticcup";
    }
}
