/*
 * Applies the inspector-set sortingLayerName to the first SkinnedMeshRenderer in its hierarchy, so
 * the mesh sorts among 2D layers.
 */
using UnityEngine;

public class SortingLayerCharacter : MonoBehaviour 
{
    SkinnedMeshRenderer _renderer;

    public string sortingLayerName;

    // Load Renderer component
    void Awake() 
    {
        // Found in Awake, with this object checked first; inactive children are skipped.
        _renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void Start()
    {
        _renderer.sortingLayerName = sortingLayerName;
    }
	
}
