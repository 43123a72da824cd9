// Stand-in for the NGUI plug-in (headless): callback lists, click listeners and the UI camera's current-touch values; a mouse press goes to the fall-through object.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();

	Callback mCallback;

	public EventDelegate (Callback call) { mCallback = call; }

	public bool Execute ()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	// Adds the callback unless the list holds it already.
	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		return list == null ? null : Add(list, new EventDelegate(callback));
	}

	internal static EventDelegate Add (List<EventDelegate> list, EventDelegate ed)
	{
		foreach (EventDelegate e in list) if (e.mCallback == ed.mCallback) return e;
		list.Add(ed);
		return ed;
	}

	// By index, so a callback may change the list while it runs.
	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i) list[i].Execute();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);

	public VoidDelegate onClick;

	void OnClick () { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	// The event being handled: set by whoever sends the touch (a test), as NGUI sets them while it sends events.
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject fallThrough;

	// Nothing is drawn, so a mouse press hits no widget: it goes to the fall-through object, as NGUI sends it there.
	void Update ()
	{
		if (fallThrough == null) return;
		if (Input.GetMouseButtonDown(0)) fallThrough.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (Input.GetMouseButtonUp(0)) fallThrough.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}
