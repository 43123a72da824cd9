/*
 * Ends the level the first time an object named Boat or CamCollider enters this trigger. Awake
 * finds the BuoySpot child and its SpriteRenderer. Start removes that template renderer and, if
 * buoyObject is set, places a copy of buoyObject at the spot.
 */
using System;
using UnityEngine;

public class CheckPlayerReachedGoal : MonoBehaviour
{
	public GameObject buoyObject;

	private GameObject buoySpot;

	private SpriteRenderer buoyTemplateRenderer;

	private bool once = true;

	private void Awake()
	{
		this.buoySpot = CalriVel.GetChildByName(base.gameObject, "BuoySpot");
		this.buoyTemplateRenderer = this.buoySpot.GetComponent<SpriteRenderer>();
	}

	private void Start()
	{
		if (this.buoyTemplateRenderer)
		{
			UnityEngine.Object.Destroy(this.buoyTemplateRenderer);
		}
		if (this.buoyObject != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.buoyObject);
			gameObject.transform.parent = this.buoySpot.transform;
			gameObject.transform.localPosition = Vector3.zero;
		}
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		// The once flag stops a second entry, such as both Boat and CamCollider crossing, from
		// calling OnLevelFinished twice.
		if ((other.name == "Boat" || other.name == "CamCollider") && this.once)
		{
			this.once = false;
			LevelController.instance.OnLevelFinished(true, false);
		}
	}
}
