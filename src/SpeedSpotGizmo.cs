/*
 * Draws a tinted cube in the editor at this object's position, sized like its BoxCollider2D.
 */
using UnityEngine;

public class SpeedSpotGizmo : MonoBehaviour {

	public Color color = new Color(0.985f,0.022f,0.022f,0.2f);
	BoxCollider2D colliderObject;
	Vector3 size = new Vector3(1f,5f, 0);

	void OnDrawGizmos()
	{
		Gizmos.color = color;
		colliderObject = gameObject.GetComponent<Collider2D>() as BoxCollider2D;
		size= colliderObject.size;

		Gizmos.DrawCube(transform.position, size);
	}
}
