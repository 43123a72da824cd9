/*
 * Holds the box configs filled in the inspector. On Awake, any entry without a carousel prefab
 * falls back to defaultCarouselItemPrefab.
 */
using UnityEngine;

public class FishingBoxConfigurations : MonoBehaviour 
{
	public FishingBoxConfig[] boxConfigs;
	public GameObject defaultCarouselItemPrefab;

	// Unity Methods

	private void Awake()
	{
		for ( int i = 0; i < boxConfigs.Length; i++ ) {
			if ( boxConfigs[i].carouselItemPrefab == null ) {
				boxConfigs[i].carouselItemPrefab = defaultCarouselItemPrefab;
			}
		}
	}
}
