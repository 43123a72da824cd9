/*
 * Counts distinct values passed in as progress, with a goal of five, and sets achieveInOneLevel.
 * Repeats of a value already seen add nothing.
 */
using System;

[Serializable]
public class AchievementTacticalAssassin : Achievement
{
	/// <summary>
	/// Holds the values seen so far, one slot per goal step, with -1 marking an empty slot.
	/// </summary>
	private int[] specialWeaponCheckArray;

	public override void Init(AchievementType type)
	{
		base.Init(type);
		maxProgress = 5;
		specialWeaponCheckArray = new int[maxProgress];
		// This call must come after the array is allocated, because ResetAchievement writes to
		// every slot.
		ResetAchievement();
		headline = "T_ACHIEVEMENT_TACTICAL";
		description = "T_ACHIEVEMENT_TACTICAL_DESC";
		spriteNameNgui = "icon_achievement_tacticalassassin";
		socialId += "tacticalassassin";
		achieveInOneLevel = true;
	}

	public override void AddAchievementProgress(int value)
	{
		if (GetIsAchieved())
		{
			return;
		}
		bool flag = true;
		int num = 0;
		// Stops at the first match, which makes the value a duplicate, or at the first -1 slot,
		// which receives it. Passing 3, 3, 7 gives a progress of 2. A value of -1 matches an empty
		// slot and is never counted.
		for (int i = 0; i < maxProgress; i++)
		{
			if (specialWeaponCheckArray[i] == value)
			{
				flag = false;
				break;
			}
			if (specialWeaponCheckArray[i] == -1)
			{
				num = i;
				break;
			}
		}
		if (flag)
		{
			specialWeaponCheckArray[num] = value;
			base.AddAchievementProgress(1);
		}
	}

	protected override void ResetAchievement()
	{
		for (int i = 0; i < maxProgress; i++)
		{
			specialWeaponCheckArray[i] = -1;
		}
		// Clears the slots before the base reset, so counting starts fresh.
		base.ResetAchievement();
	}
}
