using UnityEngine;

/// <summary>
/// Tracks real elapsed time per frame, independent of the time scale.
/// </summary>
public class NukeFXHelper : MonoBehaviour {
    Vector3 targetPosition;

    float lastTime;
	// Use this for initialization
	void Start () {
        // Target lies 3 units up and 3 units back from the start position.
        targetPosition = transform.localPosition + Vector3.up * 3 + Vector3.back * 3;
        lastTime = Time.realtimeSinceStartup;
    }
	
	// Update is called once per frame
	void Update () {
        float deltaTime = Time.realtimeSinceStartup - lastTime;

        lastTime = Time.realtimeSinceStartup;

    }
}
