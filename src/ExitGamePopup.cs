/*
 * Asks the player to confirm leaving the game. OK quits the application; Cancel or the back event
 * fades the popup out and unhooks both button handlers.
 */
using UnityEngine; // Used for all scripting related classes

public class ExitGamePopup : PopupBase
{
    private PlayerSaveData playerSaveData;

    private GameObject buttonOk;
    private GameObject buttonCancel;

    public static ExitGamePopup Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_ExitGame");
        go = Instantiate(go) as GameObject;
        return go.GetComponent<ExitGamePopup>();
    }

    private void Awake()
    {
        buttonOk = CalriVel.GetChildByName(gameObject, "ButtonOk");
        // Handlers are hooked in Awake and removed only in OnClickCancel.
        UIEventListener.Get(buttonOk).onClick += new UIEventListener.VoidDelegate(OnClickOk);

        buttonCancel = CalriVel.GetChildByName(gameObject, "ButtonCancel");
        UIEventListener.Get(buttonCancel).onClick += new UIEventListener.VoidDelegate(OnClickCancel);
    }

    public void OnClickOk(GameObject go)
    {
        Application.Quit();
    }

    public void OnClickCancel(GameObject go)
    {
        PopupManager.SharedInstance().FadeOutPopup(this, true);
        // Removing a freshly built delegate works because delegates that wrap the same method on
        // the same instance compare equal.
        UIEventListener.Get(buttonCancel).onClick -= new UIEventListener.VoidDelegate(OnClickCancel);
        UIEventListener.Get(buttonOk).onClick -= new UIEventListener.VoidDelegate(OnClickOk);
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickCancel(null);
    }
}
