/*
 * On Awake, applies the current localization to a text component on the same GameObject:
 * translated text for the key, the shared localized font, bold or normal style, and for NGUI
 * labels an outline size. It tries UILabel first and falls back to UnityEngine.UI.Text. All
 * settings are read from NGUILocalization.SharedInstance() at that moment, so they should be
 * filled before this Awake runs.
 */
using UnityEngine;

public class HGLocalize : MonoBehaviour
{
	[Tooltip("Leave empty if text is set in code!")]
	[SerializeField]
	private string localizationKey;
	[SerializeField]
	[Tooltip("Use default font or localized font")]
	private bool useDefaultFont=false;
	[Tooltip("Allow to set the font style depending on the current Language")] 
	[SerializeField]
	private bool allowBoldFont = true;
	
	
	private UILabel label;
	private UnityEngine.UI.Text labelUnity;

	
	void Awake()
	{
		label = GetComponent<UILabel>();
		if (label != null)
		{
			// An empty key leaves text set by code untouched.
			if (localizationKey != string.Empty)
			{
				label.text = galrerel.Language.Get(localizationKey);
			}
			if (!useDefaultFont)
			{
				label.trueTypeFont = NGUILocalization.SharedInstance().ttf;
			}
			if (allowBoldFont)
			{
				if (NGUILocalization.SharedInstance().useBoldFont)
				{
					label.fontStyle = FontStyle.Bold;
				}
				else
				{
					label.fontStyle = FontStyle.Normal;
				}
			}
			// -1 means no outline override. Only labels already using Outline with a positive x
			// distance are resized, e.g. size 1 gives an effectDistance of (1,1).
			if (NGUILocalization.SharedInstance().outlineSize != -1)
			{
				if (label.effectDistance.x > 0 && label.effectStyle == UILabel.Effect.Outline)
				{
					label.effectDistance = Vector2.one * NGUILocalization.SharedInstance().outlineSize;
				}
			}
		}
		else
		{
			// Mirrors the NGUI branch but has no outline step.
			labelUnity = GetComponent<UnityEngine.UI.Text>();
			if (labelUnity != null)
			{
				if (localizationKey != string.Empty)
				{
					labelUnity.text = galrerel.Language.Get(localizationKey);
				}
				if (!useDefaultFont)
				{
					labelUnity.font = NGUILocalization.SharedInstance().ttf;
				}
				if (allowBoldFont)
				{
					if (NGUILocalization.SharedInstance().useBoldFont)
					{
						labelUnity.fontStyle = FontStyle.Bold;
					}
					else
					{
						labelUnity.fontStyle = FontStyle.Normal;
					}
				}
			}
			else
			{
				Debug.LogError("HGLocalize::Awake() : No UILabel or UnityTextLabel found in "+gameObject.name);
			}
		}
	}
}
