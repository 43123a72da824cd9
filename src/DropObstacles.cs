/*
 * A trigger that, on its first contact with any collider, releases each DroppingObstacle-tagged
 * object whose x lies inside a dropArea-wide band centred on this trigger, giving it releaseTimer
 * seconds of shaking before it falls. Obstacles are collected once in Start, and the yellow gizmo
 * shows the band.
 */
using System;
using UnityEngine;

public class DropObstacles : MonoBehaviour
{
	[SerializeField]
	[Range(0f, 10f)]
	private float releaseTimer = 1f;

	[SerializeField]
	private float dropArea = 1f;

	private GameObject[] obstacles;

	private bool activated;

	private void Start()
	{
		this.obstacles = GameObject.FindGameObjectsWithTag("DroppingObstacle");
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!this.activated)
		{
			for (int i = 0; i < this.obstacles.Length; i++)
			{
				// Skips obstacles destroyed since Start, such as ones the boat has already hit.
				if (this.obstacles[i] != null)
				{
					DroppingObstacle component = this.obstacles[i].GetComponent<DroppingObstacle>();
					component.ReleaseObject(this.releaseTimer, base.transform.position, this.dropArea);
				}
			}
			this.activated = true;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 1f, 0f, 0.2f);
		Gizmos.DrawCube(base.transform.position, new Vector3(this.dropArea, 4f, 1f));
	}
}
