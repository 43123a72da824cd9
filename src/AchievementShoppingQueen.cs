/*
 * Sets up an achievement with a goal of 6 progress, along with its text keys, its icon and
 * socialId suffix, and sets isMenuAchievement.
 */
using System;

[Serializable]
public class AchievementShoppingQueen : Achievement
{
	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 6;
		headline = "T_ACHIEVEMENT_SHOPPING";
		description = "T_ACHIEVEMENT_SHOPPING_DESC";
		spriteNameNgui = "icon_achievement_shoppingqueen";
		socialId += "shoppingqueen";
		isMenuAchievement = true;
	}
}
