/*
 * Merges the inspector-assigned sprite lists into one list on Awake and looks sprites up by name.
 * The lists are appended in a fixed order, so when two sprites share a name, GetSprite returns the
 * one from the earlier list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSprites : MonoBehaviour {

    [SerializeField]
    private List<Sprite> charCustomGlasses;

    [SerializeField]
    private List<Sprite> charCustomHat;

    [SerializeField]
    private List<Sprite> charCustomBeard;

    [SerializeField]
    private List<Sprite> BoatCustomFigurehead;

    [SerializeField]
    private List<Sprite> BoatCustomStarboard;

    [SerializeField]
    private List<Sprite> BoatCustomStern;

    [SerializeField]
    private List<Sprite> weapons;

    [SerializeField]
    private List<Sprite> moneyItems;

    [SerializeField]
    private List<Sprite> wallOfFame;

    [SerializeField]
    private List<Sprite> misc;

    [SerializeField] 
    private List<Sprite> boat;

    [SerializeField]
    private List<Sprite> character;

    [SerializeField] 
    private List<Sprite> level;

    private List<Sprite> itemSprites;

    private void Awake()
    {
        // The combined list is created here, so GetSprite works only after Awake has run.
        itemSprites = new List<Sprite>();

        itemSprites.AddRange(charCustomGlasses);
        itemSprites.AddRange(charCustomHat);
        itemSprites.AddRange(charCustomBeard);
        itemSprites.AddRange(BoatCustomFigurehead);
        itemSprites.AddRange(BoatCustomStarboard);
        itemSprites.AddRange(BoatCustomStern);
        itemSprites.AddRange(weapons);
        itemSprites.AddRange(moneyItems);
        itemSprites.AddRange(wallOfFame);
        itemSprites.AddRange(misc);
        itemSprites.AddRange(boat);
        itemSprites.AddRange(character);
        itemSprites.AddRange(level);
    }


    public Sprite GetSprite(string iconName){

        // Linear scan by exact name. A miss logs an error and returns null, so callers must handle
        // a null sprite.
        foreach(Sprite s in itemSprites){
            if(s.name == iconName){
                return s;
            }
        }
        Debug.LogError("ItemSprites::GetSprites() : Couldnt Find Sprite " + iconName);
        return null;
    }

}
