/*
 * Defines a one-step achievement: maxProgress keeps the base default of 1, and the suffix is
 * appended to the inherited social id prefix.
 */
using UnityEngine;

[System.Serializable]
public class AchievementApnoeDiving : Achievement 
{
	public AchievementApnoeDiving()
	{
	}

	public override void Init(AchievementType type)
	{
		base.Init (type);

		headline				= "T_ACHIEVEMENT_APNOE";
		description				= "T_ACHIEVEMENT_APNOE_DESC";
		
		spriteNameNgui			+= "icon_achievement_apnoediving";

		socialId				+= "apnoediving";
	}

}
