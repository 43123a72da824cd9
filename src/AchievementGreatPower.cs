/*
 * Defines an achievement that completes at 25 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementGreatPower : Achievement 
{
	public AchievementGreatPower()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 25;
		
		headline				= "T_ACHIEVEMENT_GREATPOWER";
		description				= "T_ACHIEVEMENT_GREATPOWER_DESC";
		
		spriteNameNgui			= "icon_achievement_greatpower";
		
		socialId				+= "greatpower";
	}
}
