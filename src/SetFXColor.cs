/*
 * On Awake, copies waterBG from the scene's LevelColorTest into this particle system's start
 * color, and skips this if either one is missing.
 */
using UnityEngine;

public class SetFXColor : MonoBehaviour
{
    private void Awake()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        LevelColorTest lct = FindObjectOfType<LevelColorTest>();
        if (particleSystem != null && lct != null)
        {
            particleSystem.startColor = lct.waterBG;
        }
    }
}
