/*
 * Marks a typed area through its BoxCollider2D, which Start fetches, and answers squared-distance
 * and random-point queries against the collider bounds.
 */
using UnityEngine;

public class PointOfInterest : MonoBehaviour {

	public enum Type
	{
        UNKNOWN,
		HIDE_OUT,
        ANY,
	};

    public Type poiType;
	public BoxCollider2D boxCollider;

	// Use this for initialization
	void Start () {
		boxCollider = GetComponent<BoxCollider2D>();
	}

    public float GetSqrDistance(Vector2 pos)
    {
        return boxCollider.bounds.SqrDistance(pos);
    }

    public Vector3 GetPositionInPOI()
    {
        Vector3 pos = boxCollider.bounds.center;
        // x and y are drawn within the bounds extents, while z stays at the bounds centre.
        pos.x += UnityEngine.Random.Range(-boxCollider.bounds.extents.x, boxCollider.bounds.extents.x);
        pos.y += UnityEngine.Random.Range(-boxCollider.bounds.extents.y, boxCollider.bounds.extents.y);

        return pos;
    }
}
