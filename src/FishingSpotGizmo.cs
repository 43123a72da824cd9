/*
 * Lays out a fishing zone in the editor each time gizmos are drawn. It aligns the start and end
 * colliders, derives either the zone's width or the end spot's position, draws a translucent box 5
 * units tall over the zone, and centres the fish spawn container. With setupGizmo on, width drives
 * where the end spot goes; with it off, width is measured from where the two spots already stand.
 * These writes to positions and sizes happen only when gizmos are drawn.
 */
using UnityEngine;

public class FishingSpotGizmo : MonoBehaviour
{
	public Transform fishingSpotStart;

	public Transform fishingSpotEnd;

	public GameObject fishSpawnContainer;

	public Color color = new Color(0.985f, 0.022f, 0.022f, 0.2f);

	private Vector3 size = new Vector3(1f, 5f, 0f);

	public float width = 1f;

	public bool setupGizmo = true;

	private Vector3 gizmoPos = Vector3.zero;

	private Vector3 gizmoStart = Vector3.zero;

	private Vector3 gizmoEnd = Vector3.zero;

	private BoxCollider2D colliderObject;

	private BoxCollider2D colliderObject2;

	private GameObject buoyObject;

	private GameObject buoyObject2;

	private float livingAreaHeight = 3f;

	private void OnDrawGizmos()
	{
		Gizmos.color = this.color;
		this.colliderObject = (this.fishingSpotStart.GetComponent<Collider2D>() as BoxCollider2D);
		this.colliderObject2 = (this.fishingSpotEnd.GetComponent<Collider2D>() as BoxCollider2D);
		// Sets the start collider's local y to (height − 5)/2, so with no collider offset its
		// bottom stays at local −2.5 whatever its height; for example, height 7 gives y 1. The end
		// collider then copies that size and y.
		this.colliderObject.transform.localPosition = new Vector3(this.colliderObject.transform.localPosition.x, (this.colliderObject.size.y - 5f) / 2f, 0f);
		this.colliderObject2.size = this.colliderObject.size;
		this.colliderObject2.transform.localPosition = new Vector3(this.colliderObject2.transform.localPosition.x, this.colliderObject.transform.localPosition.y, 0f);
		if (!this.setupGizmo)
		{
			// Width runs from the start collider's left edge to the end collider's right edge,
			// using the start collider's width for both. For example, start 0, end 8 and collider
			// width 2 give 8 + 1 − (0 − 1) = 10.
			this.width = this.fishingSpotEnd.position.x + this.colliderObject.size.x / 2f - (this.fishingSpotStart.position.x - this.colliderObject.size.x / 2f);
			this.size.x = this.width;
			this.gizmoPos.y = base.transform.position.y;
			// The box is centred width/2 to the left of the end collider's right edge.
			this.gizmoPos.x = this.fishingSpotEnd.position.x - this.width / 2f + this.colliderObject.size.x / 2f;
		}
		else
		{
			this.gizmoStart.x = this.fishingSpotStart.position.x;
			this.gizmoEnd.y = this.fishingSpotStart.position.y;
			// Places the end spot so the same span equals width: end x = start x + width −
			// collider width. For example, start 0, width 10 and collider 2 put the end at 8.
			this.gizmoEnd.x = this.gizmoStart.x + this.width - this.colliderObject.size.x;
			this.fishingSpotEnd.position = this.gizmoEnd;
			this.size.x = this.width;
			this.gizmoPos.y = base.transform.position.y;
			this.gizmoPos.x = this.fishingSpotEnd.position.x - this.width / 2f + this.colliderObject.size.x / 2f;
		}
		this.size.y = 5f;
		Gizmos.DrawCube(this.gizmoPos, this.size);
		if (this.fishSpawnContainer)
		{
			Vector3 localPosition = this.fishSpawnContainer.transform.localPosition;
			// Moves the spawn container to half the width in local x, keeping its y and z.
			this.fishSpawnContainer.transform.localPosition = new Vector3(this.width / 2f, localPosition.y, localPosition.z);
		}
	}
}
