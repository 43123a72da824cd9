/*
 * Receives animation events on a child object and forwards them to the ObstacleFromTopController
 * found on a parent.
 */
using UnityEngine;

public class ObstacleAnimationEventHandler : MonoBehaviour {
	
	// Animation event receiver
	
	private ObstacleFromTopController oftc;

	void Start(){
		oftc = GetComponentInParent<ObstacleFromTopController>();
	}

	void OnAnimationEventFinished(){
		oftc.FinishAnimation();
	}
	

	void OnAnimationEventCreateWeaponObject(){
		oftc.CreateObject();
	}
}
