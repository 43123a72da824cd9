/*
 * Makes a fire glow flicker once StartScenario is called. It fades the glow sprite's alpha toward
 * a random target and picks a new target when the alpha arrives.
 */
using UnityEngine;

public class FishSituationBBQ : FishSituationBase
{

    [SerializeField]
    private SpriteRenderer fireGlow;
    [SerializeField]
    private float glowSpeed = 0.1f;

    public bool play;
    private float glowTargetAlpha = 0.8f;
    private float glowAlpha = 0.8f;

    public override void StartScenario()
    {
        play = true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (play)
        {
            // Each frame closes a glowSpeed share of the gap; for example, going from 0.8 toward
            // 0.6 with speed 0.1 gives a next alpha of 0.78.
            glowAlpha = Mathf.Lerp(glowAlpha, glowTargetAlpha, glowSpeed);

            if (Mathf.Abs(glowAlpha - glowTargetAlpha) < 0.01f)
            {
                glowTargetAlpha = Random.Range(0.6f, 1.0f);
            }

            if (fireGlow != null)
            {
                fireGlow.color = new Color(1f, 1f, 1f, glowAlpha);
            }
        }
    }
}
