/*
 * Converts a running cent total into whole progress steps of 100 cents, up to 10000 steps; the
 * total is loaded from player save data in Init and written back on every addition.
 */
using UnityEngine;

[System.Serializable]
public class AchievementMillionaire : Achievement 
{
    private int progressInCent;
    private int divisor;

	public AchievementMillionaire()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);

        maxProgress             = 10000;
		
		headline				= "T_ACHIEVEMENT_MILLIONAIRE";
		description				= "T_ACHIEVEMENT_MILLIONAIRE_DESC";
		
		spriteNameNgui			= "icon_achievement_whowantstobe";
		
		socialId				+= "millionaire";

        divisor                 = 100;
        progressInCent          = playerSaveData.GetAchievementMillionaireCoinCount();
	}
    public override void AddAchievementProgress(int valueInCent)
    {
        int currentProgress     = progressInCent / divisor;
        progressInCent          += valueInCent;
        playerSaveData.SetAchievementMillionaireCoinCount(progressInCent);
        int newProgress         = progressInCent / divisor;

        // Example: 250 cents is 2 steps; adding 180 gives 430, which is 4 steps, so 2 are passed
        // on; a zero or negative difference adds nothing.
        int valueToAdd          = newProgress - currentProgress;
        if (valueToAdd > 0)
            base.AddAchievementProgress(valueToAdd);
    }
}
