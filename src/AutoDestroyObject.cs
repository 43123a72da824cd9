/*
 * Destroys its object once it drops 5 units below the main camera or passes 2 units beyond the
 * camera's left edge.
 */
using System;
using UnityEngine;

public class AutoDestroyObject : MonoBehaviour
{
	private void Update()
	{
		if (base.transform.position.y < UnityEngine.Camera.main.transform.position.y - 5f || base.transform.position.x < ScreenInfo.cameraLeft - 2f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
