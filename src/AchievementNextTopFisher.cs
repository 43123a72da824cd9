/*
 * Defines an achievement that completes at 1 progress point, set explicitly here, with fixed text
 * keys, icon and a suffix appended to the social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementNextTopFisher : Achievement 
{
	public AchievementNextTopFisher()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 1;
		
		headline				= "T_ACHIEVEMENT_NEXTTOPFISHER";
		description				= "T_ACHIEVEMENT_NEXTTOPFISHER_DESC";
		
		spriteNameNgui			= "icon_achievement_germanysnexttopfisher";
		
		socialId				+= "nexttopfisher";
	}
}
