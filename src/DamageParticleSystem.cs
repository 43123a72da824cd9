/*
 * Wraps a ParticleSystem that plays for a countdown and then stops itself and deactivates its
 * GameObject. Update decrements the countdown only while isRunning. PlayParticles restarts it, 5 s
 * by default, and StopParticles clears the flag. DamageParticleType is a separate component
 * carrying only a DamageType.
 */
using UnityEngine;

public class DamageParticleSystem : MonoBehaviour 
{
    [SerializeField]
    public DamageType damageType;
    [SerializeField]
    ParticleSystem partSys;

    float playTime = 5f;
    bool isRunning = false;

    public ParticleSystem GetParticleSystem()
    {
        return partSys;
    }

	// Use this for initialization
	void Awake () 
    {
        // Falls back to a ParticleSystem on this object when none was assigned in the inspector.
        if( partSys == null )
        {
            partSys = GetComponent<ParticleSystem>();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(isRunning)
        {
            // Counts down in scaled time, so a timeScale of 0 holds it. Example: playTime 0.5 at
            // 60 fps lasts about 30 frames.
            if(playTime > 0f)
            {
                playTime -= Time.deltaTime;
            }
            else
            {
                StopParticles();
            }
        }
	}

    //--
    //-- Play particle when hit.
    //--
    public void PlayParticles()
    {
        partSys.enableEmission = true;
        playTime = 5f;
        partSys.Play();
        isRunning = true;
    }

    public void PlayParticles(float _playTime)
    {
        partSys.enableEmission = true;
        playTime = _playTime;
        partSys.Play();
        isRunning = true;
    }


    //--
    //-- Stop the DamagePaticles
    //--
    public void StopParticles()
    {
        partSys.enableEmission = false;
        partSys.Stop();
        isRunning = false;

        // Deactivation stops Update too, so the object must be reactivated before playing again.
        gameObject.SetActive(false);
    }
}

public class DamageParticleType : MonoBehaviour
{
    public DamageType damageType;
}
