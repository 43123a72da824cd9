/*
 * Polls every 0.25 seconds until the loot rises more than maxHeightOffsetY above the water height
 * sampled at its x in Awake, or its WaterFloatingObject is enabled; polling then stops and
 * GetCanBeCollected returns true.
 */
using UnityEngine;
using System.Collections;

public class LootCollisionHandler : MonoBehaviour {
	public float maxHeightOffsetY = 1.0f;
	WaterFloatingObject waterFloatingObj;
	private float waterHeightPos;
	private bool canBeCollected;

	void Awake () {
		waterHeightPos = waterHeightPos = WaterManager.GetGlobalCurrentWaterY(transform.position.x);
		waterFloatingObj = GetComponent<WaterFloatingObject>();
		StartCoroutine(CheckYPosition());
	}

	private IEnumerator CheckYPosition() {
		while(!canBeCollected) {
			yield return new WaitForSeconds(0.25f);
			if (transform.position.y > (waterHeightPos + maxHeightOffsetY) || waterFloatingObj.enabled) {
				canBeCollected = true;
			}
		}
	}

	public bool GetCanBeCollected() {
		return canBeCollected;
	}
}
