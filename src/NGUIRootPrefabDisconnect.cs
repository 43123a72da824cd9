/*
 * Removes this component from its GameObject on Start, in edit mode and play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUIRootPrefabDisconnect : MonoBehaviour {
	void Start() {
		DestroyImmediate(this);
	}
}
