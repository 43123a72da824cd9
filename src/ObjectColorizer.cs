/*
 * Tints every SpriteRenderer under each listed prefab with that entry's color when UpdatePrefabs
 * is called. Null entries and entries without a prefab are skipped.
 */
using UnityEngine;

public class ObjectColorizer : MonoBehaviour
{
	[SerializeField]
	[Header("Colorizer")]
	public ColorItemData[] colorItems;

	public void UpdatePrefabs()
	{
		if (colorItems == null || colorItems.Length == 0)
		{
			return;
		}
		for (int i = 0; i < colorItems.Length; i++)
		{
			if (colorItems[i] == null || !(colorItems[i].prefabObject != null))
			{
				continue;
			}
			// This includes the prefab root's own renderer. By default it leaves out inactive
			// children.
			SpriteRenderer[] componentsInChildren = colorItems[i].prefabObject.GetComponentsInChildren<SpriteRenderer>();
			if (componentsInChildren != null)
			{
				for (int j = 0; j < componentsInChildren.Length; j++)
				{
					componentsInChildren[j].color = colorItems[i].colorValue;
				}
			}
		}
	}

	[System.Serializable]
	public class ColorItemData
	{
		public GameObject prefabObject;

		public Color colorValue = Color.white;
	}
}
