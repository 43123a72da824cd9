/*
 * Animates a tripod-mounted machine gun that sweeps between facing left and right and fires while
 * its barrel spins fast enough. Each frame Update eases the tripod legs, barrel speed, yaw and
 * tilt toward their targets. It maps the yaw to one of five facing bands that set the sprite and
 * effect rotations. It switches muzzle flash, tracer, shell ejection, smoke, sound and the
 * weapon's canFireBullets flag on and off around minBarrelSpeedForShooting. The targets come from
 * orientationSets, applied in turn by HandleTargetOrientationSets once startShooting is set, and
 * the last set either loops or makes the weapon explode.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MGHandler : MonoBehaviour
{
    //SPRITES
    [HeaderAttribute("WeaponScript")]
    [SerializeField]
    private GunWeapon weapon;
    [HeaderAttribute("Tripod")]
    [SerializeField]
    private Transform tripodLeft;
    [SerializeField]
    private Transform tripodRight;
    [Range(0f, 30f)]
    [SerializeField]
    private float tripodAngle;



    // GUN
    [HeaderAttribute("Gun")]
    [SerializeField]
    private Transform gunTransform;
    public enum GunDirection
    {
        LEFT,
        RIGHT
    }
    [SerializeField]
    [Range(0, 1)]
    private GunDirection gunDirection;
    [SerializeField]
    [Range(0, 180)]
    private float gunTargetAngleY;
    [SerializeField]
    [Range(-5, 20)]
    private float gunTargetAngleZ;
    [SerializeField]
    [Range(0, 20)]
    private float barrelTargetRotationSpeed;
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private Transform gunBarrelEndTransform;

    private enum direction
    {
        LEFT, HALFLEFT, CENTER, HALFRIGHT, RIGHT
    }
    private direction dir;
    [SerializeField]
    private Sprite sprLeft, sprLeft_1;
    [SerializeField]
    private Sprite sprHLeft;
    [SerializeField]
    private Sprite sprCenter;
    [SerializeField]
    private Sprite sprHRight;
    [SerializeField]
    private Sprite sprRight, sprRight_1;
    private Sprite curSprLeft;                 // the current sprites. We need this to decide which one to display, depending on orientation
    private Sprite curSprRight;
    private float barrelRotation;
    private float virtualRotationX;
    private float virtualRotationZ;
    private float barrelSpeed;

    private float angleY;
    private float angleZ;
    private PlaySoundResult sfx;

    [HeaderAttribute("Bullets")]
    [SerializeField]
    private LineRenderer bulletFX;
    [SerializeField]
    private float bulletInterval;
    [SerializeField]
    private GameObject muzzleFlash;
    [SerializeField]
    private ParticleSystem shellFX;
    [SerializeField]
    private GameObject smokeFX;
    private bool hasFired;
    [SerializeField]
    private float rotationSpeedMod = 1f;
    [SerializeField]
    private float angleYSpeedMod = 1f;
    [SerializeField]
    private float angleZSpeedMod = 1f;
    [RangeAttribute(2f, 20f)]
    [SerializeField]
    private float minBarrelSpeedForShooting = 12f;
    private float timer;
    private Vector3 shellFXStartRotation;

    [Header("Targets")]
    [SerializeField]
    private bool loopSets;
    [SerializeField]
    private MGTargetOrientation[] orientationSets;

    /// <summary>
    /// One step of the firing script: the direction to face, the tilt target, the barrel speed
    /// target, and dwelltime, which is the wait before this step is applied.
    /// </summary>
    [System.Serializable]
    private class MGTargetOrientation
    {
        [SerializeField]
        public GunDirection direction;
        [SerializeField]
        [Range(-25, 30)]
        public float height;
        [Range(0, 20)]
        [SerializeField]
        public float barrelSpeed;
        [SerializeField]
        public float dwelltime;
    }

    [HeaderAttribute("Sounds")]
    [SerializeField]
    private string soundGroup;
    [SerializeField]
    private string soundFiring;
    [SerializeField]
    private string soundFiringLoop;
    PlaySoundResult sfxFireingLoop;

    private bool soundIsPlaying = false;                // playing loop, or beginning-sfx

    private Vector3 gunPosition;
    private bool canCreateBulletholes = false;

    private AchievementBulletRain aBulletRain;
    private Transform shellFXTransform, myTransform;

    private float orientationTimer;
    private int currentOrientationSet;
    [SerializeField]
    private bool startShooting;
    int playDirection = 1;

    void Awake()
    {
        shellFXTransform = shellFX.transform;
        myTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        tripodAngle = 30;
        gunPosition = gunTransform.localPosition;
        shellFXStartRotation = shellFXTransform.localRotation.eulerAngles;
        // The bullet rain achievement is tracked only for a minigun; for other weapons aBulletRain
        // stays null and Update skips the calls to it.
        if (weapon is MinigunWeapon)
            aBulletRain = Singleton<GlobalSocialGamingManager>.SharedInstance().GetAchievement(Achievement.AchievementType.ACHIEVEMENT_BULLET_RAIN) as AchievementBulletRain;
    }

    void Update()
    {
        // Each frame the legs move a Time.deltaTime fraction of the way toward their target, so a
        // new tripodAngle splays them gradually; the left leg is mirrored by a 180 degree turn
        // about Y.
        tripodLeft.localRotation = Quaternion.Lerp(tripodLeft.localRotation, Quaternion.Euler(Vector3.back * tripodAngle + Vector3.up * 180), Time.deltaTime);
        tripodRight.localRotation = Quaternion.Lerp(tripodRight.localRotation, Quaternion.Euler(Vector3.back * tripodAngle), Time.deltaTime);


        if (gunDirection == GunDirection.LEFT)
        {
            gunTargetAngleY = 0;
        }
        if (gunDirection == GunDirection.RIGHT)
        {
            gunTargetAngleY = 180;
        }



        // Yaw bands: below 60 faces left, up to 80 half left, up to 100 toward the camera, up to
        // 120 half right, and above that right. Easing between 0 and 180, angleY crosses every
        // band in order.
        if (angleY >= 0 && angleY < 60)
        {
            dir = direction.LEFT;
        }
        else if (angleY <= 80)
        {
            dir = direction.HALFLEFT;
        }
        else if (angleY <= 100)
        {
            dir = direction.CENTER;
        }
        else if (angleY <= 120)
        {
            dir = direction.HALFRIGHT;
        }
        else
        {
            dir = direction.RIGHT;
        }

        UpdateGunSpriteDirection();

        // The tilt is scaled by the facing: full when facing left, reversed when facing right, 0.3
        // either way for the half facings, and none toward the camera.
        gunTransform.localRotation = Quaternion.Euler(Vector3.back * angleZ * virtualRotationZ);
        gunBarrelEndTransform.localRotation = Quaternion.Euler(Vector3.up * virtualRotationX);
        shellFXTransform.localRotation = Quaternion.Euler(shellFXStartRotation + Vector3.up * virtualRotationX);



        // barrelRotation counts from 0 to 2 at barrelSpeed per second and wraps; the first half
        // shows the base side sprite and the second half the _1 sprite. At barrelSpeed 12, one
        // cycle takes about 0.17 seconds.
        barrelRotation += Time.deltaTime * barrelSpeed;

        if (barrelRotation >= 2)
        {
            barrelRotation = 0;
        }

        if (barrelRotation < 1)
        {
            curSprLeft = sprLeft;
            curSprRight = sprRight;
        }
        else
        {
            curSprLeft = sprLeft_1;
            curSprRight = sprRight_1;
        }

        timer += Time.deltaTime;

        // One shot every 1/barrelSpeed seconds, so a speed of 12 gives about 0.083 seconds; zero
        // speed yields 0 rather than dividing by zero.
        if (barrelSpeed > 0)
        {
            bulletInterval = 1 / barrelSpeed;
        }
        else
        {
            bulletInterval = 0;
        }


        // While above the threshold, every frame keeps the flash, shell emission and weapon firing
        // on, but soundIsPlaying lets the loop sound start only once per burst.
        if (barrelSpeed > minBarrelSpeedForShooting)
        {

            if (!soundIsPlaying)
            {
                // Without a group or loop name no sound starts and sfx stays null, which the stop
                // branch checks before stopping it.
                if (soundGroup != string.Empty && soundFiringLoop != string.Empty)
                {
                    sfx = MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1, 1f, 0, soundFiringLoop);
                }
                else
                {
                    sfx = null;
                }

                soundIsPlaying = true;
            }

            smokeFX.SetActive(false);
            hasFired = true;
            muzzleFlash.SetActive(true);
            weapon.canFireBullets = true;

            if (aBulletRain != null)
                aBulletRain.SetMiniGunActive(true);

            shellFX.emissionRate = barrelSpeed;

            // In the second half of each bullet interval the tracer shows and the gun is pushed
            // 0.025 along its right axis as recoil; in the first half it sits at rest.
            if (timer > bulletInterval * 0.5f)
            {
                bulletFX.enabled = true;

                gunTransform.localPosition = gunPosition + gunTransform.right * 0.025f;
            }
            else
            {
                bulletFX.enabled = false;

                gunTransform.localPosition = gunPosition;
            }

            // Each interval re-randomises the tracer: it starts near the muzzle with a small
            // jitter and ends 8 units to the local left at a random height.
            if (timer > bulletInterval)
            {
                timer = 0;
                bulletFX.SetPosition(0, Vector3.left * 0 - Vector3.right * Random.Range(-0.2f, 0.4f) + Vector3.up * Random.Range(-0.1f, 0));
                bulletFX.SetPosition(1, Vector3.left * 8 + Vector3.up * Random.Range(-0.2f, 0.4f));

            }

        }
        else if (hasFired)
        {

            // This branch runs once per burst, after the barrel drops below the threshold, because
            // hasFired is cleared at its end; the end sound plays only if a loop sound was
            // started.
            if (soundIsPlaying && sfx != null)
            {
                sfx.ActingVariation.Stop(false);

                if (soundGroup != string.Empty)
                {
                    MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1, null, 0, "sfx_special_weapon_minigun_firing_end");
                }

                soundIsPlaying = false;
            }

            bulletFX.enabled = false;
            muzzleFlash.SetActive(false);
            weapon.canFireBullets = false;

            if (aBulletRain != null)
                aBulletRain.SetMiniGunActive(false);

            shellFX.emissionRate = 0;
            smokeFX.SetActive(true);

            hasFired = false;
        }




        // This is a dirty hack to keep the minigun shooting after it has recoiled
        if (weapon.gameObject.GetComponent<Rigidbody2D>().velocity.y == 0)
        {
            startShooting = true;
        }



        // Each value moves a fraction of the way to its target every frame. The barrel therefore
        // has to cross minBarrelSpeedForShooting on its way, and a target at or below it never
        // starts firing from a slower spin.
        barrelSpeed = Mathf.Lerp(barrelSpeed, barrelTargetRotationSpeed, Time.deltaTime * rotationSpeedMod);
        angleY = Mathf.Lerp(angleY, gunTargetAngleY, Time.deltaTime * angleYSpeedMod);
        angleZ = Mathf.Lerp(angleZ, gunTargetAngleZ, Time.deltaTime * angleZSpeedMod);

        HandleTargetOrientationSets();

    }

    void HandleTargetOrientationSets()
    {
        // While shooting, each set waits its own dwelltime before it is applied. Set 0 is forced
        // due, so it is applied on the first shooting frame and again at once whenever a loop
        // wraps back to it.
        if (startShooting == true)
        {
            if (currentOrientationSet == 0)
                orientationTimer = orientationSets[0].dwelltime;                // quick start


            orientationTimer += Time.deltaTime;

            if (orientationTimer >= orientationSets[currentOrientationSet].dwelltime)
            {
                orientationTimer = 0;

                gunDirection = orientationSets[currentOrientationSet].direction;
                gunTargetAngleZ = orientationSets[currentOrientationSet].height;
                barrelTargetRotationSpeed = orientationSets[currentOrientationSet].barrelSpeed;
                currentOrientationSet++;

                // Past the last set, looping starts again at set 0; otherwise the index stays on
                // the last set and the weapon is told to explode.
                if (currentOrientationSet == orientationSets.Length)
                {
                    if (loopSets)
                    {
                        currentOrientationSet = 0;
                    }
                    else
                    {
                        currentOrientationSet = orientationSets.Length - 1;
                        weapon.Explode();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the sprite and the virtual rotations that Update applies for the current band. The side
    /// facings use the animated barrel sprites, the half facings arm bullet holes and the center
    /// facing tries to spawn them.
    /// </summary>
    private void UpdateGunSpriteDirection()
    {

        switch (dir)
        {
            case direction.LEFT:
                sr.sprite = curSprLeft;

                virtualRotationX = 0;
                virtualRotationZ = 1;

                break;

            case direction.HALFLEFT:
                sr.sprite = sprHLeft;

                virtualRotationX = -55;
                virtualRotationZ = 0.3f;

                canCreateBulletholes = true;

                break;

            case direction.CENTER:
                sr.sprite = sprCenter;

                virtualRotationX = -90;
                virtualRotationZ = 0;

                CreateBulletHoles();

                break;

            case direction.HALFRIGHT:
                sr.sprite = sprHRight;

                virtualRotationX = -125;
                virtualRotationZ = -0.3f;

                canCreateBulletholes = true;

                break;

            case direction.RIGHT:
                sr.sprite = curSprRight;

                virtualRotationX = 180;
                virtualRotationZ = -1;

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Spawns the weapon's fullscreen bullet effect, passing the current gunDirection, when the gun
    /// faces the camera while firing and lies inside the camera's horizontal bounds. Spawning
    /// clears canCreateBulletholes, and only a half facing sets it again, so the effect appears at
    /// most once per sweep through the center.
    /// </summary>
    private void CreateBulletHoles()
    {
        if (weapon.fullscreenFX != null)
        {
            if (barrelSpeed > minBarrelSpeedForShooting && canCreateBulletholes)
            {
                if (myTransform.position.x > ScreenInfo.cameraLeft && myTransform.position.x < ScreenInfo.cameraRight)
                {
                    canCreateBulletholes = false;
                    GameObject fs = Instantiate(weapon.fullscreenFX) as GameObject;

                    fs.GetComponent<FullscreenFXBullets>().direction = gunDirection;

                }
            }
        }


    }

    public void SetTripodAngle(float _angle)
    {
        tripodAngle = _angle;
    }

    /// <summary>
    /// Restores the left-facing start state, with the tripod snapped to 30 degrees instead of
    /// eased, the script back at its first set, and shooting off until the rigidbody check sets
    /// startShooting again.
    /// </summary>
    public void ResetGun()
    {
        tripodAngle = 30;
        startShooting = false;
        barrelRotation = 0;
        currentOrientationSet = 0;
        tripodLeft.localRotation = Quaternion.Euler(Vector3.back * tripodAngle + Vector3.up * 180);
        tripodRight.localRotation = Quaternion.Euler(Vector3.back * tripodAngle);
        smokeFX.SetActive(false);
        angleY = 0;
        dir = direction.LEFT;
        UpdateGunSpriteDirection();
    }
}
