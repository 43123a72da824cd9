/*
 * Passes speedModifier to LevelController whenever an object tagged Boat enters this trigger.
 */
using UnityEngine;

public class SpeedChangeSpot : MonoBehaviour 
{
	public float speedModifier = 0.98f;
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag("Boat"))
		{
			LevelController.instance.SetSpeedChange(speedModifier);
		}
	}
}
