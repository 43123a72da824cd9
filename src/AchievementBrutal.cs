/*
 * Defines an achievement that completes at 50 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementBrutal : Achievement 
{
	public AchievementBrutal()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 50;
		
		headline				= "T_ACHIEVEMENT_BRUTAL";
		description				= "T_ACHIEVEMENT_BRUTAL_DESC";
		
		spriteNameNgui			= "icon_achievement_vikings";
		
		socialId				+= "brutal";
	}
}
