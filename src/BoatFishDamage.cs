/*
 * Lets a fast-falling boat push down a frozen fish and damage its ice block. On each trigger entry
 * it checks the boat's vertical speed, the Fish tag, and that the fish is frozen and not
 * collected, then applies a downward force and damage.
 */
using UnityEngine;

public class BoatFishDamage : MonoBehaviour
{
	[SerializeField]
	private	bool	damageToFrozenFish			= true;
	[SerializeField]
	private bool	canDealDamage				= true;
	[SerializeField]
	private float	damageSpeed					=-4; // boat must be at this velocity for damage to be dealt
	[SerializeField] [Header("Boat Iceblock damage (Iceblock HP = 3)")]
	private float	iceBlockDamage				= 1;
	[SerializeField]
	private float	fishDamage					= 5;
	private float	damageTimer;


	void OnTriggerEnter2D(Collider2D other)
	{
		CheckCollision(other);
	}
	
	private	void	CheckCollision(Collider2D other)
	{
		if (canDealDamage)
		{
			// Because the limit is negative, only a downward speed above 4 units per second
			// counts, for example y = -5. Slower falls and rising do nothing.
			if (GetComponent<Rigidbody2D>().velocity.y < damageSpeed)
			{
				// Damage to frozen fish
				if (damageToFrozenFish && other.CompareTag("Fish"))
				{
					FishController fc = other.gameObject.GetComponentInParent<FishController>();
					if (fc != null)
					{
						if (fc.GetFishState() == FishController.State.FROZEN && !fc.isCollected)
						{
							fc.gameObject.GetComponent<Rigidbody2D>().AddForce (Vector2.up * -250);
							fc.ibb.Damage(iceBlockDamage, fishDamage);
						}
					}
				}
			}
		}
	}
}
