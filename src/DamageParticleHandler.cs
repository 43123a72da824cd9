using UnityEngine;

/// <summary>
/// Copies damageType into tempDamageType every frame.
/// </summary>
public class DamageParticleHandler : MonoBehaviour
{
    [SerializeField]
    DamageType damageType;
    [SerializeField]
    ParticleSystem ps;

    DamageType tempDamageType;

    //--
    //-- Start function, assigns damageType to tempDamageType to avoid bug where it's 0 on start.
    //--
    void Start()
    {
        tempDamageType = damageType;
    }

    void Update()
    {
        if(damageType != tempDamageType)
        {
        }
        tempDamageType = damageType;
    }
}
