/*
 * Drives a destructible ground obstacle that stays dormant until the camera sees it, then
 * repeatedly fires one reusable shot at the boat. Start caches components, freezes animator and
 * collider and builds the hidden shot child; OnBecameVisible wakes them and starts CheckShooting,
 * which calls StartShooting when no shot is pending. The flags isShotPreparing and isShooting
 * block new shots until the bullet is gone. Damage lowers the inherited currentHealth, and
 * reaching zero runs OnDestroyObject, which sets destroyed and stops both coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ObstacleGroundController : DestroyableByPlayer
{
    #region Filed Region
    #region Public/Inspector + Const Field
    [SerializeField]
    private GameObject healthbar			= null;
    /// <summary>
    /// Full health; UpdateHealthbar divides currentHealth by it to get the bar fraction.
    /// </summary>
    [SerializeField]
    private float health						= 1.0f;
    [SerializeField]
    private GameObject obstacleFacingObject = null;
    [SerializeField]
    private GameObject obstacleShotPrefab	= null;
    [SerializeField]
    private float shotDamage				= 1.0f;
    [SerializeField]
    private float shotSpeed					= 1.0f;
    [SerializeField]
    private float shotLifeTime				= 3.0f;
    [SerializeField]
    private float shotStartDelay			= 0.25f;
    /// <summary>
    /// Polling interval of CheckShooting in seconds; a new shot still waits until the previous one
    /// has finished.
    /// </summary>
    [SerializeField]
    private float shotRatio					= 0.25f;
    /// <summary>
    /// Local position of the shot child at creation and the muzzle offset passed to ShootBullet,
    /// with x mirrored when firing right.
    /// </summary>
    [SerializeField]
    private Vector3 shotOffset				= Vector3.zero;
    [SerializeField]
    private string soundGroup				= "GroupIngameSFX";
    [SerializeField]
    private string shotSound				= "SFX_Shark_Attacks";
    [SerializeField]
    private string shotImpactSound			= "SFX_Crate_Wood_Explosion";
    #endregion

    #region Private Field
	private bool destroyed									= false;
	private ProgressBar hBar								= null;
	private Rigidbody2D myRigidbody2D						= null;
    private Collider2D myCollider2D                         = null;
    private Animator obstacleAnimator                       = null;
    private bool hasBecomeVisible                           = false;

    protected AnimationHashIDs animHash                     = null;
    private GameObject shotInstance 						= null;
	private Transform boatTransform							= null;
    private FishShot shotController                         = null;
    private bool isShooting                                 = false;
    private bool isShotPreparing                            = false;

    private Vector3 targetPos                               = Vector3.zero;
    private FishMovement.FishDirection targetDirection      = FishMovement.FishDirection.RIGHT;
    /// <summary>
    /// Starts true so the first OnBecameVisible wakes the obstacle; set again only when it leaves
    /// below or to the side.
    /// </summary>
    private bool isOffscreen                                = true;
    private Vector3 directionalScale						= Vector3.one;
    #endregion
    #endregion

    #region Start/Init/Update/Reset Region
    // Use this for initialization
    private void Start ()
	{
		if (healthbar != null)
		{
		    hBar = healthbar.GetComponent<ProgressBar>();
		    UpdateHealthbar();
		    hBar.SetBarColor(Color.green);
		}

		myRigidbody2D = GetComponent<Rigidbody2D>();
        myCollider2D = GetComponent<Collider2D>();
        currentHealth = health;
        

        if (hBar != null)
        {
            UpdateHealthbar();
            hBar.SetBarColor(Color.green);
        }

        destroyed = false;

        // The collider stays off until the obstacle becomes visible, so it cannot be hit while
        // offscreen.
        if(myCollider2D != null)
        {
            myCollider2D.enabled = false;
        }
        animHash                = AnimationHashIDs.SharedInstance();
        obstacleAnimator        = GetComponentInChildren<Animator>();
        if (obstacleAnimator != null)
        {
            // Frozen and disabled so the appearing animation starts only when the obstacle is
            // first seen.
            obstacleAnimator.speed  = 0.0f;
            obstacleAnimator.enabled= false;
        }
        if (obstacleShotPrefab != null)
        {
            // One shot object is created per obstacle and reused for every shot, so only one shot
            // can be in flight at a time.
            shotInstance            = Instantiate(obstacleShotPrefab) as GameObject;
            shotInstance.transform.parent = gameObject.transform;
            shotInstance.name       = "ShotInstance";
            shotInstance.transform.localPosition = shotOffset;
            shotInstance.transform.localScale = Vector3.one;
            shotController          = shotInstance.GetComponent<FishShot>();
            shotInstance.SetActive  (false);
        }

        boatTransform = LevelController.instance.boatController.transform;
    }

    #region Visibility Events
    private void OnBecameVisible()
    {
        // Runs only after the obstacle was counted as offscreen, so repeated visibility events do
        // not restart the coroutine.
        if(!destroyed && isOffscreen)
        {
            hasBecomeVisible                = true;
            if(obstacleAnimator != null)
            {
                obstacleAnimator.enabled    	= true;
                obstacleAnimator.speed      	= 1.0f;
                obstacleAnimator.SetTrigger(animHash.obstacleAppearing);
            }
            if(myCollider2D != null)
            {
                myCollider2D.enabled            = true;
            }

            isOffscreen = false;
            // Started by name so that StopCoroutine with the same string can stop it later.
            StartCoroutine("CheckShooting");
        }
    }

    private void OnBecameInvisible()
    {
        if(!destroyed)
        {
            // Leaving through the top does not count: the obstacle must sink more than 2 units
            // below the camera bottom or pass a side edge before it sleeps.
            if (transform.position.y + 2.0f < ScreenInfo.cameraBottom || 
                transform.position.x > ScreenInfo.cameraRight || transform.position.x < ScreenInfo.cameraLeft)
            {
                hasBecomeVisible            = false;
                if (obstacleAnimator != null)
                {
                    obstacleAnimator.SetTrigger(animHash.obstacleDying);
                }
                if (myCollider2D != null)
                {
                    myCollider2D.enabled        = false;
                }

                StopCoroutine("CheckShooting");
                if (isShooting || isShotPreparing)
                {
                    StopCoroutine("ShootAtTarget");
                    isShotPreparing = false;
                    isShooting      = false;
                }
                isOffscreen = true;
            }
        }
    }
    #endregion
    #endregion

    #region Private Methods
    public void UpdateHealthbar()
    {
		if (hBar != null)
		{
			hBar.SetProgress(currentHealth / health);
		}
    }

	private void OnDestroyObject()
	{
        destroyed = true;
		if (myCollider2D != null)
		{
			// The rigidbody is frozen only inside the collider check, so an obstacle without a
			// collider keeps its physics.
			if (myRigidbody2D != null)
			{
				myRigidbody2D.gravityScale	= 0.0f;
                myRigidbody2D.isKinematic   = true;
			}
            myCollider2D.enabled        = false;
		}
        if (hBar != null)
        {
            hBar.HideProgressBar();
        }
        if (obstacleAnimator != null)
        {
            obstacleAnimator.SetTrigger(animHash.obstacleDying);
        }

        StopCoroutine("CheckShooting");
        if (isShooting || isShotPreparing)
        {
            StopCoroutine("ShootAtTarget");
        }
    }
    #endregion

    #region Protected Methods
    public override void ReceiveDamage(float damage)
    {
		// Negative damage and hits after destruction are ignored; zero damage lowers nothing but
		// still refreshes the bar.
		if (damage < 0.0f || destroyed)
            return;

        if (damage > 0.0f)
		{
            currentHealth -= damage;
		}
		// Example: health 1 and damage 0.4 leave 0.6 with the bar at 60%; another 0.7 gives -0.1
		// and destroys the obstacle.
		if(currentHealth <= 0.0f && !destroyed)
        {
            OnDestroyObject();
        }
        else
        {
            UpdateHealthbar();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only calls Explode on a qualifying weapon; health is not changed here.
        if (other.CompareTag("Weapon"))
        {
            Weapon weapon = other.GetComponent<Weapon>();
            if (weapon != null)
            {
                if(weapon.GetCanDamageObstacles)
                {
                    weapon.Explode();
                }
            }
        }
    }
    #endregion

    #region Attack
    private void StartShooting()
    {
        if (obstacleAnimator != null)
        {
            obstacleAnimator.SetTrigger(animHash.obstacleAction);
        }

        // Captured once per shot, so the shot aims where the boat was, not where it moves.
        targetPos = boatTransform.position;
        // A boat to the left keeps the facing scale x at 1, a boat to the right mirrors it to -1.
        if (targetPos.x < transform.position.x)
        {
            targetDirection = FishMovement.FishDirection.LEFT;

            directionalScale.x = 1.0f;
        }
        else
        {
            targetDirection = FishMovement.FishDirection.RIGHT;

            directionalScale.x = -1.0f;
        }
        if(obstacleFacingObject != null)
        {
            obstacleFacingObject.transform.localScale = directionalScale;
        }

        StartCoroutine("ShootAtTarget");
    }

	private IEnumerator ShootAtTarget()
	{
        bool shotIsStillAlive   = false;
        // Set before the delay so CheckShooting does not start a second shot during the wait.
        isShotPreparing         = true;

        yield return new WaitForSeconds(shotStartDelay);

        if (!destroyed)
        {
            float deltaAngle;
            // Angle of the vector from the target to the muzzle height, converted from radians to
            // degrees; a target level to the left gives 0.
            float targetAngle = Mathf.Atan2((new Vector3(transform.position.x, transform.position.y + shotOffset.y, 0.0f) - targetPos).y, (new Vector3(transform.position.x, transform.position.y + shotOffset.y, 0.0f) - targetPos).x) * 57.29578f;
            if(targetDirection == FishMovement.FishDirection.RIGHT && targetAngle != 0.0f)
            {
                // Moves the angle into the mirrored right-facing frame: a target level to the
                // right gives 180, which becomes 0.
                targetAngle -= 180.0f;
            }

            shotInstance.SetActive(true);
            // The child sits at the obstacle origin; the offset is handed to ShootBullet instead.
            shotInstance.transform.localPosition = Vector3.zero;

            // DeltaAngle gives the shortest signed turn, and using the full delta as step makes
            // MoveTowardsAngle snap in one call; example: current 350, target 10 gives delta 20
            // and target 370.
            deltaAngle = Mathf.DeltaAngle(shotInstance.transform.localEulerAngles.z, targetAngle);

            targetAngle = deltaAngle + shotInstance.transform.localEulerAngles.z;

            deltaAngle = Mathf.Abs(deltaAngle);

            Vector3 localAngle = shotInstance.transform.localEulerAngles;
            if (localAngle.z != targetAngle)
            {
                localAngle.z = Mathf.MoveTowardsAngle(shotInstance.transform.localEulerAngles.z, targetAngle, deltaAngle);
                shotInstance.transform.localEulerAngles = localAngle;
            }

            Vector3 newShotOffset = shotOffset;
            if (targetDirection == FishMovement.FishDirection.LEFT)
            {
                shotInstance.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }
            else
            {
                // Firing right mirrors the offset horizontally to match the flipped facing.
                newShotOffset = new Vector3(-shotOffset.x, shotOffset.y, shotOffset.z);
                shotInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            if (soundGroup != string.Empty && shotSound != string.Empty)
            {
                MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1.0f, null, 0, shotSound);
            }

            shotController.ShootBullet(shotDamage, targetPos, shotSpeed, shotLifeTime, false, targetDirection, newShotOffset, shotImpactSound, soundGroup);
            isShooting = true;

            // After one second the shot is polled every 0.1 seconds until it is inactive; only
            // then are both flags cleared.
            yield return new WaitForSeconds(1.0f);

            if (shotController.GetShotActive())
                shotIsStillAlive = true;

            while (shotIsStillAlive)
            {
                yield return new WaitForSeconds(0.1f);

                if (!shotController.GetShotActive())
                    shotIsStillAlive = false;
            }
        }
        isShotPreparing = false;
        isShooting      = false;
    }

    private IEnumerator CheckShooting()
    {
        while(!destroyed && !isOffscreen)
        {
            yield return new WaitForSeconds(shotRatio);
            // A shot starts only when none is being prepared or in flight.
            if(!isShooting & !destroyed && !isShotPreparing)
                StartShooting();
        }
    }
    #endregion
}
