// Stand-in for the NGUI plug-in (headless): sliders, scroll bars, popup lists and buttons keep their values and call their change callbacks; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { Set(ref mValue, value); } }

	// A change (clamped to 0..1) runs onChange while the bar is active, and not again from inside itself.
	protected void Set (ref float field, float value)
	{
		float v = Mathf.Clamp01(value);
		if (field == v) return;
		field = v;
		if (current != null || !isActiveAndEnabled) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}

	// The bar's look follows its value; headless there is no look.
	public void ForceUpdate () { }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;

	public float barSize { get { return mSize; } set { Set(ref mSize, value); } }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	// A new selection runs onChange with current set to this list.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList old = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = old; }
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
	public Color disabledColor = Color.gray;

	[System.NonSerialized] bool mInitDone;
	[System.NonSerialized] Color mDefaultColor = Color.white;
	[System.NonSerialized] bool mIsEnabled = true;

	// The colour of the object's widget when first asked, unless set.
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { mInitDone = true; mDefaultColor = value; }
	}

	// Off shows the disabled colour on the widget, on the default colour.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			Init();
			mIsEnabled = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value ? mDefaultColor : disabledColor;
		}
	}

	void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
	}
}

public class UIButtonScale : MonoBehaviour { }
