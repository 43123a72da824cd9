/*
 * Swaps a quest star from its empty object to its full object.
 */
using UnityEngine;

public class HUDLevelQuestStarHandling : MonoBehaviour {
	
	[SerializeField] GameObject starEmpty;
	[SerializeField] GameObject starFull;
	
	public void ChangeToFullStar()
	{
		starEmpty.SetActive(false);
		starFull.SetActive(true);
	}
}
