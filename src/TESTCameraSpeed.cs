/*
 * Moves the object right by camSpeed world units every frame.
 */
using UnityEngine;

public class TESTCameraSpeed : MonoBehaviour
{
    public float camSpeed = 0.1f;

    void Start ()
    {
    }

    void Update ()
    {
        transform.Translate(Vector3.right * camSpeed);
    }
}
