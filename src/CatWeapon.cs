/*
 * Runs a thrown cat as a state machine that Unity drives from two callbacks. FixedUpdate moves the
 * cat and picks the transitions in HandleStates, and Update reacts one frame later with a particle
 * burst. The cat sinks a fixed depth, then darts between random points near where it entered the
 * water while a coroutine deals damage. It returns to that entry point and repeats until it has
 * made maxDescendings dives, then swims off screen to the left. WeaponFinished is called there,
 * and every field is reset so the object can be thrown again.
 */
using UnityEngine;
using System.Collections;
using System;
using DarkTonic.MasterAudio;

public class CatWeapon : Weapon
{
    /// <summary>
    /// The states run DROP, DROWN, RAGE, and then either DROWN again or SWIMAWAY. ChangeState shows
    /// exactly one sprite object for each state.
    /// </summary>
    public enum CatState { DROP, DROWN, RAGE, SWIMAWAY }

    [SerializeField]
	private CatState catState;

	[SerializeField]
	[Header("Cat Weapon")]
	private int maxDescendings = 3;

    [SerializeField]
    private GameObject catIdle;

    [SerializeField]
    private GameObject catDrown;

    [SerializeField]
    private GameObject catRage;

    [SerializeField]
    private GameObject catSwimAway;

	[SerializeField]
	[Range(0, 1)]
	private float ascendingSpeed = 0.03f;

	[SerializeField]
	private float rageRadius = 2f;

	[SerializeField]
	private int maxPositionChangesPerAscending = 10;

    [SerializeField]
    private ParticleSystem particlesChangeStateClouds;

    [SerializeField]
    private ParticleSystem particlesChangeStateBubbles;

    [SerializeField]
    private ParticleSystem rageParticles;

	/// <summary>
	/// Counts finished dives. RAGE compares it with maxDescendings to choose between diving again
	/// and swimming away.
	/// </summary>
	private int descendings = 0;
	private int positionChanges = 0;
	private bool exhausted = false;

	private float targetRotationZ;
	private float waterSurfaceY;

	private Vector3 diveInPosition;
	private Vector3 bottomPosition;
	private Vector3 targetPosition;
	private float lerpPosition;

    /// <summary>
    /// Holds the state that the previous Update saw, so that Update can detect a change that
    /// FixedUpdate made in between.
    /// </summary>
    private CatState tempState;

    private float changeDirectionTimer;

    private PlaySoundResult currentCatSound;
	private PlaySoundResult sfx_swim;

	protected override void Start ()
	{
		base.Start ();

		ChangeState(CatState.DROP);
		tempState = catState;
		// Cuts the base damage to a tenth, for example 50 to 5, because _DealDamage repeats it
		// every 0.1 seconds while the cat rages.
		changeDirectionTimer = 1;

        //reset damage for small cat
        damageValue = damageValue * 0.1f;
	}

	public override void StartWeapon (PlayerInputController.ThrowType type, bool startCountDown)
	{
		// The requested throw type is ignored, and the cat always starts as a HEAVY throw.
		base.StartWeapon (PlayerInputController.ThrowType.HEAVY, startCountDown);

		MasterAudio.PlaySound3DAtVector3 ("GroupWeaponSFX", myTransform.position, 1f, 1f, 0f, "sfx_special_weapon_cat_into_water");
	}

    void Update()
    {
        // ChangeState has already run in FixedUpdate, so this second call only shows the same
        // sprite again after the cloud and bubble burst. Assigning catState directly in the
        // inspector also lands here.
        if(catState != tempState)
        {
            particlesChangeStateClouds.Emit(100);
            particlesChangeStateBubbles.Emit(100);
            ChangeState(catState);
        }
        
        tempState = catState;
        
        // Only the raging cat is released from being held upright while underwater.
        if(catState == CatState.RAGE)
        {
            waterSplashObject.keepUpwardsUnderWater = false;
        }
        else
        {
            waterSplashObject.keepUpwardsUnderWater = true;
        }
    }

	private void FixedUpdate()
	{
		HandleStates ();
	}

