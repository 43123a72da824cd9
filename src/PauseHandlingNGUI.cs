/*
 * Clicking pauses the level and fades in a new pause popup.
 */
using UnityEngine;

public class PauseHandlingNGUI : MonoBehaviour
{
    void OnClick()
    {
        LevelController.instance.SetPause(true);
        Singleton<PopupManager>.SharedInstance().FadeInPopup(PausePopup.Create());
    }
}
