/*
 * Drifts each child cloud along an ellipse around the worldAnchor of a WorldMovementTest, fading
 * it in and out. Awake sizes the per-cloud arrays from the child count and draws a random phase,
 * base angle, speed and swing for each cloud. Start finds the WorldMovementTest, picks heights and
 * starts the loop. That loop repositions, rotates and recolours every child every 0.02–0.03
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuWorldCloudAnimator : MonoBehaviour
{
	[SerializeField]
	private Vector3[] startPos;

	[SerializeField]
	private float[] startVal;

	private float timer;

	private WorldMovementTest wmt;

	private int childCount;

	private float[] cloudHeight;

	private float[] startAngle;

	private float[] speed;

	private float[] distance;

	private void Awake()
	{
		this.childCount = base.transform.childCount;
		this.startPos = new Vector3[this.childCount];
		this.startVal = new float[this.childCount];
		this.cloudHeight = new float[this.childCount];
		this.startAngle = new float[this.childCount];
		this.speed = new float[this.childCount];
		this.distance = new float[this.childCount];
		for (int i = 0; i < this.childCount; i++)
		{
			this.startPos[i] = base.transform.GetChild(i).transform.position;
			this.startVal[i] = (float)UnityEngine.Random.Range(0, 180);
			this.startAngle[i] = (float)UnityEngine.Random.Range(-20, 10);
			this.speed[i] = UnityEngine.Random.Range(0.4f, 1f);
			this.distance[i] = UnityEngine.Random.Range(1f, 5f);
		}
	}

	private void Start()
	{
		this.wmt = UnityEngine.Object.FindObjectOfType<WorldMovementTest>();
		for (int i = 0; i < this.childCount; i++)
		{
			this.cloudHeight[i] = UnityEngine.Random.Range(1.4f, 4.5f);
		}
		base.StartCoroutine(this.CoroutineUpdateClouds());
	}

	private IEnumerator CoroutineUpdateClouds()
	{
		while (true)
		{
			this.timer += Time.deltaTime * 0.25f;
			int i = 0;
			while (i < base.transform.childCount)
			{
				Transform child = base.transform.GetChild(i);
				// The phase is startVal plus the shared timer times this cloud's speed; its sine
				// sets the alpha.
				float alpha = Mathf.Sin(this.startVal[i] + this.timer * this.speed[i]);
				// The angle swings up to distance degrees either side of startAngle. With
				// startAngle -20 and distance 5, it moves between -25 and -15.
				float angle = this.startAngle[i] - Mathf.Cos(this.startVal[i] + this.timer * this.speed[i]) * this.distance[i];
				angle *= 0.0174532924f;
				// Both coordinates are pushed outward by the same cloudHeight.
				child.position = this.wmt.worldAnchor.transform.position + new Vector3(Mathf.Sin(angle) * this.wmt.radiusX + this.cloudHeight[i], Mathf.Cos(angle) * this.wmt.radiusY + this.cloudHeight[i], 0f);
				// The tilt is the radian angle scaled by radiusY / radiusX and converted back to
				// degrees.
				float z = -(angle * (this.wmt.radiusY / this.wmt.radiusX)) * 57.29578f;
				child.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, z));
				child.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
				i++;
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.03f));
		}
	}
}
