/*
 * A dynamite weapon that, once started, fires raycast bullets at a fixed rate while canFireBullets
 * is true. Each shot damages fish and chests along a short ray.
 */
using System.Collections;

using UnityEngine;
public class GunWeapon : DynamiteWeapon {
	[SerializeField]
	private GameObject bulletCreatePoint;

	[HeaderAttribute("Gun")]
	[SerializeField] private float bulletDamage = 1f;
	[SerializeField] private float range = 2f;
	[SerializeField] public float hitsPerSecond = 5f;
	[SerializeField] public bool canFireBullets;
	[SerializeField] public GameObject fullscreenFX;

	private float timer ;
	
	private float fireInterval;
	private RaycastHit2D[] hits;

    protected override void Start()
    {
        base.Start();
        // The interval is fixed at Start, e.g. 5 hits per second gives 0.2 s, so later changes to
        // hitsPerSecond do not change it.
        fireInterval = 1 / hitsPerSecond;
    }

    public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown){
		// The throw is always HEAVY and the countdown is not started, whatever the caller passes.
		base.StartWeapon (PlayerInputController.ThrowType.HEAVY, false);
		StartCoroutine (UpdateFireRate ());

	}
	/// <summary>
	/// While firing is off, the outer loop checks once per frame; while it is on, the inner loop
	/// fires once per interval, with the wait before each shot.
	/// </summary>
	IEnumerator UpdateFireRate () {
		while(!explosionTriggered){
			while (canFireBullets) {	
				yield return new WaitForSeconds (fireInterval);
				FireBullet();
			}
			yield return null;
		}
	}

	protected virtual void FireBullet(){
		float yMod = Random.Range (-0.1f, 0.1f);
		// The ray points along the negative right axis of the create point, scaled by this
		// object's local scale, with a random ±0.1 added to the y scale for spread. It reaches at
		// most range units, and RaycastAll returns every collider it passes through.
		hits = Physics2D.RaycastAll (new Vector2 (bulletCreatePoint.transform.position.x, bulletCreatePoint.transform.position.y), Vector2.Scale (new Vector2 (transform.localScale.x, transform.localScale.y + yMod), -bulletCreatePoint.transform.right), range);
		for (var i = 0 ; i < hits.Length; i++)
		{

			var h = hits[i];
			if (h.collider != null) {
				if (h.collider.CompareTag ("Fish")) {
					FishController fc = h.collider.GetComponentInParent<FishController>();
					if (fc != null) {
						// Boss fish take a tenth of the bullet damage, e.g. 1 becomes 0.1.
						if (!fc.GetIsBossFish()) {
							fc.ReceiveDamage(bulletDamage, 0f, weaponID);
						} else {
							fc.ReceiveDamage(bulletDamage*0.1f, 0f, weaponID);
						}
					}
				} else if (h.collider.CompareTag ("Chest")) {
					DestroyableByPlayer dbp = h.collider.GetComponent<DestroyableByPlayer>();
					if (dbp != null) {
						dbp.ReceiveDamage(bulletDamage);
					}
				}
			}
		}
	}

	public override void Explode ()
	{
		base.Explode ();
		timer = 0f;
	}
}
