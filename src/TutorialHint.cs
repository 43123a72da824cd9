/*
 * Ties a component to one tutorial hint and reads or marks that hint's finished flag in the user
 * profile's tutorial save data.
 */
using UnityEngine;

public class TutorialHint : MonoBehaviour
{
    public enum HintID
    {
        /// <summary>
        /// Members after this are numbered implicitly from 0, so inserting one shifts every later
        /// value; _MAX ends up as 24.
        /// </summary>
        _UNKOWN = -1,

        ARROW_MOVE,
        ARROW_JUMP,

        ARROW_FISHINGZONE,

        ARROW_COMBOBAR,

        ARROW_CHEST,

        ARROW_DYNAMITECHEST,

		ARROW_OPPONENT,
		ARROW_OPPONENTSCORE,

		ARROW_OBSTACLE,
    
        ARROW_QUEST,

        POPUP_WEAPON_THROW,
        POPUP_INVENTORY,

        POPUP_LEAGUE,

        POPUP_DEATH,
        POPUP_HOME,

        ARROW_STICKYFISH,

        POPUP_SUPERPOWER,

        ARROW_SPECIAL_WEAPON,

        POPUP_GAMECONTROLS,
        POPUP_LEVELS,

        POPUP_CATCHES,

		ARROW_FROZEN_FISH,
		ARROW_FROZEN_PLAYER,

        POPUP_BOSSFISH,

        _MAX,
    }

    private TutorialSaveData tutorialSaveData;

    public HintID hintID = HintID._UNKOWN;

    /// <summary>
    /// The instance getter and setter rely on this cached save data, so they work only after Awake
    /// has run.
    /// </summary>
    protected virtual void Awake()
    {
        tutorialSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData;
    }

    public bool GetIsFinished()
    {
        return tutorialSaveData.GetHintFinished(hintID);
    }

    public void SetIsFinished()
    {
        tutorialSaveData.SetHintFinished(hintID);
    }

    /// <summary>
    /// Reads the flag straight from the profile, so it works without a component instance.
    /// </summary>
    public static bool GetIsFinished(HintID hintID)
    {
        return Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.GetHintFinished(hintID);
    }
}
