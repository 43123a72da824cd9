/*
 * Tracks a five-step achievement that must be finished within one level, where additions must keep
 * coming within 10 seconds of each other or the count drops back to zero. AddAchievementProgress
 * records the time of each addition and starts the timer coroutine if none runs; the coroutine
 * stops on completion, waits again for the time left since the last addition, or resets.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class AchievementCrushedIce : Achievement 
{
    private float defaultResetTime      = 10.0f;
    private float currentResetTime;
    private float lastAchievementAddedTime;
    private bool resetTimerUpdateActive;

	public AchievementCrushedIce()
	{
	}
	
	public override void Init(AchievementType type)
	{
        base.Init(type);
        
		maxProgress				    = 5;
		
		headline				    = "T_ACHIEVEMENT_CRUSHEDICE";
		description				    = "T_ACHIEVEMENT_CRUSHEDICE_DESC";
		
		spriteNameNgui			    = "icon_achievement_crushedice";
		
		socialId				    += "crushedice";

        // With this flag the base class saves progress only once it is achieved, and
        // GetMaxProgress reports 1.
        achieveInOneLevel           = true;
	}
    public override void AddAchievementProgress(int value)
    {
        if (GetIsAchieved())
            return;

        base.AddAchievementProgress(value);

        //Keep track of the time to reset the progress if not reached until next floe
        lastAchievementAddedTime = Time.timeSinceLevelLoad;
        if(!resetTimerUpdateActive)
        {
            currentResetTime = defaultResetTime;
            resetTimerUpdateActive = true;
            StartCoroutine(UpdateResetTimer());
        }
    }
    private IEnumerator UpdateResetTimer()
    {
        int lastProgress = 0;
        while(resetTimerUpdateActive)
        {
            lastProgress = currentProgress;
            yield return new WaitForSeconds(currentResetTime);

            if (GetIsAchieved())
            {
                resetTimerUpdateActive = false;
            }
            else if( currentProgress > lastProgress )
            {
                // Example: an addition at second 0 starts a 10-second wait; another at second 4
                // means at second 10 the next wait is 10 - (10 - 4) = 4 seconds, and with no
                // addition by second 14 progress resets.
                currentResetTime = defaultResetTime - (Time.timeSinceLevelLoad - lastAchievementAddedTime);

                if(currentProgress <= 0)
                {
                    Debug.Log("currentResetTime " + currentResetTime + ", Time.timeSinceLevelLoad " + Time.timeSinceLevelLoad + ", lastAchievementAddedTime " + lastAchievementAddedTime);
                    resetTimerUpdateActive = false;
                    ResetProgress();
                }
            }
            else
            {
                resetTimerUpdateActive = false;
                ResetProgress();
            }
        }
    }
    private void ResetProgress()
    {
        // Clearing hasChanges keeps a following PushAchievement from sending the discarded count.
        currentProgress = 0;
        hasChanges = false;
    }
}
