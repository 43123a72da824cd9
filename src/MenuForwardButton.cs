/*
 * Turns a click on its object into a broadcast to every active GameObject. It also toggles its
 * collider, animates its parent in or out and swaps its icon.
 */
using UnityEngine;

public class MenuForwardButton : MonoBehaviour
{
    private void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickForward;
    }

    public void SetEnabled(bool enable)
    {
        GetComponent<BoxCollider>().enabled = enable;
    }

    public void OnClickForward(GameObject go)
    {
		SendBroadcastMenuForwardClicked();
    }

    public static void SendBroadcastMenuForwardClicked()
    {
        // Only active objects are found. Each gets OnBroadcastMenuForwardClicked on all its
        // components, and objects without that method are skipped without error.
        Object[] objects = Object.FindObjectsOfType(typeof(GameObject));

        foreach (GameObject go in objects)
        {
            go.SendMessage("OnBroadcastMenuForwardClicked", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void FadeIn(float duration)
    {
        AnimWobble.StartAnimation(transform.parent.gameObject, new Vector3(), duration, null);
    }

    public void FadeOut(float duration)
    {
        // Slides the parent to local x = 350, the mirror of the back button's -350.
        TweenPosition.Begin(transform.parent.gameObject, duration, new Vector3(350, 0, 0));
    }

    public void SetIcon(string iconName)
    {
        // Changes the sprite name of the UISprite on the child named Icon.
        CalriVel.GetChildByName(gameObject, "Icon").GetComponent<UISprite>().spriteName = iconName;
    }
}
