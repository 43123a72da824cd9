/*
 * Defines a one-step achievement: maxProgress keeps the base default of 1, and the suffix is
 * appended to the inherited social id prefix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementOneHitWonder : Achievement 
{
	public AchievementOneHitWonder()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);

        headline				= "T_ACHIEVEMENT_ONEHIT";
		description				= "T_ACHIEVEMENT_ONEHIT_DESC";
		
		spriteNameNgui			= "icon_achievement_onehitwonder";
		
		socialId				+= "onehitwonder";
	}
}
