/*
 * Stink cloud on DotWeapon whose whole life runs in ParticleFadeInAndOut. Thrown heavy without a
 * countdown, it waits until its splash object is under water, then plays the particles and starts
 * the damage over time. After the countdown, and once the DOT has ended, it fades each system's
 * emission to zero over particleFadeOutTime. It then stops the systems and finishes the weapon.
 */
using UnityEngine;
using System.Collections;

public class SmellyBoot : DotWeapon {

    [SerializeField]
    private ParticleSystem[] activeParticalSystems;
    [SerializeField]
    private float particleFadeOutTime = 1f;

    //START WEAPON
    public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
        base.StartWeapon(PlayerInputController.ThrowType.HEAVY, false);
        StartCoroutine(ParticleFadeInAndOut());
    }

    private IEnumerator ParticleFadeInAndOut() {
        // Without a splash object the wait is skipped.
        while (waterSplashObject && !waterSplashObject.IsUnderWater) {
            yield return null;
        }

        for (int i = 0; i < activeParticalSystems.Length; i++) {
            activeParticalSystems[i].Play();
        }

        StartDot();

        if (detonationCountDown > 0)
            yield return new WaitForSeconds(detonationCountDown);

        while (dotStarted)
            yield return null;
        
        bool fadeOutDone = false;

        float[] emissionRateArray = new float[activeParticalSystems.Length];
        bool initRateArray = false;

        while (!fadeOutDone) {
            for (int i = 0; i < activeParticalSystems.Length; i++) {
                // Starting rates are captured once, on the first pass.
                if (!initRateArray) {
                    emissionRateArray[i] = activeParticalSystems[i].emissionRate;
                    if (i == activeParticalSystems.Length - 1) {
                        initRateArray = true;
                    }
                }

                // Each system loses its own starting rate per particleFadeOutTime. For example, a
                // rate of 40 with a 1 second fade drops by about 0.67 per frame at 60 fps and
                // reaches 0 after about a second.
                float eRate = activeParticalSystems[i].emissionRate - Time.deltaTime * emissionRateArray[i] / particleFadeOutTime;
                eRate = Mathf.Max(0, eRate);
                activeParticalSystems[i].emissionRate = eRate;
                // Overwritten for every system, so the loop ends when the last system in the array
                // reaches zero.
                fadeOutDone = eRate <= 0;
            }
            yield return null;
        }

        for (int i = 0; i < activeParticalSystems.Length; i++) {
            activeParticalSystems[i].Stop();
        }

        WeaponFinished();
    }
}
