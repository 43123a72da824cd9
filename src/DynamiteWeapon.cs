/*
 * Handles an explosive that creates a new explosion object each time it goes off. Start scales
 * damage and radius by the character's skills, and Explode sets the underwater flag and deals
 * damage. AnimateExplosion then picks a variant at random, can scale its particle sizes, and adds
 * bubbles when underwater. It destroys each new object once its particles are done.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamiteWeapon : Weapon
{
	public GameObject[] explosionVariant;
	public GameObject explosionBubbles;
	private GameObject explosionSelected;

	private bool isUnderwater;

	private Collider2D[] nearFish;
	public bool addExplosionAsChild;

	private List<ParticleSystem> pSystems;

	[SerializeField]
	private bool gameWeapon = true;

	public bool explosionOnFinish = true;

	/// <summary>
	/// Multiplies the start size of the explosion particles. At 1, no scaling happens and child
	/// systems are not collected.
	/// </summary>
	public float explosionSizeMod = 1f;

	public bool destroySelfAtExplosion = true;

		

	protected override void Start()
	{
		if (gameWeapon) {
			CharacterConfig charConfig = LevelController.instance.charConfig;
			damageValue = damageValue * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_MOD, false);
			areaDamageMin = areaDamageMin * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_MOD, false);
			areaDamageRadius = areaDamageRadius * charConfig.GetCurrentSkillValue(CharSkill.SkillID.DAMAGE_RADIUS_MOD, false);
		}
			
		pSystems = new List<ParticleSystem> ();
		base.Start();
	}

    public override void Explode()
    {
        base.Explode();

        // The weapon must be more than 0.35 units below the local water line to count as
        // underwater.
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
		if(!explosionOnFinish) {return;};

		int explosionIndex = 0;
		// Random.Range with whole numbers leaves out the upper bound, so every variant index can
		// be drawn.
		if (explosionVariant.Length > 1)
		{
			explosionIndex = UnityEngine.Random.Range(0, explosionVariant.Length);
		}

		explosionSelected = explosionVariant[explosionIndex];

		float durationMax = 0;

		//Instantiate the selected explosion
		GameObject expl = Instantiate(explosionSelected, myTransform.position, Quaternion.identity) as GameObject;

		// When this is set, the explosion follows the weapon and has no rotation. Otherwise it
		// stays at the spot where it was made.
		if (addExplosionAsChild) {
			Transform explTransform = expl.transform;
			explTransform.parent = transform;
			explTransform.localPosition = Vector3.zero;
			explTransform.rotation = Quaternion.identity;
		}
			

		//get duration of the particle effect for destroying later
		pSystems.Clear ();

		ParticleSystem pSystem = expl.GetComponent<ParticleSystem> ();
		if (pSystem != null) {
			// Only the root system sets the lifetime. Without a root system the time is 0 and the
			// explosion is destroyed at once.
			durationMax = pSystem.duration + pSystem.startLifetime;
			pSystems.Add (pSystem);
		}

		if (explosionSizeMod != 1) {
			// GetComponentsInChildren includes the root system, so the root is skipped when adding
			// the children.
			if (pSystem != null && pSystem.transform.childCount > 0) {
				//get particle systems of the children as well and scale them
				ParticleSystem[] childParticleSystems = expl.GetComponentsInChildren<ParticleSystem> ();
				if (childParticleSystems != null && childParticleSystems.Length > 0) {
					for (int c = 0; c < childParticleSystems.Length; c++) {
						if (childParticleSystems [c] != pSystem) {
							pSystems.Add (childParticleSystems [c]);
						}
					}
				}
			}

			if (pSystems.Count > 0) {
				for (int i = 0; i < pSystems.Count; i++) {
					// For example, a start size of 2 with a size mod of 1.5 becomes 3. This is
					// applied to the root and to each child system collected above.
					pSystems [i].startSize = pSystems [i].startSize * explosionSizeMod;
				}
			}
		}


		if (isUnderwater && explosionBubbles != null)
		{
			GameObject bubbles = Instantiate(explosionBubbles, myTransform.position, Quaternion.identity) as GameObject;
			ParticleSystem bubblesPS = bubbles.GetComponent<ParticleSystem>();
			
			float durationBubbles = bubblesPS.duration + bubblesPS.startLifetime;
			// The bubbles are destroyed on their own timer, which is independent of the
			// explosion's.
			Destroy(bubbles, durationBubbles);
		}
			
		Destroy(expl, durationMax);
	
		// Without this flag the weapon object remains after the explosion.
		if (destroySelfAtExplosion) {
			WeaponFinished ();
		}
	}
}
