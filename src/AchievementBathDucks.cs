/*
 * Defines an achievement that completes at 50 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementBathDucks : Achievement 
{
	public AchievementBathDucks()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 50;

		headline				= "T_ACHIEVEMENT_BATHDUCKS";
		description				= "T_ACHIEVEMENT_BATHDUCKS_DESC";
		
		spriteNameNgui			= "icon_achievement_bathduck";

		socialId				+= "bathducks";
	}

}
