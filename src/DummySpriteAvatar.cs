using UnityEngine;

public class DummySpriteAvatar : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Hides its own renderer at start, so a Renderer is required.
        GetComponent<Renderer>().enabled = false;
    }

    void Update()
    {
    }
}
