/*
 * Shows localized text on a UILabel and matches its font to the current language. Awake fills the
 * label from galrerel.Language.Get(textKey); each Update, in edit mode too, SelectDefaultFont sets
 * languageKey and SetFont applies the explicit font, or else defaultFonts[languageKey], to both
 * the label and the UIFont.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocalizationHelper : MonoBehaviour
{
	
	public UILabel label;
	
	public string textKey;
	public int key;
	public Font font;
	public UIFont bmFont;
	
	public Font[] defaultFonts;
	public UIFont[] defaultUIFonts;
	private string language;
	public int languageKey;
	private UIFont uifont;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		label = GetComponent<UILabel>();
		uifont = GetComponent<UIFont>();
		label.text = galrerel.Language.Get(textKey);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		SelectDefaultFont();
		SetFont();
	}
	
	public void SelectDefaultFont()
	{
		languageKey = 0 ;
				
		// The last matching index wins; with no match languageKey stays 0, so defaultFonts[0] is
		// the fallback.
		for (int i = 0 ; i < Localization.knownLanguages.Length ; i++)
		{	
			if 	(Localization.knownLanguages[i] == Localization.language)
			{
				languageKey = i;
			}
		}
				
	}	
	
	private void SetFont()
	{
		if (label != null && uifont != null)
		{
			if (font != null)
			{
				uifont.dynamicFont = font;
				label.trueTypeFont = font;
			}
			else if (defaultFonts[languageKey] != null)
			{
				uifont.dynamicFont = defaultFonts[languageKey];
				label.trueTypeFont = defaultFonts[languageKey];
			}
		}
	}
}
