/*
 * An obstacle that, when it explodes, deals area damage and spawns loot if its parent obstacle
 * controller reports a weapon hit. It then destroys its own game object unless explosionOnFinish
 * is off.
 */
using UnityEngine;

public class ObstacleWeapon : Weapon {
	public GameObject[] explosionVariant;
	public GameObject explosionBubbles;
	private GameObject explosionSelected;
	private bool isUnderwater;
    public bool addExplosionAsChild;
    public GameObject lootObject;
    public bool explosionOnFinish = true;
	public bool destroySelfAtExplosion = true;
	private Collider2D[] nearFish;
	private ObstacleSurfaceController obstacleController;

	protected override void Start () {
		base.Start ();

        // The controller is looked up in the parents and may be absent; in that case no loot is
        // spawned.
        obstacleController = GetComponentInParent<ObstacleSurfaceController>();
	}

	public override void Explode ()
	{
        base.Explode ();
		DealDamage ();

        if (obstacleController != null && obstacleController.GetIsHitByWeapon)
        {
            // Three loot objects spawn 1.5 units above the obstacle and each is thrown upward.
            for (int i = 0; i < 3; i++)
            {
                GameObject loot = Instantiate<GameObject>(lootObject, transform.position + Vector3.up * 1.5f, Quaternion.Euler(Vector3.zero)) as GameObject;
                loot.GetComponentInChildren<LootObjectBase>().InitCollectCheck();
                // Force scales with each loot body's mass; for mass 1 the push is -100 to 100
                // sideways and 100 to 200 upward.
                loot.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1f) * loot.GetComponent<Rigidbody2D>().mass * 100, Random.Range(0.5f, 1f) * loot.GetComponent<Rigidbody2D>().mass * 200));
            }
        }
		AnimateExplosion ();
	}

    public void AnimateExplosion() {
        // With explosionOnFinish off, the obstacle object stays in the scene after exploding.
        if (!explosionOnFinish)
        {
            return;
        }
        Destroy(gameObject);
    }

}
