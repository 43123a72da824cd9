using UnityEngine;

/// <summary>
/// This script, when attached to a UIPopupList, will replace its list of items with all the known languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}
	void Start ()
	{
		// Added in Start, after Awake's Refresh, so setting the value there cannot reach this
		// handler. Picking an entry sets the game language.
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	public void Refresh ()
	{
		// Does nothing while no languages are known. Otherwise it marks the active language as
		// selected.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}
	}
}
