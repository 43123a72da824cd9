using UnityEngine;

/// <summary>
/// Front details are above the player, so we sort them.
/// This is required, because individual prefabs could not be sorted via script
/// </summary>
public class FrontDetailsSorting : MonoBehaviour
{

    public string sortingLayer = "Foreground";
    /// <summary>
    /// contains all renderers of this instance
    /// </summary>
	SpriteRenderer[] renderers;
    /// <summary>
    /// contains the amount of renderers
    /// </summary>
	int rendererAmount;


    void Start()
    {
        SortItems();
    }

    /// <summary>
    /// Sorts the items sorting order to be in the foreground
    /// </summary>
    public void SortItems()
    {
        GetRenderers();
        if (renderers != null && renderers.Length > 0)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingLayerName = sortingLayer;
                // Only orders of zero and above are moved down by 100, so running this again on
                // the same renderers does not push them further.
                if (renderers[i].sortingOrder >= 0)
                    renderers[i].sortingOrder -= 100;
            }
        }
    }

    /// <summary>
    /// Searches all renderers of this instance
    /// </summary>
    public void GetRenderers()
    {
        renderers = GetComponentsInChildren<SpriteRenderer>();
    }

}
