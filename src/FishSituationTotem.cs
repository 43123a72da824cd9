/*
 * Runs a repeating ten-second show of glow and heart particles once StartScenario is called. Start
 * switches both emitters off. Each frame, Update advances timer, turns each emitter on at its
 * intensity once its start time is reached and off again at its stop time, then wraps timer back
 * to zero.
 */
using UnityEngine;

public class FishSituationTotem : FishSituationBase
{
  
    [SerializeField]
    private ParticleSystem glow;
    [SerializeField]
    private ParticleSystem hearts;

    [Header("Glow")]
    [SerializeField]
    private float glowStart;
    [SerializeField]
    private float glowStop;
    [SerializeField]
    private int glowIntensity;

    [Header("Hearts")]
    [SerializeField]
    private float heartsStart;
    [SerializeField]
    private float heartsStop;
    [SerializeField]
    private int heartsIntensity;

    public bool play;
    private float timer;

    // Use this for initialization
    void Start()
    {
        glow.emissionRate = 0f;
        hearts.emissionRate = 0f;
    }

    public override void StartScenario()
    {
        play = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (play)
        {
            {//timer
                timer += Time.deltaTime;
            }

            {//start emission
                // With glowStart 2 and glowStop 6, the glow is on from 2 s until 6 s of each
                // cycle. Past 6 s the stop check runs after the start check and switches the glow
                // off again in the same frame.
                if (timer >= glowStart && glow.emissionRate < glowIntensity)
                {
                    glow.emissionRate = glowIntensity;
                }

                if (timer >= heartsStart && hearts.emissionRate < heartsIntensity)
                {
                    hearts.emissionRate = heartsIntensity;
                }
            }

            {//stop emission
                if (timer >= glowStop && glow.emissionRate > 0)
                {
                    glow.emissionRate = 0;
                }

                if (timer >= heartsStop && hearts.emissionRate > 0)
                {
                    hearts.emissionRate = 0;
                }
            }

            {//loop time
                if (timer >= 10.0f)
                {
                    timer = 0.0f;
                }
            }
        }
    }
}
