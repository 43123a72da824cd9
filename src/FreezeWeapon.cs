/*
 * Adds a freezing effect to the dynamite weapon. Awake puts instances of the water and ground
 * effect prefabs under two named child objects. After a throw, a coroutine waits for the weapon to
 * enter the water, then starts a loop that freezes fish. It shows the falling effect while the
 * weapon sinks and the ground effect once it slows down. Explode hides both effects.
 */
using UnityEngine;
using System.Collections;

public class FreezeWeapon : DynamiteWeapon
{
	[SerializeField]
	private GameObject partSystemWaterPrefab;

	[SerializeField]
	private GameObject partSystemGroundPrefab;

	[SerializeField]
	private float freezeRadius = 10;

	private GameObject partSystemWater;

	private GameObject partSystemGround;

	private WaterSplashObject wso;

	protected override void Awake()
	{
		base.Awake();

		wso = GetComponent<WaterSplashObject> ();

		// Find returns null when the child is missing, so both named children must exist under the
		// weapon.
		partSystemWater =  myTransform.Find ("WaterDescensionFX").gameObject;
		partSystemGround =  myTransform.Find ("WaterGroundFX").gameObject;
		partSystemWater.SetActive(false);
		partSystemGround.SetActive(false);

		GameObject go = Instantiate (partSystemWaterPrefab) as GameObject;
		go.transform.parent = partSystemWater.transform;
		go.transform.localPosition = Vector3.zero;
		
		go = Instantiate (partSystemGroundPrefab) as GameObject;
		go.transform.parent = partSystemGround.transform;
		go.transform.localPosition = Vector3.zero;
	}

	public override void StartWeapon (PlayerInputController.ThrowType type, bool startCountDown)
	{
		// This always throws HEAVY with the countdown on, whatever the caller asked for.
		base.StartWeapon (PlayerInputController.ThrowType.HEAVY, true);

		StartCoroutine (UpdateFridgeParticleSystem ());
	}


	IEnumerator UpdateFridgeParticleSystem()
	{
		while (!wso.IsUnderWater) {
			yield return null;
		}

		StartCoroutine (FreezeFishUpdate ());
		partSystemWater.SetActive(true);

		// The weapon counts as still sinking while its downward speed is faster than 0.2. Once it
		// slows, the ground effect replaces the falling one.
		while (myRigidbody.velocity.y < -0.2f)
		{
			yield return null;
		}

		partSystemWater.SetActive(false);
		partSystemGround.SetActive(true);

		yield break;
	}

	public override void Explode ()
	{
		base.Explode ();

		partSystemWater.SetActive(false);
		partSystemGround.SetActive(false);
	}

	IEnumerator FreezeFishUpdate()
	{
		while (true) {
			yield return new WaitForSeconds(0.2f);

			// Every 0.2 seconds, at most one fish is frozen: the first one in range that is not
			// already frozen, because the loop then breaks.
			Collider2D[] cFishes = Physics2D.OverlapCircleAll(myTransform.position, freezeRadius, layerMaskFish);
			for(int i=0; i<cFishes.Length; i++)
			{
				FishController fishController = cFishes[i].GetComponentInParent<FishController>();
				if(fishController && fishController.GetFishState() != FishController.State.FROZEN)
				{
					fishController.Freeze();
					// These assignments replace the weapon's damage settings for the rest of its
					// life, so the later Explode also uses ICE, a value of 1 and an effect time of
					// 4.
					if(fishController.GetIsBossFish())
					{
						damageType = DamageType.ICE;
						damageValue = 1;
						damageEffectTime = 4;
						DealDamage();
					}
					break;
				}
			}
		}

	}

}
