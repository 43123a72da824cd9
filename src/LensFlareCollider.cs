/*
 * Toggles the FlareTest lens flare on each CamCollider entry: odd entries call TriggeredOn, even
 * entries TriggeredOff.
 */
using UnityEngine;

public class LensFlareCollider : MonoBehaviour {

	bool on;
	LensFlareHandler lensFlareHandler;

	void Start () {
		// The level root sits two parents up and must hold a FlareTest child.
		GameObject level = transform.parent.parent.gameObject;
		GameObject FlareTest = CalriVel.GetChildByName (level, "FlareTest");
		lensFlareHandler = FlareTest.GetComponent<LensFlareHandler> ();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name == "CamCollider") {
			if (!on) {
				lensFlareHandler.TriggeredOn ();
				on = true;
			} else {
				on = false;
				lensFlareHandler.TriggeredOff ();
			}
		}
	}
}
