/*
 * Defines an achievement that completes at 50 progress points; the icon name is appended to the
 * empty base default, the suffix to the social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementKillTheBoss : Achievement 
{
    public AchievementKillTheBoss()
    {

    }

    public override void Init(AchievementType type)
    {
        base.Init(type);

        maxProgress = 50;

        headline = "T_ACHIEVEMENT_BOSSFISH";
        description = "T_ACHIEVEMENT_BOSSFISH_TEXT";

        spriteNameNgui += "icon_achievement_bossfish";

        socialId += "bossfish";
    }
}
