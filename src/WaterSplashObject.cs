/*
 * Handles an object entering water: it may play a splash sound, shows water drops once the object
 * is far enough in, and switches its Rigidbody2D to underwater physics. OnSplash, given the
 * WaterManager, sets flags that Update resolves each frame. Update compares the object's height
 * against WaterManager.GetGlobalCurrentWaterY at the object's x. The drop effect fires after a
 * delay or a depth, marks the object underwater and raises EventOnEnterWater; the physics switch
 * fires at its own depth. Reset clears this state so the object can enter water again.
 */
using UnityEngine;

public class WaterSplashObject : MonoBehaviour
{
    [SerializeField]
    private SplashType splashType;
    public string[] splashSounds;
    [SerializeField]
    private float splashOffsetY;
    public bool randomSound = true;
    public float splashTriggerVelocity = 0.025f;
    [SerializeField]
    private float splashTriggerOffsetY = 0.5f;
    [SerializeField]
    private bool triggerSplashByTime;
    [SerializeField]
    private bool handleGravity = true;
    [SerializeField]
    private float gravityTriggerOffsetY = 0.5f;
    [SerializeField]
    private bool useUnderWaterDeaccelerationOnHit;
    [SerializeField]
    private float underWaterGravityScale = 0.05f;
    [SerializeField]
    private float splashTimeDiffMin = 1f;
    [SerializeField]
    private float splashTriggerDelay = 0.2f;
    [SerializeField]
    private bool waterEffectHitSurface = true;
    [SerializeField]
    public bool keepUpwardsUnderWater;
    [SerializeField]
    private float underWaterDeaccelerationMultiplier = 15f;
    [SerializeField]
    private float rotateUpwardsSpeed = 1f;
    private bool isUnderWater;
    /// <summary>
    /// This flag is cleared by every OnSplash, restored by Reset, and only read through
    /// HandleOnTriggerStay.
    /// </summary>
    private bool handleOnTriggerStay = true;
    public delegate void OnEnterWater();

	[SerializeField]
    private bool useRigidbodyDragUnderwater;
    [SerializeField]
    private float rigidbodyDragUnderwaterValue;

    public event OnEnterWater EventOnEnterWater;

	public bool IsUnderWater
	{
		get {return isUnderWater;}
	}

    public bool WaterEffectHitSurface
    {
        get { return waterEffectHitSurface; }
    }

    public bool HandleOnTriggerStay
    {
        get { return handleOnTriggerStay; }
    }

    /// <summary>
    /// The time of the last OnSplash that started a new window; calls within splashTimeDiffMin of
    /// it count as the same hit.
    /// </summary>
    private float splashTime;
    private float splashTriggerTimer;
    private bool triggerSplash;
    private bool triggerGravity;
    private WaterManager wm;
    private Rigidbody2D myRigidbody;
    private Transform myTransform;
    private bool hitWater;
    private DarkTonic.MasterAudio.PlaySoundResult splashSound;
    private bool show;
    /// <summary>
    /// The next index into splashSounds when cycling through names.
    /// </summary>
    private int soundCounter;

    public enum SplashType
    {
        SPLASH_SMALL,
        SPLASH_MEDIUM,
        SPLASH_BIG,
        SPLASH_HUGE
    }

