/*
 * Defines an achievement that completes at 1 progress point, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementNoStress : Achievement 
{
	public AchievementNoStress()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 1;
		
		headline				= "T_ACHIEVEMENT_NOSTRESS";
		description				= "T_ACHIEVEMENT_NOSTRESS_DESC";
		
		spriteNameNgui			= "icon_achievement_nostress";
		
		socialId				+= "nostress";
	}

}
