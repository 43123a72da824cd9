/*
 * Keeps the font settings for the device locale in a shared singleton, refreshed by
 * UpdateCurrentFontData, which picks a font resource, font name and outline size from the language
 * code. HGLocalize reads ttf, useBoldFont and outlineSize from the shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using galrerel;

public class NGUILocalization : Singleton<NGUILocalization>
{
	public string languageCode;
	public string countryCode;
	public string fontName;
    public Font ttf;
	public bool useBoldFont=false;
	/// <summary>
	/// The default branch does not set this value, so it keeps whatever value it held before.
	/// </summary>
	public float outlineSize = -1;

	private static Dictionary<string, int> nk;

	public static Locale currentLocale
	{
		get;
		set;
	}
	
	public void UpdateCurrentFontData()
	{
		currentLocale = Locale.Default;

		string fontPath = "Fonts/Localization/";
		fontName = "luckiestGuy";
		languageCode = currentLocale.LanguageCode;
		countryCode = currentLocale.CountryCode;

		// The code is lowercased, so "JA" matches "ja"; ja, ru and tr share the "multi" font
		// resource.
		switch (currentLocale.LanguageCode.ToLower())
		{
		case "ja":
				fontName = "mplus";
				ttf = Resources.Load<Font>(fontPath+"multi");
				outlineSize = 1f;
				break;
		case "ko":
				fontName = "hanna";
				ttf = Resources.Load<Font>(fontPath+"ko");
				outlineSize = 1f;
				break;
		case "ru":
				fontName = "mplus";
				ttf = Resources.Load<Font>(fontPath+"multi");
				outlineSize = 1f;
				break;
		case "th":
				fontName = "garuda";
				ttf = Resources.Load<Font>(fontPath+"th");
				outlineSize = 1f;
				break;
		case "zh":
			// Only a country code of "tw", in any case, loads zh-TW; a null or other country code
			// loads zh.
			if (currentLocale.CountryCode != null && currentLocale.CountryCode.ToLower() == "tw")
			{
				ttf = Resources.Load<Font>(fontPath+"zh-TW");
				fontName = "nsung";
			}
			else
			{
				ttf = Resources.Load<Font>(fontPath+"zh");
				fontName = "uming";
			}
			outlineSize = 1f;
			break;
		case "tr":
				fontName = "mplus";
				ttf = Resources.Load<Font>(fontPath+"multi");
				outlineSize = 1f;
				break;
		default:
			// fontName stays "luckiestGuy" from above.
			ttf= Resources.Load<Font>("Fonts/LuckiestGuy");
            break;
		}
	}
}