    private void Awake()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
        myTransform = transform;
    }

    public void OnSplash(WaterManager wm)
    {
        handleOnTriggerStay = false;
        if (!hitWater)
        {
            this.wm = wm;
            triggerSplash = true;
            splashTriggerTimer = 0;
            if (handleGravity && myRigidbody != null)
            {
                triggerGravity = true;
            }

            if(useRigidbodyDragUnderwater)
            {
                myRigidbody.drag = rigidbodyDragUnderwaterValue;
            }
        }
        
        // Calls at least splashTimeDiffMin apart clear hitWater and restart the window. A call
        // inside the window plays the sound once and sets hitWater, which also blocks re-arming.
        // With the 1-second default, calls at 5.0 and 5.3 seconds stamp splashTime at 5.0, and the
        // second call plays the sound.
        if (Time.time - splashTime >= splashTimeDiffMin)
        {
            hitWater = false;
            splashTime = Time.time;
        }
        else
        {
            if (!hitWater)
            {
                PlaySplashSound();
            }
            hitWater = true;
        }
    }

    private void Update()
    {
        if (triggerSplash || triggerGravity)
        {
            // distanceY is positive when the object is below the water surface, and equals that
            // depth.
            float currentWaterY = WaterManager.GetGlobalCurrentWaterY(myTransform.position.x);
            float distanceY = currentWaterY - myTransform.position.y;
            if (triggerSplash)
            {
                show = false;
                // In time mode, the drops wait until splashTriggerDelay seconds of Update have
                // passed (0.2 seconds by default); otherwise they wait until the object is
                // splashTriggerOffsetY below the surface.
                if (triggerSplashByTime)
                {
                    splashTriggerTimer += Time.deltaTime;
                    if (splashTriggerTimer >= splashTriggerDelay)
                    {
                        show = true;
                    }
                }
                else
                {
                    if (distanceY >= splashTriggerOffsetY)
                    {
                        show = true;
                    }
                }

                if (show)
                {
                    // The drops appear at the object's x, at the water surface raised by
                    // splashOffsetY.
                    wm.ShowWaterDrops(new Vector2(myTransform.position.x, currentWaterY + splashOffsetY), splashType);
                    triggerSplash = false;
                    isUnderWater = true;
                    if(EventOnEnterWater != null)
                    {
                        EventOnEnterWater();
                    }
                }
            }
            if (triggerGravity)
            {
                if (distanceY >= gravityTriggerOffsetY)
                {
                    // Velocity is cut to a quarter, so (4, -8) becomes (1, -2), and gravity drops
                    // to underWaterGravityScale.
                    myRigidbody.velocity = new Vector2(myRigidbody.velocity.x * 0.25f, myRigidbody.velocity.y * 0.25f);
                    myRigidbody.gravityScale = underWaterGravityScale;
                    myRigidbody.angularDrag = 1.5f;
                    triggerGravity = false;
                    if (useUnderWaterDeaccelerationOnHit)
                    {
                        // The optional push uses the reduced velocity: with a y of -2 and a
                        // multiplier of 15, it adds an upward force of 30.
                        myRigidbody.AddForce(new Vector2(myRigidbody.velocity.x, -myRigidbody.velocity.y * underWaterDeaccelerationMultiplier));
                    }
                }
            }
        }

        if (keepUpwardsUnderWater && isUnderWater)
        {
            float angle = myTransform.rotation.eulerAngles.z;
            // Rotation eases back to 0 while the z angle exceeds 0.01 degrees; eulerAngles reports
            // 0 to 360, so only the upper bound can be met.
            if (angle > 0.01f || angle < -0.01f)
            {
                myRigidbody.rotation = Mathf.LerpAngle(myRigidbody.rotation, 0, Time.deltaTime * rotateUpwardsSpeed);
            }
        }
    }

    private void PlaySplashSound()
    {
        if (splashSounds != null)
        {            
            string soundName = string.Empty;
            // With several names and randomSound set, names are taken in turn, not drawn at
            // random: three names play in the order 0, 1, 2, 0. Otherwise the first name is used.
            if (splashSounds.Length > 1 && randomSound)
            {
                soundName = splashSounds[soundCounter];
                soundCounter++;
                if (soundCounter + 1 > splashSounds.Length)
                {
                    soundCounter = 0;
                }
            }
            else if(splashSounds.Length >= 1) 
            {
                soundName = splashSounds[0];
            }

            if(soundName != string.Empty)
            {
                // The sound plays in the GroupWaterSplashSFX group at the object's x and y and the
                // main camera's z, at volume 1 with no delay.
                splashSound = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupWaterSplashSFX", new Vector3(myTransform.position.x, myTransform.position.y, Camera.main.transform.position.z), 1f, null, 0f, soundName);
            } 
            else 
            { 
                splashSound = null; 
            }
        }
    }

    /// <summary>
    /// Changes the underwater gravity
    /// </summary>
    /// <param name="_gravity">New gravity value.</param>
    public void ChangeUnderwaterGravity(float _gravity)
    {
        // The new value takes effect the next time Update's gravity switch fires.
        underWaterGravityScale = _gravity;
    }

    /// <summary>
    /// Does not restore the drag, gravity scale or angular drag changed on entry, nor soundCounter.
    /// Unity also calls a method named Reset in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        wm = null;
        handleOnTriggerStay = true;
        isUnderWater = false;
        splashTime = 0;
        splashTriggerTimer = 0;
        triggerSplash = false;
        triggerGravity = false;
        hitWater = false;
        show = false;
    }
}
