/*
 * Defines an achievement that completes at 3 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id prefix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementDiggingOutTheNut : Achievement 
{
    public AchievementDiggingOutTheNut()
    {
    }

    public override void Init(AchievementType type)
    {
        base.Init(type);

        maxProgress = 3;

        headline = "T_ACHIEVEMENT_DIGGING";
        description = "T_ACHIEVEMENT_DIGGING_DESC";

        spriteNameNgui = "icon_achievement_diggingoutthenut";

        socialId += "digging";
    }
}
