/*
 * Caches sprites loaded from Resources, keyed by sheet path and then by sprite name up to its
 * first dot. Load adds a sheet once, GetSprite searches every loaded sheet in turn, and Clear
 * drops all of them. After Clear, the next Load reads from Resources again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpritesheetManager : Singleton<SpritesheetManager>
{
    Dictionary<string, Dictionary<string, Sprite>> spriteMap;

    void Awake()
    {
        spriteMap = new Dictionary<string, Dictionary<string, Sprite>>();
    }

    public void Load(string spritesheetPath)
    {
        // A repeat Load only logs and keeps the first result.
        if(spriteMap.ContainsKey(spritesheetPath))
        {
            Debug.Log("Spritesheet already loaded \"" + spritesheetPath + "\"");
            return;
        }
        Sprite[] spriteArray = Resources.LoadAll<Sprite>(spritesheetPath);
        // An empty or missing sheet is still registered with an empty map, so later loads of that
        // path are skipped.
        if(spriteArray.Length == 0)
        {
            Debug.LogError("Couldnt find spritesheet or spritesheet is empty \"" + spritesheetPath + "\"");
        }
        Dictionary<string, Sprite> spriteMapPost = new Dictionary<string, Sprite>();
        foreach(Sprite spr in spriteArray)
        {
            // "coin.01" is stored as "coin". A name without a dot makes Substring throw, and two
            // names with the same prefix make Add throw.
            string spriteName = spr.name.Substring(0, spr.name.IndexOf("."));
            spriteMapPost.Add(spriteName, spr);
        }
        spriteMap.Add(spritesheetPath, spriteMapPost);
    }

    public Sprite GetSprite(string spritename)
    {
        // Dictionary order is unspecified, so when two sheets share a sprite name, which one is
        // returned is not defined.
        foreach(KeyValuePair<string, Dictionary<string, Sprite>> kvp in spriteMap)
        {
            Sprite returnSprite;
            if(kvp.Value.TryGetValue(spritename, out returnSprite))
                return returnSprite;
        }
        Debug.LogError("Couldnt find sprite \"" + spritename + "\"");

        return null;
    }


    //--
    //-- Clear loaded spritesheets dictionary
    //-- Called when database scene loads
    //--
    public void Clear()
    {
        spriteMap.Clear();
    }
}
