/*
 * Bouncing mystery pickup that turns into a random item at the top of its arc. It waits until the
 * parent body has risen faster than 1 unit per second and then falls faster than 0.8. At that
 * point it shows the explosion, spawns one random entry of items with its collect check started,
 * stops its particles and deactivates, which ends further checks.
 */
using UnityEngine;

public class LuckyLoot : MonoBehaviour {

    [SerializeField]
    private Rigidbody2D parentRigidBody;
    [SerializeField]
    private GameObject[] items;
    [SerializeField]
    private ParticleSystem glow;
    [SerializeField]
    private ParticleSystem sparkles;
    [SerializeField]
    private GameObject fxExplosion;

    private bool isFalling = false;
	
	void FixedUpdate () {
        if (parentRigidBody.velocity.y > 1f)
        {
            isFalling = true;
        }
        else if(parentRigidBody.velocity.y < -0.8f && isFalling && items != null)
        {
            fxExplosion.SetActive(true);
            // Integer Random.Range excludes the upper bound, so any index from 0 to items.Length -
            // 1 can be chosen.
            GameObject rndItem = items[Random.Range(0, items.Length)];
            Instantiate(rndItem, transform.position, transform.rotation).GetComponentInChildren<LootObjectBase>().InitCollectCheck();
            glow.Stop();
            sparkles.Stop();
            gameObject.SetActive(false);
        }
	}
}
