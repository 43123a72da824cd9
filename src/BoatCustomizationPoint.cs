/*
 * Marks a boat child as one group's sprite slot and caches its renderer.
 */
using UnityEngine;

public class BoatCustomizationPoint : MonoBehaviour
{
	public	BoatCustomizationManager.BoatCustomGroupID		groupID;
	public	SpriteRenderer									spriteRenderer;
}
