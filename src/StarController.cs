/*
 * Keeps this object horizontally under the main camera after it moves, with z fixed at 0.
 */
using UnityEngine;

public class StarController : MonoBehaviour
{
	private Transform myTransform;
	
	void Awake()
	{
		myTransform = this.transform;
	}
	
	void LateUpdate()
	{
		myTransform.position = new Vector3(Camera.main.transform.position.x, myTransform.position.y,0);
	}
}
