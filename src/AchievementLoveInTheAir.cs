/*
 * Defines an achievement that completes at 10 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementLoveInTheAir : Achievement 
{
	public AchievementLoveInTheAir()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 10;
		
		headline				= "T_ACHIEVEMENT_LOVEINTHEAIR";
		description				= "T_ACHIEVEMENT_LOVEINTHEAIR_DESC";
		
		spriteNameNgui			= "icon_achievement_loveisintheair";
		
		socialId				+= "loveintheair";
	}
}
