/*
 * Turns a click on its object into a broadcast to every active GameObject, enables or disables its
 * collider, and animates its parent in or out.
 */
using UnityEngine;


public class MenuBackButton : MonoBehaviour
{
	private void Start()
	{
	    UIEventListener.Get(gameObject).onClick += OnClickBack;
	}

    public void SetEnabled(bool enable)
    {
        GetComponent<BoxCollider>().enabled = enable;
    }

	public void OnClickBack(GameObject go)
	{
        SendBroadcastMenuBackClicked();
	}

    public static void SendBroadcastMenuBackClicked()
    {
        // Only active objects are found. SendMessage calls OnBroadcastMenuBackClicked on every
        // component of each object, and DontRequireReceiver lets objects without that method pass
        // silently.
        Object[] objects = Object.FindObjectsOfType(typeof(GameObject));

        foreach (GameObject o in objects)
        {
            o.SendMessage("OnBroadcastMenuBackClicked", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void FadeIn(float duration)
    {
        AnimWobble.StartAnimation(transform.parent.gameObject, new Vector3(), duration, null);
    }

    public void FadeOut(float duration)
    {
        // Slides the parent to local x = -350 to move it off to the left.
        TweenPosition.Begin(transform.parent.gameObject, duration, new Vector3(-350, 0, 0));
    }
}
