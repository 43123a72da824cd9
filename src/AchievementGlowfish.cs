/*
 * Defines an achievement that completes at 100 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementGlowfish : Achievement 
{
	public AchievementGlowfish()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 100;
		
		headline				= "T_ACHIEVEMENT_GLOWFISH";
		description				= "T_ACHIEVEMENT_GLOWFISH_DESC";
		
		spriteNameNgui			= "icon_achievement_glowfishparty";
		
		socialId				+= "glowfish";
	}
}
