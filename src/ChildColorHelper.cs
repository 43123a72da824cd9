/*
 * Sets the color of every SpriteRenderer in this object and its children to colorizer, except
 * those on objects named Back or Bar. Awake destroys this component when its object wakes.
 */
using UnityEngine;

public class ChildColorHelper : MonoBehaviour 
{
    public Color colorizer = Color.white;

	void Awake () 
    {

        Destroy(this);
        return;
	}

    public void ColorizeChildren()
    {
        // colorize damage hover
        SpriteRenderer[] childSprites = this.GetComponentsInChildren<SpriteRenderer>();

        for(int c = 0; c < childSprites.Length; c++)
        {
            if(childSprites[c].gameObject.name != "Back" && childSprites[c].gameObject.name != "Bar")
                childSprites[c].color = colorizer;
        }

        return;
    }
}
