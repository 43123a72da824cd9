/*
 * On Awake, puts every SpriteRenderer on this object and its children into one sorting layer and
 * order.
 */
using UnityEngine;

public class SetSortingLayers : MonoBehaviour {

	[SerializeField]
	private string sortingLayerName;

	[SerializeField]
	private int indexInLayer;

	void Awake () {

		SpriteRenderer[] s = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < s.Length; i++) {
			s[i].sortingLayerName = sortingLayerName;
			s[i].sortingOrder = indexInLayer;
		}

	}
}
