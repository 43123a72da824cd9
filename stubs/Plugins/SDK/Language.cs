// Stand-in for the publisher SDK (headless): texts and locale. Language.Load reads a plain text table
// Resources/<path>.txt (a tab-separated header of language codes after the key column, then one line a key);
// Get answers in the language of Locale.Default, which comes from the machine's culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace galrerel
{
	public static class Language
	{
		static string[] languages = new string[0];
		static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>();

		public static void Load(string path, initializerFunc onLoaded)
		{
			texts.Clear();
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
			if (lines.Length == 0)
				UnityEngine.Debug.LogError("Language: no text table at " + file);
			languages = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
			for (int i = 1; i < lines.Length; i++)
			{
				string[] columns = lines[i].Split('\t');
				if (columns[0].Length > 0)
					texts[columns[0]] = columns;
			}
			if (onLoaded != null)
				onLoaded();
		}

		/// <summary>The text for the key in the current language, or the key where there is none.</summary>
		public static string Get(string key)
		{
			string[] columns;
			int column = Array.FindLastIndex(languages, l => string.Equals(l, Locale.Default.LanguageCode, StringComparison.OrdinalIgnoreCase));
			if (key == null || column < 1 || !texts.TryGetValue(key, out columns) || column >= columns.Length || columns[column].Length == 0)
				return key;
			return columns[column];
		}
	}

	public class Locale
	{
		static Locale current;

		public string LanguageCode { get; private set; }
		public string CountryCode { get; private set; }

		/// <summary>The machine's culture (the invariant culture counts as English); the same object while the culture is unchanged.</summary>
		public static Locale Default
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				string language = culture.Name.Length == 0 ? "en" : culture.TwoLetterISOLanguageName;
				string country = culture.Name.Contains("-") ? culture.Name.Substring(culture.Name.LastIndexOf('-') + 1) : "";
				if (current == null || current.LanguageCode != language || current.CountryCode != country)
					current = new Locale { LanguageCode = language, CountryCode = country };
				return current;
			}
		}
	}
}
