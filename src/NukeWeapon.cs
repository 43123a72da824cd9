/*
 * Nuke variant of the dynamite weapon that splits its explosion in two. Explode plays a haptic
 * effect and the damage-free explosion at once. TriggerDamage then applies damage 0.4 seconds
 * later and finishes the weapon. Start keeps the inspector damage values across base.Start, and
 * StartWeapon starts the particle handler.
 */
using UnityEngine;
using System.Collections;

public class NukeWeapon : DynamiteWeapon {

    [Header("NUKE VALUES")]
    [SerializeField]
    [Range(0, 10f)]
    public float timer = 4f;

    bool explode;

    NukeWeaponParticleHandler particleHandler;

    protected override void Start() {
        //save values before base class sets default onse
        float tempDmg = damageValue;
        float tempMin = areaDamageMin;
        float tempRadius = areaDamageRadius;

        base.Start();

        damageValue = tempDmg;
        areaDamageMin = tempMin;
        areaDamageRadius = tempRadius;

        particleHandler = GetComponent<NukeWeaponParticleHandler>();
    }

    //START WEAPON
    public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
        base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);
        particleHandler.StartParticle();
    }

    //////////////////////////////////////////////////////////// 
    // EXPLOSION
    public override void Explode() {
        // Cleared before exploding so this object remains for the delayed TriggerDamage coroutine,
        // which runs on it.
        destroySelfAtExplosion = false;

        Singleton<HapticEffects>.SharedInstance().PlayNuke();
        ExplodeWithoutDamage();
        StartCoroutine(TriggerDamage(0.4f));
    }

    IEnumerator TriggerDamage(float delay) {
        yield return new WaitForSeconds(delay);

        DealDamage();
        WeaponFinished();
    }
}
