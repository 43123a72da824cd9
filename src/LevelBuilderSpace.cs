/*
 * Build only writes a debug log line; the constructor and Awake do nothing.
 */
using UnityEngine;

public class LevelBuilderSpace : MonoBehaviour {
    public LevelBuilderSpace()
    {
    }

    public void Awake()
    {
    }

    public void Build()
    {
        Debug.Log("LevelBuilderSpace::Build()");
    }
}
