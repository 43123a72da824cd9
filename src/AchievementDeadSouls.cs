/*
 * Defines an achievement that completes at 50 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementDeadSouls : Achievement 
{
	public AchievementDeadSouls()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 50;
		
		headline				= "T_ACHIEVEMENT_DEADSOULS";
		description				= "T_ACHIEVEMENT_DEADSOULS_DESC";
		
		spriteNameNgui			= "icon_achievement_reaper";
		
		socialId				+= "deadsouls";
	}
}
