/*
 * Maps a sprite ID to an Inspector-assigned array of per-locale sprites and returns the entry that
 * best fits the current locale. An entry matching both language and country wins, an entry
 * matching the language alone comes next, and the entry flagged default is the fallback. The
 * lookup table is filled in Awake, so GetSprite only works after Awake has run.
 */
using UnityEngine;

using System.Collections.Generic;

public class LanguageSpriteHandler : MonoBehaviour
{
    public enum LanguageSpriteID
    {
        NEW_SPRITE
    }


    [System.Serializable]
    public class LanguageSpriteData
    {
        public Sprite sprite;
        public string languageCode;
        public string countryCode;
        public bool isDefault;
    }


    [SerializeField]
    private LanguageSpriteData[] newSpriteArray;



    private Dictionary<LanguageSpriteID, LanguageSpriteData[]> languageSpriteDict
        = new Dictionary<LanguageSpriteID, LanguageSpriteData[]>();



    private void Awake()
    {
        languageSpriteDict.Add(LanguageSpriteID.NEW_SPRITE, newSpriteArray);
    }


    public Sprite GetSprite(LanguageSpriteID languageSpriteID)
    {
        Sprite tmpSprite = null;
        LanguageSpriteData[] languageData;

        if (languageSpriteDict.TryGetValue(languageSpriteID, out languageData))
        {
            for (int i = 0; i < languageData.Length; i++)
            {
                // The default is taken only while nothing has been chosen yet, so a later language
                // match still replaces it.
                if (tmpSprite == null && newSpriteArray[i].isDefault)
                {
                    tmpSprite = languageData[i].sprite;
                }

                if (languageData[i].languageCode.Equals(galrerel.Locale.Default.LanguageCode))
                {
                    if (languageData[i].countryCode.Equals(galrerel.Locale.Default.CountryCode))
                    {
                        tmpSprite = languageData[i].sprite;
                        break;
                    }
                    else
                    {
                        // A language match without the matching country is kept, but the loop
                        // keeps looking for an exact match, and a later language-only entry
                        // replaces this one.
                        tmpSprite = languageData[i].sprite;
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Language id not found: " + languageSpriteID);
        }
        // Null comes back when the ID is unknown, or when no entry matches the locale and none is
        // flagged default.
        return tmpSprite;
    }

}