	private void HandleStates()
	{
        switch (catState)
        {
            case CatState.DROP:
                {
                    if (waterSplashObject.IsUnderWater)
                    {
						waterSurfaceY = myTransform.position.y;
						diveInPosition = myTransform.position;
						myTransform.localScale = Vector3.one;
						ChangeState (CatState.DROWN);
                    }

                    break;
                }
            case CatState.DROWN:
                {
                    // Sinks 0.035 units per physics step, so the 2.5-unit depth takes about 72
                    // steps.
                    myRigidbody.MovePosition(myRigidbody.position + Vector2.up * -0.035f);

					// waterSurfaceY is captured only on the first splash. Later dives start from
					// diveInPosition and still sink until they are 2.5 units below that same
					// surface.
					if (Mathf.Abs (waterSurfaceY - myTransform.position.y) > 2.5f) {
						descendings++;

						bottomPosition = myTransform.position;
						// The coroutine is started by its string name so that the StopCoroutine
						// call with the same name in RAGE can end it.
						StartCoroutine ("_DealDamage");

						targetPosition = myTransform.position;
						positionChanges = 0;
						exhausted = false;

						currentCatSound = MasterAudio.PlaySound3DAtVector3 ("GroupWeaponSFX", myTransform.position, 1f, 1f, 0f, "sfx_special_weapon_cat_kills_in_water");

						ChangeState (CatState.RAGE);
					}

                    break;
                }
            case CatState.RAGE:
                {
                    // This is set again on every step of RAGE, and ChangeState puts it back to 0
                    // on any transition.
                    rageParticles.emissionRate = 50;
                    
					// The cat moves at most ascendingSpeed per physics step toward the current
					// target.
					myRigidbody.MovePosition((Vector2.MoveTowards (myRigidbody.position, targetPosition, ascendingSpeed)));

					if (Vector3.Distance (myTransform.position, targetPosition) < ascendingSpeed * 2) {
						if (!exhausted) {
							//Select a new target
							while (Vector3.Distance (myTransform.position, targetPosition) <= ascendingSpeed * 3) {
								// The target is a random point up to rageRadius to either side of
								// the entry point and 0 to 2 units below it. It is redrawn until
								// it lies more than 3 times ascendingSpeed away, so the next step
								// cannot already count as reaching it.
								targetPosition = new Vector2 (diveInPosition.x + UnityEngine.Random.Range (-rageRadius, rageRadius), diveInPosition.y + UnityEngine.Random.Range (-2f, 0f));
							}

							SetAngle ();
							positionChanges++;
						} else {
							//back to the start or go to next ascending
							StopCoroutine ("_DealDamage");
							
							if(currentCatSound != null)
							{
								currentCatSound.ActingVariation.Stop(false);
							}

							// With maxDescendings set to 3, the first and second returns start
							// another dive, and the third sends the cat away.
							if (descendings < maxDescendings) {
								ChangeState (CatState.DROWN);
							} 
							else {
								if(currentCatSound != null)
								{
									currentCatSound.ActingVariation.Stop(false);
								}

								sfx_swim = MasterAudio.PlaySound3DAtVector3 ("GroupWeaponSFX", myTransform.position, 1f, 1f, 0f, "sfx_special_weapon_cat_swims");

								ChangeState (CatState.SWIMAWAY);
							}
						}
					}

					// After the set number of random targets, the last target is the entry point.
					// Reaching it while exhausted then triggers the branch above.
					if (positionChanges >= maxPositionChangesPerAscending) {
						targetPosition = diveInPosition;
						SetAngle ();
						exhausted = true;
					}

                    break;
                }
            case CatState.SWIMAWAY:
                {
					myRigidbody.isKinematic = true; //stop gliding into the water again

					myRigidbody.MovePosition(myRigidbody.position + Vector2.right * -0.03f);

                    // The cat is finished only once it is 2 units past the camera's left edge.
                    if (myTransform.position.x < ScreenInfo.cameraLeft - 2f)
                    {
						if(sfx_swim != null) {
							sfx_swim.ActingVariation.FadeOutNow();
						}

                        WeaponFinished();
                        ChangeState(CatState.DROP);
                        // Syncing tempState keeps the next Update from firing a cloud and bubble
                        // burst for this reset to DROP.
                        tempState = catState;
                        changeDirectionTimer = 1;
                        descendings = 0;
                        positionChanges = 0;
                        diveInPosition = Vector3.zero;
                        bottomPosition = Vector3.zero;
                        targetPosition = Vector3.zero;
                        targetRotationZ = 0f;
                        waterSurfaceY = 0f;
                    }

                    break;
                }
        }
    }

	public void ChangeState(CatState newState)
	{
		catState = newState;
        rageParticles.emissionRate = 0;
        DeactivateSpriteObjects();

		switch (catState) {
		case CatState.DROP:
            catIdle.SetActive(true);
				break;
			case CatState.DROWN:
			catDrown.SetActive(true);
				break;
			case CatState.RAGE:
			catRage.SetActive(true);
				break;
			case CatState.SWIMAWAY:
			catSwimAway.SetActive(true);
				break;
		}

	}

    private void DeactivateSpriteObjects()
    {
        catIdle.SetActive(false);
        catDrown.SetActive(false);
        catRage.SetActive(false);
        catSwimAway.SetActive(false);
    }

	private void SetAngle()
	{
		float angle = Vector3.Angle (myTransform.position, targetPosition);
		myRigidbody.rotation = angle + 90;
	}

	/// <summary>
	/// Deals damage every 0.1 seconds until RAGE stops it by name.
	/// </summary>
	private IEnumerator _DealDamage()
	{
		while (true) {
			DealDamage ();
			
			yield return new WaitForSeconds(0.1f);
		}
	}

}
