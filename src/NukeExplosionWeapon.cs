/*
 * After a one-second delay, grows scale by steadily larger steps until it reaches 4000. Once
 * worldTimer runs out it spawns explosionWorld a single time, resets scale and destroys that
 * instance seven seconds later.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NukeExplosionWeapon : MonoBehaviour {

    [SerializeField]
    private GameObject explosionWorld;
    [SerializeField]
    private float worldTimer = 1.5f;

    private float scale;
    private float scaleFactor;
    private bool showWorld;

    private float whiteDelay = 1;

    void Update ()
    {
        whiteDelay -= Time.deltaTime;
        worldTimer -= Time.deltaTime;
        

        if (scale < 4000 && whiteDelay < 0 && !showWorld)
        {
            scaleFactor += Time.deltaTime * 15;
            scale += scaleFactor + Time.deltaTime * 1000;
        }

		if (worldTimer <= 0 && !showWorld)
		{
			showWorld = true;
			if (explosionWorld != null)
			{
				scale = 0;
                GameObject fx = Instantiate(explosionWorld) as GameObject;
				Destroy(fx, 7);
			}
		}
	}
}
