using UnityEngine;

/// <summary>
/// Base for all achievements: keeps progress from 0 up to maxProgress, saves it with the player
/// data and reports it to the social gaming service.
/// </summary>
public abstract class Achievement : MonoBehaviour
{
	#region Variables
	public enum AchievementType
	{
		ACHIEVEMENT_GREAT_POWER,
		ACHIEVEMENT_ONE_HIT_WONDER,
        ACHIEVEMENT_APNOE_DIVING,
        ACHIEVEMENT_RUMBLE_IN_THE_JUNGLE,
        ACHIEVEMENT_PASTA_CARNAGE,
        ACHIEVEMENT_FISH_N_LOATHING_LAS_VEGAS,
        ACHIEVEMENT_FROM_HELL,
        ACHIEVEMENT_GLOWFISH,
        ACHIEVEMENT_SUPER_FISH_BROS,
        ACHIEVEMENT_MILLIONAIRE,
        ACHIEVEMENT_TACTICAL_ASSASSIN,
        ACHIEVEMENT_WORKAHOLIC,
        ACHIEVEMENT_SHOPPING_QUEEN,
        ACHIEVEMENT_BATH_DUCKS,
        ACHIEVEMENT_GLORIOUS_GUN,
        ACHIEVEMENT_SLEEPY_CRABS,
        ACHIEVEMENT_DEAD_SOULS,
        ACHIEVEMENT_PINK_LIME,
        ACHIEVEMENT_SWEET_HOMES,
        ACHIEVEMENT_SCARY_GILLS,
        ACHIEVEMENT_SMOKING_ENGINES,
        ACHIEVEMENT_DRIVE_BY,
        ACHIEVEMENT_BRUTAL,
        ACHIEVEMENT_NO_STRESS,
        ACHIEVEMENT_LOVE_IN_THE_AIR,
        ACHIEVEMENT_CRUSHED_ICE,
        ACHIEVEMENT_SHARKAGEDDON,
        ACHIEVEMENT_ROMEO_JULIET,
        ACHIEVEMENT_BATTERY_CHARGE,
        ACHIEVEMENT_BULLET_RAIN,
        ACHIEVEMENT_MOLTEN_CHEESE,
        ACHIEVEMENT_DIGGING,
        ACHIEVEMENT_DO_IT_YOURSELF,
        ACHIEVEMENT_ARTIC_CUP,
        ACHIEVEMENT_JAPAN_CUP,
        ACHIEVEMENT_KILL_THE_BOSS,
        /// <summary>
        /// MAX counts the entries above; new achievements must be added before it.
        /// </summary>
        MAX
	}
	protected AchievementType type;

	/// <summary>
	/// Defaults to 1, so subclasses that do not set it are achieved by a single step.
	/// </summary>
	protected int maxProgress							= 1;
	protected int currentProgress;

    /// <summary>
    /// When true, progress counts within one level only: it is saved just on completion and
    /// reported as 0 or 1.
    /// </summary>
    protected bool achieveInOneLevel;
	
	protected string headline							= string.Empty;
	protected string description						= string.Empty;
    protected string spriteNameNgui 					= string.Empty;

	/// <summary>
	/// Subclasses append their own suffix to this prefix.
	/// </summary>
	public string socialId								= "grp.com.hg.dfwg.achievement.";

	protected bool hasChanges							= false;
    protected bool useMaxProgressInDescription          = false;

	//Protected Objects
	protected PlayerSaveData playerSaveData;

    protected bool isMenuAchievement = false;

	#endregion Variables

	protected Achievement()
	{

	}
	/// <summary>
	/// New function for individual achievements, Achievements using this function will register themselves
	/// Function is wrapping the "add script" and "init"
	/// To avoid this "reference-hassle" we do it "automatically" with "registration"
	/// </summary>
	public static T CreateAchievement<T>(AchievementType type) where T : Achievement
	{
        //Add Achievement Script
        T achievement = GlobalSocialGamingManager.SharedInstance().gameObject.AddComponent<T>();

        //Init Achievement
        achievement.Init(type);

        // The achievement lives as a component on the manager's object and registers itself in
        // Init.
        return achievement;
	}
    public virtual void Init(AchievementType type)
    {
        this.type           = type;

        //register
        GlobalSocialGamingManager.SharedInstance().AddAchievementToDict(type, this);

        // Subclasses that read playerSaveData in Init must call base.Init first.
        playerSaveData		= UserProfile.SharedInstance().GetSaveData().playerSaveData;
    }
    public static T CreateAchievement<T>(AchievementType type, int maxProgress, string headline, string desc, 
										string nguiSpriteName, string socialId) where T : Achievement, new()
	{
		//Dummy object
        T achievement       = new T();

        //Init Achievement
        achievement.Init(type, maxProgress, headline, desc, nguiSpriteName, socialId);

        return achievement;
	}

    public virtual void Init(AchievementType type, int maxProgress, string headline, string desc, string nguiSpriteName, string socialId)
    {
        this.type               = type;
        this.maxProgress        = maxProgress;
        this.headline           = headline;
        this.description        = desc;

        this.spriteNameNgui     = nguiSpriteName;
        this.socialId           = socialId;

        //register
        GlobalSocialGamingManager.SharedInstance().AddAchievementToDict(type, this);
    }

