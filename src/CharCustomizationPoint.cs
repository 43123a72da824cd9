/*
 * Marks a child object as the place where the sprite for one customization group is shown;
 * GetCustomizationPoint finds it by groupID.
 */
using UnityEngine;

public class CharCustomizationPoint : MonoBehaviour
{
	public CharCustomizationManager.CharCustomGroupID groupID;
}
