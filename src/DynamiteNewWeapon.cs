/*
 * Handles an explosive whose explosion effects are made once and reused. Start applies the
 * character's damage and radius skills when gameWeapon is set. It then makes one disabled child
 * object for each explosion variant, plus an optional bubble effect for each. Explode decides
 * whether the weapon is underwater, deals damage, and plays one randomly chosen variant. A
 * coroutine hides that variant again after its particle time. OnEnable undoes the changes that
 * AnimateExplosion made to gravity, the sprite and the trail particles, so the object can be
 * enabled and used again.
 */
using UnityEngine;
using System.Collections;

public class DynamiteNewWeapon : Weapon
{
	public GameObject[] explosionVariant;
	public GameObject explosionBubbles;
	private GameObject explosionSelected;

	private bool isUnderwater;

	private Collider2D[] nearFish;
	public bool addExplosionAsChild;

	private GameObject[] explosionObjects;
	private ParticleSystem[] explosionSystems;
	private ExplosionInfoText[] explosionInfoTexts;

	private GameObject[] bubblesObjects;
	private ParticleSystem[] psBos;

	public bool explosionOnFinish = true;

	public bool destroySelfAtExplosion = true;

	private ParticleSystem weaponPSystem;
	private SpriteRenderer weaponSprite;
	private BoxCollider2D weaponCollider;

	[SerializeField]
	private bool gameWeapon = true;


	protected override void Awake()
	{
		// These components are cached before base.Awake runs. Only a weapon with child objects
		// looks for its own trail particle system.
		weaponSprite = GetComponent<SpriteRenderer>();
		weaponCollider = GetComponent<BoxCollider2D>();
		if (transform.childCount > 0)
		{
			weaponPSystem = GetComponentInChildren<ParticleSystem>();
		}
		base.Awake();
	}
		