	#region Achievement Controlling
	/// <summary>
	/// Can only be called at the STARTUP of the game
	/// Initializes the value, but DOES NOT SEND IT to the Backend
	/// </summary>
	/// <param name="value">Value.</param>
    public virtual void InitAchievementProgress(int value)
    {
        currentProgress = value;
    }
    public virtual void SetAchievementProgress(int value)
    {
        // Progress only rises and stops changing once the maximum is reached; a lower or equal
        // value is ignored.
        if (currentProgress < maxProgress && currentProgress < value)
        {
            currentProgress	= value;

            UpdateAchievementProgress();
        }
    }
    public virtual void AddAchievementProgress(int value)
    {
        // Values are not checked for sign; the result is capped at maxProgress in
        // UpdateAchievementProgress.
        if (currentProgress < maxProgress)
        {
            currentProgress	+= value;

            UpdateAchievementProgress();
        }
    }

    private void UpdateAchievementProgress()
    {
        // Caps overshoot, e.g. 48 + 5 with max 50 stores 50.
        currentProgress     = Mathf.Min(currentProgress, maxProgress);
        hasChanges          = true;

        if(!achieveInOneLevel)
            playerSaveData.SetAchievementProgress(type, currentProgress);

        // Only completion, or an achievement marked as a menu achievement, reports to the platform
        // right away; other progress waits for a later PushAchievement.
        if (GetIsAchieved() || isMenuAchievement)
        {
            if (achieveInOneLevel)
                playerSaveData.SetAchievementProgress(type, currentProgress);

            PushAchievement(false);
        }
    }
	#endregion Achievement Controlling

	#region Getter/Setter
    /// <summary>
    /// Gets the current progress in normal numbers
    /// </summary>
    /// <returns>The current progress.</returns>
	public int GetCurrentProgress()
	{
		return currentProgress;
	}
    /// <summary>
    /// Gets the max progress in normal numbers
    /// </summary>
    /// <returns>The max progress.</returns>
    public int GetMaxProgress()
    {
        // Shown as 1 because per-level achievements count as done or not done.
        if (achieveInOneLevel)
            return 1;

        return maxProgress;
    }
    public string GetSpriteNameNgui()
    {
        return spriteNameNgui;
    }
    /// <summary>
    /// Gets the current progress in percentage in form of 0.0f.... 1.0f
    /// </summary>
    /// <returns>The current progress in percent.</returns>
	public float GetCurrentProgressInPercent()
	{
		// A maxProgress of 0 would divide by zero here.
		return ((float)currentProgress / (float)maxProgress);
	}
    /// <summary>
    /// Checks if achievement is achieved by comparing progress to max
    /// </summary>
    /// <returns><c>true</c>, if is achieved, <c>false</c> otherwise.</returns>
	public bool GetIsAchieved()
	{
		// Exact equality is enough because progress is always capped at maxProgress.
		return currentProgress == maxProgress;
	}

	#region Localisation
    public string GetHeaderline()
    {
        return galrerel.Language.Get(headline);
    }
    public string GetDescription()
    {
        if (useMaxProgressInDescription)
            return string.Format(galrerel.Language.Get(description), maxProgress);
        return galrerel.Language.Get(description);
    }
	#endregion Localisation
	#endregion Getter/Setter

	#region Backend
    /// <summary>
    /// Sends the achievement data to the platform, only sends an update if change is available.
    /// </summary>
	public void PushAchievement(bool force = false)
	{
		if (hasChanges || force)
		{
        	// Cleared before sending, so a failing send is not retried unless force is passed.
        	hasChanges = false;

            if (achieveInOneLevel)
            {
                if (GetIsAchieved())
                    galrerel.SocialGamingManager.Instance.SetAchievementProgress(socialId, 1, 1, false, "mnSocialGaming0");
                else
                    ResetAchievement();
            }
            else
            {
                galrerel.SocialGamingManager.Instance.SetAchievementProgress(socialId, currentProgress, maxProgress, false, "mnSocialGaming0");
            }
		}
    }
    protected virtual void ResetAchievement()
    {
        currentProgress = 0;
    }
	#endregion Backend
	#region Debugging
	public void ShowInfo()
	{
	    Debug.Log("----------------------------------------------------------------------------");
		Debug.Log ("type " + type);
        Debug.Log ("socialId " + socialId);
        Debug.Log ("spriteNameNgui " + spriteNameNgui);
		Debug.Log ("currentProgress " + currentProgress);
		Debug.Log ("maxProgress " + maxProgress);
		Debug.Log ("hasChanges " + hasChanges);

		Debug.Log("headline macro " + headline);
		Debug.Log("description macro " + description);
		Debug.Log("headline macro " + GetHeaderline());
		Debug.Log("description macro " + GetDescription());
	    Debug.Log("----------------------------------------------------------------------------");
	}
	#endregion Debugging
}
