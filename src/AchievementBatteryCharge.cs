/*
 * Defines an achievement that completes at 5 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementBatteryCharge : Achievement 
{
	public AchievementBatteryCharge()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 5;
		
		headline				= "T_ACHIEVEMENT_BATTERYCHARGE";
		description				= "T_ACHIEVEMENT_BATTERYCHARGE_DESC";
		
		spriteNameNgui			= "icon_achievement_batterycharge";
		
		socialId				+= "batterycharge";
	}

}
