/*
 * Defines an achievement that completes at 1 progress point, set explicitly here, with fixed text
 * keys, icon and a suffix appended to the social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementDoItYourself : Achievement 
{
    public AchievementDoItYourself()
    {
    }

    public override void Init(AchievementType type)
    {
        base.Init(type);

        maxProgress = 1;

        headline = "T_ACHIEVEMENT_DOITYOURSELF";
        description = "T_ACHIEVEMENT_DOITYOURSELF_DESC";

        spriteNameNgui = "icon_achievement_doityourself";

        socialId += "doityourself";
    }
}
