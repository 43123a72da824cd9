/*
 * Places the children of worldAnchor on a rotating circle and shows a world prefab, loaded from
 * Resources, on each spot whose wrapped angle is within 30 degrees. Start fills worldSpots and
 * must run before Update. Each frame Update advances the shared angle, then moves, rotates and
 * toggles every spot, passing the angle to its MenuWorldSpot.
 */
using System;
using UnityEngine;

public class MenuWorldBackground : MonoBehaviour
{
	[SerializeField]
	private int worlds;

	[SerializeField]
	private UnityEngine.Object[] availableWorlds;

	[SerializeField]
	private GameObject[] showenWorlds;

	[SerializeField]
	private GameObject worldAnchor;

	[SerializeField]
	private GameObject[] worldSpots;

	[SerializeField]
	private float angle;

	[SerializeField]
	private float seperation = 10f;

	[SerializeField]
	private float radius = 10f;

	[SerializeField]
	private float rotationSpeed = 1f;

	private void Start()
	{
		this.availableWorlds = Resources.LoadAll("Prefabs/Menu/MenuScreens/BG/Worlds/", typeof(GameObject));
		Debug.Log(this.availableWorlds.Length.ToString());
		this.worldSpots = new GameObject[this.worldAnchor.transform.childCount];
		for (int i = 0; i < this.worldSpots.Length; i++)
		{
			this.worldSpots[i] = this.worldAnchor.transform.GetChild(i).gameObject;
			this.worldSpots[i].name = "WorldSpot" + i.ToString();
		}
	}

	private void Update()
	{
		this.angle += Time.deltaTime * this.rotationSpeed;
		// The angle is in degrees, grows by rotationSpeed per second and wraps at 180.
		this.angle %= 180f;
		for (int i = 0; i < this.worldSpots.Length; i++)
		{
			// Spot i is offset by 180 / count degrees times i, using integer division, so 4 spots
			// sit 45 degrees apart and 7 spots sit 25 degrees apart. 0.0174532924 converts degrees
			// to radians.
			this.worldSpots[i].transform.localPosition = this.worldAnchor.transform.position + new Vector3(Mathf.Sin(this.angle * 0.0174532924f + (float)(180 / this.worldSpots.Length * i) * 0.0174532924f) * this.radius * 1f, Mathf.Cos(this.angle * 0.0174532924f + (float)(180 / this.worldSpots.Length * i) * 0.0174532924f) * this.radius * 1f, this.worldSpots[i].transform.position.z);
			float num = (-this.angle - (float)(180 / this.worldSpots.Length * i)) % 180f;
			this.worldSpots[i].transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, num));
			MenuWorldSpot component = this.worldSpots[i].GetComponent<MenuWorldSpot>();
			component.angle = Mathf.Abs(num);
			// With 4 spots and angle 10, spot 0 gets -10 and is shown, while spot 1 gets -55 and
			// is hidden. Shown spots take world i modulo the number of loaded prefabs.
			if (Mathf.Abs(num) > 30f && Mathf.Abs(num) < 330f)
			{
				this.worldSpots[i].SetActive(false);
			}
			else
			{
				this.worldSpots[i].SetActive(true);
				component.SetWorld(this.availableWorlds[i % this.availableWorlds.Length]);
			}
		}
	}
}
