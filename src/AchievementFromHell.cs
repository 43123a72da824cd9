/*
 * Defines an achievement that completes at 666 progress points, with fixed text keys, icon and a
 * suffix appended to the inherited social id.
 */
using UnityEngine;

[System.Serializable]
public class AchievementFromHell : Achievement 
{
	public AchievementFromHell()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 666;
		
		headline				= "T_ACHIEVEMENT_FISHFROMHELL";
		description				= "T_ACHIEVEMENT_FISHFROMHELL_DESC";
		
		spriteNameNgui			= "icon_achievement_fishfromhell";
		
		socialId				+= "fromhell";
	}

}
