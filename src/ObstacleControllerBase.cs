/*
 * Base type for obstacles that other code can break outright through ReceiveFullDamage.
 */
using UnityEngine;

public abstract class ObstacleControllerBase : MonoBehaviour {

	public abstract void ReceiveFullDamage();

}
