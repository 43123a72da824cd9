/*
 * Defines a five-step achievement that counts progress only while a minigun flag is set;
 * SetMiniGunActive switches the flag from outside.
 */
using UnityEngine;

[System.Serializable]
public class AchievementBulletRain : Achievement 
{
    /// <summary>
    /// Starts false, so every AddAchievementProgress call is dropped until SetMiniGunActive(true)
    /// is called.
    /// </summary>
    private bool isMiniGunActive;

	public AchievementBulletRain()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				= 5;
		
		headline				= "T_ACHIEVEMENT_BULLETRAIN";
		description				= "T_ACHIEVEMENT_BULLETRAIN_DESC";
		
		spriteNameNgui			= "icon_achievement_bulletrain";
		
		socialId				+= "bulletrain";
	}

    public override void AddAchievementProgress(int value)
    {
        if(isMiniGunActive)
        {
            base.AddAchievementProgress(value);
        }
    }

    public void SetMiniGunActive(bool value)
    {
        isMiniGunActive = value;
    }
}