	protected override void Start()
	{
		// Each value is multiplied by the current skill value. For example, a DAMAGE_MOD of 1.2
		// turns 10 damage into 12.
		if (gameWeapon) {
			CharacterConfig charConfig = LevelController.instance.charConfig;
			damageValue = damageValue * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_MOD, false);
			areaDamageMin = areaDamageMin * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_MOD, false);
			areaDamageRadius = areaDamageRadius * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_RADIUS_MOD, false);
		}

		// prepare explosions and effects
		explosionObjects = new GameObject[explosionVariant.Length];
		explosionSystems = new ParticleSystem[explosionObjects.Length];
		explosionInfoTexts = new ExplosionInfoText[explosionObjects.Length];
		bubblesObjects = new GameObject[explosionObjects.Length];
		psBos = new ParticleSystem[explosionObjects.Length];
		
		for(int i = 0; i < explosionObjects.Length; i++)
		{
			// Each variant is made once at the weapon's position, parented to it and then
			// disabled. AnimateExplosion turns them on, and ResetExplosions turns them off again.
			explosionObjects[i] = Instantiate(explosionVariant[i], myTransform.position, Quaternion.identity) as GameObject;
			explosionObjects[i].transform.parent = myTransform;
			explosionObjects[i].transform.localPosition = Vector3.zero;

			explosionSystems[i] = explosionObjects[i].GetComponent<ParticleSystem>();
			explosionSystems[i].playOnAwake = false;

			explosionInfoTexts[i] = explosionObjects[i].GetComponentInChildren<ExplosionInfoText>();
			
			if(explosionBubbles != null)
			{
				bubblesObjects[i] = Instantiate(explosionBubbles, myTransform.position, Quaternion.identity) as GameObject;
				bubblesObjects[i].transform.parent = myTransform;
				bubblesObjects[i].transform.localPosition = Vector3.zero;

				psBos[i] = bubblesObjects[i].GetComponent<ParticleSystem>();
				psBos[i].playOnAwake = false;
				// The bubbles play a single time and are restarted for each explosion.
				psBos[i].loop = false;
				bubblesObjects[i].SetActive(false);
			}

			explosionObjects[i].SetActive(false);
		}
		
		base.Start();
	}
	
	/// <summary>
	/// Puts back the gravity, sprite and trail particles that AnimateExplosion switched off or
	/// zeroed.
	/// </summary>
	private void OnEnable()
	{
		myRigidbody.gravityScale = 2;

		if (weaponSprite != null)
		{
			weaponSprite.enabled = true;
		}
		if(weaponPSystem != null)
		{
			weaponPSystem.Play();
		}
	}

	public override void Explode()
	{
		base.Explode();

		// The weapon counts as underwater only if it is more than 0.35 units below the water line
		// at its x position. With the water at 0, a y of -0.5 is underwater and a y of -0.2 is
		// not.
		if (WaterManager.GetGlobalCurrentWaterY(myTransform.position.x) - 0.35f > myTransform.position.y)
		{
			isUnderwater = true;
		} 
		else
		{
			isUnderwater = false;
		}
			
		DealDamage();
		AnimateExplosion();
	}

	/// <summary>
	/// Does the same as Explode but skips DealDamage, so only the visuals and base behaviour run.
	/// </summary>
	public void ExplodeWithoutDamage()
	{
		base.Explode();



		if (WaterManager.GetGlobalCurrentWaterY(myTransform.position.x) - 0.35f > myTransform.position.y)
		{
			isUnderwater = true;
		}
		else
		{
			isUnderwater = false;
		}

		AnimateExplosion();
	}

	public void AnimateExplosion(){
		// When explosionOnFinish is off, nothing is shown, and WeaponFinished is not called from
		// here.
		if(!explosionOnFinish) {return;};

		// Freezes the weapon in place so that the pooled child effects stay where it exploded.
		myRigidbody.gravityScale = 0;
		myRigidbody.velocity = Vector2.zero;
		myRigidbody.angularVelocity = 0;
		myTransform.localScale = Vector3.one;
		int explosionIndex = 0;
		float duration = 0f;
		
		if(explosionObjects != null)
		{
			// A variant is drawn at random only when there is more than one, otherwise index 0 is
			// used.
			if (explosionObjects.Length > 1)
			{
				explosionIndex = UnityEngine.Random.Range(0, explosionObjects.Length);
			}
			
			explosionObjects[explosionIndex].SetActive(true);
			explosionObjects[explosionIndex].transform.localScale = Vector3.one;
			explosionSystems[explosionIndex].Stop();
			explosionSystems[explosionIndex].Play();
			
			// The variant is hidden again after its emission duration plus particle lifetime. For
			// example, 1 plus 0.5 gives 1.5 seconds.
			duration = explosionSystems[explosionIndex].duration + explosionSystems[explosionIndex].startLifetime;
			
			// The info text is shown only when a damage or radius modifier is above 1.
			if(damageModifier > 1 || radiusModifier > 1)
			{
				explosionInfoTexts[explosionIndex].ShowInfoText();
				explosionInfoTexts[explosionIndex].transform.rotation = Quaternion.identity;
			}
			
			if (isUnderwater && explosionBubbles != null)
			{
				bubblesObjects[explosionIndex].SetActive(true);
				psBos[explosionIndex].Stop();
				psBos[explosionIndex].Play();
			}
		}

		// Runs even when no effects exist, in which case the delay is 0 and WeaponFinished still
		// follows.
		StartCoroutine(ResetExplosions(duration, explosionIndex));
				
		if (weaponSprite != null)
		{
			weaponSprite.enabled = false;
		}
		
		if (weaponCollider != null)
		{
			weaponCollider.enabled = false;
		}
		
		if (weaponPSystem != null)
		{
			weaponPSystem.Stop();
		}
	}

	private IEnumerator ResetExplosions(float delay, int index){
		yield return new WaitForSeconds(delay);
		// An entry stays null when no bubble prefab is assigned.
		if(bubblesObjects != null && bubblesObjects[index] != null)
		{
			bubblesObjects[index].SetActive(false);
		}
		
		if(explosionObjects != null)
		{
			explosionObjects[index].SetActive(false);
		}
		if(destroySelfAtExplosion){
			WeaponFinished();
		}
	}
}
