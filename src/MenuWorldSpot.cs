/*
 * Holds one displayed world: SetWorld replaces the spot's first child with a new instance of the
 * given prefab at the spot's own position.
 */
using UnityEngine;

public class MenuWorldSpot : MonoBehaviour
{
    public float angle = 0.0f;

    private GameObject center = null;
    private bool canChangeWorld = true;
    private float timer = 2.0f;

    void Start()
    {
        center = transform.parent.gameObject;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
    }

    public void SetWorld(Object world)
    {
        if (transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the old child still counts in
            // childCount until then.
            Destroy(transform.GetChild(0).gameObject);
        }

        GameObject worldObj = (GameObject)Instantiate(world);
        Transform t = worldObj.transform;
        t.parent = transform;
        t.localPosition = Vector3.zero;
        t.rotation = new Quaternion(0, 0, 0, 0);
    }
}
