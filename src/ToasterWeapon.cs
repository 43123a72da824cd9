/*
 * Turns a thrown weapon into an electric device that pulses shock damage over time and then
 * explodes. StartWeapon swaps the damage value to the small shock amount and starts three things:
 * the damage-over-time from DotWeapon, an endless loop of shockwaves with sounds, and a delayed
 * animation. Explode puts the stored explosion damage back for one hit, then finishes the weapon.
 * Sorting changes are added to the renderers' current orders, so successive calls build on each
 * other.
 */
using UnityEngine;
using System.Collections;

public class ToasterWeapon : DotWeapon
{
    //Toaster behavior
    [SerializeField]
    private float shockIntervall = 0.5f; //DOT interval in seconds
    [SerializeField]
    private float maxShockDistance = 2.0f;
    [SerializeField]
    private float shockwaveExpandTime = 1.0f;
    [SerializeField]
    private float fishShockTime = 0.25f;
    [SerializeField]
    private float shockStartDelay = 1.5f;
    [SerializeField]
    private float shockDotDamage = 5.0f;

 
    [SerializeField]
    private ToasterShockwaveHandler shockwave;

    [Header("Sounds")]
    [SerializeField]
    private string soundGroup;
    [SerializeField]
    private string[] soundElectricVariations;


    private ToasterToastHandler toastHandler;

	private float timer;
    private Renderer[] srs;

    private bool explode;
    private Animator anim;

    private float explosionDamage;

    /// <summary>
    /// Caches the configured damageValue as the explosion damage before StartWeapon overwrites it
    /// with shockDotDamage; the first shockwave then waits shockStartDelay.
    /// </summary>
    protected override void Start()
    {
        anim = GetComponentInChildren<Animator>();
        toastHandler = anim.GetComponent<ToasterToastHandler>();
        anim.speed = 0.0f;
        srs = GetComponentsInChildren<Renderer>();
        // Adds 10 to every child renderer's order; StartWeapon later adds 20 and Explode subtracts
        // 20, leaving +10 over the prefab values after each throw.
        UpdateSortingOrder("Character", 10);

        damageOutputInterval = shockIntervall;

        timer = shockStartDelay;

        explosionDamage = damageValue;

      
        base.Start();
    }

    public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown)
    {     
        // The given throw type is ignored: the toaster always starts as HEAVY, so the shortened
        // SHORT countdown never applies to it.
        base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);
        anim.speed = 0.0f;
        UpdateSortingOrder("Fish", 20);
        damageValue = shockDotDamage;

        StartDot();
        StartCoroutine(UpdateElectorShock());
        StartCoroutine(StartAnimationWithDelay());
    }

    private IEnumerator UpdateElectorShock()
    {
        areaDamageRadius = maxShockDistance;

        while(true)
        {      
			// The first pass waits shockStartDelay (1.5 s by default); the loop has no exit and
			// runs until the coroutine is stopped.
			yield return new WaitForSeconds(timer);
			shockwave.StartWave(maxShockDistance, shockwaveExpandTime, 0.0f, fishShockTime);

			//sound for shockwave without radius
			PlaySound(
				soundGroup,
				myTransform.position,
				1f,
				1f + Random.Range(-0.05f,0.05f),
				0f,
				soundElectricVariations[Random.Range(0, soundElectricVariations.Length)]
			);

			// Each later gap is shockIntervall plus up to half a second either way; with 0.5 that
			// is 0 to 1 s.
			timer = shockIntervall + Random.Range(-0.5f, 0.5f);
        }
     
    }

    private IEnumerator StartAnimationWithDelay()
    {
        // The animation starts two seconds before detonation: a countdown of 3 gives a 1 s wait,
        // and a countdown of 2 or less starts it at once.
        float delay = detonationCountDown - 2.0f;
        if(delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        anim.speed = 1.0f;
    }

    public override void Explode()
    {
        AnimateExplosion();

        // The explosion always uses distance falloff, and damageValue holds the explosion amount
        // only for this one DealDamage call before returning to the shock value.
        damageIgnoreDistance = false;
        damageValue = explosionDamage;
        DealDamage();
        damageValue = shockDotDamage;
        anim.speed = 0.0f;
        WeaponFinished();

        UpdateSortingOrder("Character", -20);
        explosionTriggered = true;

        //SOUND
        string vari = string.Empty;
        if( explosionSoundsBelowWater != null && explosionSoundsBelowWater.Length > 0 )
        {
            if( explosionSoundsBelowWater.Length > 1 )
            {
                vari = explosionSoundsBelowWater[Random.Range( 0, explosionSoundsBelowWater.Length )];
            }
            else
            {
                vari = explosionSoundsBelowWater[0];
            }
            
            if( explosionSoundAboveWater != null )
            {
                if( WaterManager.GetGlobalCurrentWaterY( myTransform.position.x ) < myTransform.position.y )
                {
                    vari = explosionSoundAboveWater;
                }
            }

            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, myTransform.position, 1f, null, 0f, vari);
        }

    }

    /// <summary>
    /// Restores the explosion damage and the toast for a child weapon handed back through
    /// WeaponFinished.
    /// </summary>
    public override void ResetChildWeapon(Transform child)
    {
        base.ResetChildWeapon(child);
        toastHandler.ResetToast(child);
        damageValue = explosionDamage;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, maxShockDistance);
    }

    private void UpdateSortingOrder(string layerName, int indexInLayer)
    {
        for(int i = 0; i < srs.Length; i++)
        {
            srs[i].sortingLayerName = layerName;
            srs[i].sortingOrder = srs[i].sortingOrder + indexInLayer;
        }
    }
}
