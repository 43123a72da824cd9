/*
 * Runs the build-up effects of a nuke countdown in real time, so they keep pace while game time
 * slows. Start reads the countdown from NukeWeapon and works out the phase times used by the
 * coroutine. StartParticle resets the effect state and starts a coroutine that runs each frame
 * until the countdown passes. It ramps the attraction emission, plays the explosion sound once,
 * grows the glow and star sizes, and finally slows the game and fades the music.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class NukeWeaponParticleHandler : MonoBehaviour
{

    [SerializeField]
    private ParticleSystem fxAttraction;
    [SerializeField]
    private ParticleSystem fxExplosion;
    [SerializeField]
    private ParticleSystem fxStar;
    [SerializeField]
    private float explosionTime = 2;
    [SerializeField]
    private string explosionSoundGroup = "GroupWeaponSFX";
    [SerializeField]
    private string soundInGroup = "SFX_Special_Nuke_1";

    private float explosionGrow;
    private float timer;

    private bool playSound;
    private bool slowMotion;
    private float startSlowMotionTime;
    float minScaleValue = 0.4f;
    private float startGlowTime;
    private float startStarTime;

    private float startTime;

    void Start()
    {
        explosionTime = GetComponent<NukeWeapon>().GetDetonationCountDown();
        fxAttraction.emissionRate = 0;

        // With a countdown of 2 seconds, the glow starts at 1.0, the star at 1.2 and slow motion
        // at 1.8 seconds.
        startSlowMotionTime = explosionTime * 0.9f;
        startGlowTime = explosionTime * 0.5f;
        startStarTime = explosionTime * 0.6f;
    }


    IEnumerator UpdateParticleEffect()
    {
        while (timer <= explosionTime)
        {
            yield return null;

            timer = Time.realtimeSinceStartup - startTime;


            if (slowMotion)
            {
                if (Time.timeScale > minScaleValue)
                {
                    // Over the last tenth of the countdown the time scale eases from 1 toward 0.4:
                    // with 2 seconds, at 1.9 seconds it is 0.7. Once it is at or below 0.4 it is
                    // left alone.
                    Time.timeScale = Mathf.Lerp(1, minScaleValue, (timer - startSlowMotionTime) / (explosionTime - startSlowMotionTime));
                }
            }

            if (timer > explosionTime * 0.1f)
            {
                // This uses scaled Time.deltaTime, so the ramp slows down along with slow motion.
                fxAttraction.emissionRate += Time.deltaTime * 35;
            }

            if (timer > explosionTime * 0.45f && !playSound)
            {
                if (explosionSoundGroup != string.Empty && soundInGroup != string.Empty)
                {
                    MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, (transform.position), 1, null, 0, soundInGroup);
                }

                playSound = true;
            }

            if (timer > startGlowTime)
            {
                fxExplosion.startSize = Mathf.Lerp(0.0f, 0.83f, (timer - startGlowTime) / (explosionTime - startGlowTime));
            }

            if (timer > startStarTime)
            {
                fxStar.startSize = Mathf.Lerp(0.0f, 0.43f, (timer - startStarTime) / (explosionTime - startStarTime));
            }

            if (timer > startSlowMotionTime && !slowMotion)
            {
                slowMotion = true;

                MasterAudio.FadeAllPlaylistsToVolume(0, 0.25f);
            }

        }

        // The loop ends once real elapsed time passes the countdown; only the attraction system is
        // stopped, and the glow and star keep their last sizes.
        fxAttraction.Stop();
    }

    public void StartParticle()
    {
        timer = 0;
        slowMotion = false;
        playSound = false;
        explosionGrow = 0.1f;

        fxAttraction.Play();
        fxAttraction.emissionRate = 0;
        fxExplosion.startSize = 0;
        fxStar.startSize = 0;

        startTime = Time.realtimeSinceStartup;

        StartCoroutine(UpdateParticleEffect());

    }

}
