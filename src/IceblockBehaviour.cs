/*
 * Drives a block of ice that holds a fish: it fades in, slowly melts and can be broken early by
 * damage. InitIceBehaviour sets the health and resets the fade. Update then raises alpha to 1 at 5
 * per second, switches to melting and lowers alpha by meltSpeed per second until it drops below
 * zero and Melted unfreezes the fish. Damage lowers health at most once per half second and passes
 * a separate value to the fish. Once health reaches zero, Update calls Break, which spawns the
 * fish's break effect, unfreezes the fish and plays a pop sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class IceblockBehaviour : MonoBehaviour
{
	[SerializeField]
	private GameObject fxBreak;
	[SerializeField]
	private Sprite[] damageSprites;

	private bool isBreaking;
	private bool isMelting;

	private SpriteRenderer spriteRenderer;

	private float health;

	[SerializeField]
	[Range(0, 3)]
	private float currentHealth;
	private float damageCooldown;
	private bool canReceiveDamage = true;

	public FishController myFish = null;

	private float fishDamageValue = 3;
	private float alpha;
	private float meltSpeed = 0.125f;
	public void SetMeltSpeed(float newValue)
	{
		meltSpeed = newValue;
	}
	void Awake()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (damageSprites.Length > 0 && currentHealth > 0)
		{
			// Picks a damage sprite by the remaining health fraction: with health 3, currentHealth
			// 2 and four sprites, 2/3*3 = 2 gives index 2, and full health gives the last sprite.
			spriteRenderer.sprite = damageSprites[Mathf.FloorToInt(currentHealth / health * (damageSprites.Length - 1))];
		}

		if (!isBreaking)
		{
			if (isMelting)
			{
				alpha -= Time.deltaTime * meltSpeed;
				// At the default meltSpeed of 0.125, melting from alpha 1 to below zero takes
				// about eight seconds.
				if (alpha < 0) { Melted(); }
			}
			else
			{
				alpha += Time.deltaTime * 5;
				if (alpha > 1) { alpha = 1; isMelting = true; }
			}
		}

		// During the fade in, opacity is twice alpha, so the block is fully opaque once alpha
		// reaches 0.5.
		if (!isMelting && alpha < 0.5f)
		{
			spriteRenderer.color = new Color(1, 1, 1, alpha * 2);
		}

		if (isMelting)
		{
			spriteRenderer.color = new Color(1, 1, 1, Mathf.Max(alpha, alpha * 0.5f));
		}

		if (damageCooldown > 0)
		{
			damageCooldown -= Time.deltaTime;
		}
		else
		{
			canReceiveDamage = true;
		}


		if (currentHealth <= 0) { Break(); }

	}

	public void Break()
	{
		// use this flag to stop Update() from making the ice melt on its own
		if (!isBreaking)
		{
			isBreaking = true;

			if (myFish != null)
			{
				// cleanup particle
				if (myFish.iceBreakFX != null)
				{
					var IceBreakFX = Instantiate(myFish.iceBreakFX, transform.position, Quaternion.identity) as GameObject;
					var fxSystem = IceBreakFX.GetComponent<ParticleSystem>();

					// The instance lives for the system's start delay plus one duration before it
					// is destroyed.
					float maxLife = fxSystem.startDelay + fxSystem.duration;

					Destroy(IceBreakFX, maxLife);
				}

				myFish.Unfreeze();
			}

			alpha = 0;

			MasterAudio.PlaySound3DAtVector3("GroupWeaponSFX", transform.position, 1f, 1f, 0, "SFX_Special_IcePop");
		}
	}

	public void Melted()
	{
		// activate fish
		if (myFish != null)
		{
			if (myFish.debugThisFishMarker)
			{
				Debug.Log("IceblockBehaviour Debug this fish, Melted -> Unfreeze ");
			}
			myFish.Unfreeze();
		}

		alpha = 0;
	}

	public void InitIceBehaviour(float _health)
	{
		SetHealth(_health);
		isMelting = false;
		isBreaking = false;
		alpha = 0;
	}

	public void SetHealth(float _health)
	{
		health = _health;
		currentHealth = _health;
	}

	public float GetHealth()
	{
		return currentHealth;
	}

	public void Damage(float _damage, float _fishdamage)
	{
		if (canReceiveDamage)
		{
			currentHealth -= _damage;
			damageCooldown = 0.5f;
			canReceiveDamage = false;

			fishDamageValue = _fishdamage;


			if (myFish != null)
				myFish.ReceiveDamage(fishDamageValue, 0f, WeaponID._CRUSHED_ICE);
		}
	}


}
