/*
 * Makes a fish charge the boat when it is in range, then latch on and damage it for a fixed time.
 * StartAttack begins the chase and the underwater sound loop, and starts SearchTargetTimer, which
 * gives up if the boat is not touched in time. The first trigger contact switches to brawl mode:
 * the fish stops, the animation speeds up, the sound loop swaps to impacts and BrawlAttack times
 * the end. OnTriggerStay2D deals damage for every physics step of overlap. FinishBrawl is the
 * shared exit; it uses the running flags to stop each named coroutine and clears
 * isBehaviourActive, which ends the remaining loops.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class FishBrawlBehaviour : FishAttackBoatBehaviour
{
	/// <summary>
	/// True while SearchTargetTimer waits for the first contact; cleared on that contact or in
	/// FinishBrawl.
	/// </summary>
	private bool searchTarget=true;
	/// <summary>
	/// Set on first contact so that later trigger entries skip the brawl setup; cleared by
	/// FinishBrawl.
	/// </summary>
	private bool brawlActive;

	[SerializeField]
	private float damagePerSecond=2;
	[SerializeField]
	private float searchTargetTime=6;
	[SerializeField]
	private float attackTime=3;

	// Sound variables
	[SerializeField]
	private string soundGroup="GroupIngameSFX";
	[SerializeField]
	private string[] attackSounds;

	[SerializeField]
	private string soundGroupPrepare="GroupIngameSFX";
	[SerializeField]
	private string prepareSound=string.Empty;
	[SerializeField]
	private float prepareSoundPitch=1;
	/// <summary>
	/// Both flags act as loop conditions for their sound coroutines and tell FinishBrawl which
	/// coroutines to stop.
	/// </summary>
	private bool playingAttackSounds;

	[SerializeField]
	private string soundGroupDamage="GroupIngameSFX";
	[SerializeField]
	private string[] impactSounds;
	private bool playingImpactSounds;

	[SerializeField]
	private float attackSoundDelay=0.2f;
	[SerializeField]
	private float impactSoundDelay=0.1f;
	/// <summary>
	/// Not serialized; only SetBrawlValues can turn on animation-timed sound delays.
	/// </summary>
	private bool animBasedSoundDelay;

	[SerializeField]
	private bool damageOverTime;
	[SerializeField]
	private GameObject damageoverTimeFX;
	[SerializeField]
	private Color colorizePlayerColor;

	[SerializeField]
	private bool useCollisionStumbling=true;
	[SerializeField]
	private bool randomDelay;
	[SerializeField]
	private bool delayReductionOverTime;
	private float shortestDelaySoFar=100f;

	private bool behaviourHasBeenCancelled;

	public override bool StartBehaviour()
	{
		// Check behaviour cancelled
		if(behaviourHasBeenCancelled)
		{
			// The cancel flag makes one start attempt fail and is then consumed.
			behaviourHasBeenCancelled=false;
			return false;
		}

		// Start behaviour only if boat is in range and this behaviour is not current active
		if(!isBehaviourActive && CalriVel.Get2DDistanceSqr(boatTransform.position,myTranform.position) < (behaviourStartRadius*behaviourStartRadius))
		{
			// The range test compares squared values, avoiding a square root.
			base.StartBehaviour();
			StartAttack();
			return true;
		}
		else
		{
			return false;
		}
	}

	private void OnEnable()
	{
		behaviourHasBeenCancelled=false;
	}

	private void StartAttack()
	{
		if(behaviourHasBeenCancelled || boatController.isSinking || boatController.isSunken)
		{
			return;
		}

		fishMovement.SetMaxSpeed(behaviourMaxSpeed);
		fishMovement.CanDelecerate=false;
		fishMovement.isDestinationReachable=false;
		fishMovement.SetNewDestinationPositionAndFollow(boatTransform,0);

		anim.SetBool(animHash.fishStateBrawlBool,true);

		StartCoroutine(CheckBehaviour());

		// Play sound
		if(soundGroupPrepare!=string.Empty && prepareSound!=string.Empty)
		{
			MasterAudio.PlaySound3DAtVector3(soundGroupPrepare,transform.position,1,prepareSoundPitch,0,prepareSound);
		}

		// The flag stops a second underwater sound loop from starting if one is already running.
		if(attackSounds!=null && attackSounds.Length>0 && !playingAttackSounds)
		{
			playingAttackSounds=true;
			StartCoroutine("PlayUnderwaterBrawlSounds");
		}

		StartCoroutine("SearchTargetTimer");
	}

	private IEnumerator CheckBehaviour()
	{
		while(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			yield return null;
			if(boatController.isSinking || boatController.isSunken)
			{
				FinishBehaviour();
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(isBehaviourActive)
		{
			// Any of a cancel, a sinking or sunk boat, or a frozen fish ends the behaviour
			// instead.
			if(!behaviourHasBeenCancelled && !boatController.isSinking && !boatController.isSunken && fishState != FishController.State.FROZEN)
			{
				if(other.CompareTag("Boat"))
				{
					if(!brawlActive)
					{
						brawlActive=true;

						// Stop search target radius coroutine, only when first boat contact on brawl radius
						if(searchTarget)
						{
							searchTarget=false;
							StopCoroutine("SearchTargetTimer");
						}

						StartCoroutine(BrawlAttack());

						// Max speed 0 holds the fish at the boat. Animation speed 2 also halves
						// the animation-based sound delays, since they divide by anim.speed.
						fishMovement.SetMaxSpeed(0);
						anim.speed=2;

						// Stop underwater attack sounds
						StopCoroutine("PlayUnderwaterBrawlSounds");
						playingAttackSounds=false;
						playingImpactSounds=true;
						StartCoroutine("PlayBrawlSounds");

						// Add damage when damage over ttime is active
						if(damageOverTime)
						{
							// In damage-over-time mode, the damage is handed to the boat once, at
							// the first contact.
							boatController.DamageOverTime(damagePerSecond*Time.deltaTime,1);

							// Create player FX
							if(damageoverTimeFX!=null)
							{
								boatController.CreateSpecialPlayerFX(damageoverTimeFX,1,false);
							}

							// Change player color
							if(colorizePlayerColor!=Color.white)
							{
								boatController.ChangePlayerColor(colorizePlayerColor,1);
							}
						}
					}

					// Without damage over time, each trigger entry adds a one-off hit scaled by
					// difficultyValue; e.g. 2 per second with a 0.02 physics step at difficulty 1
					// gives 0.04.
					if(!damageOverTime)
					{
						// Collide with boat
						boatController.TakeDamage(damagePerSecond*Time.deltaTime*difficultyValue);
					}
				}
			}
			else
			{
				FinishBehaviour();
			}
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			if(!boatController.isSinking && !boatController.isSunken && fishState != FishController.State.FROZEN)
			{
				if(other.CompareTag("Boat"))
				{
					// Pacifier has no bossDamageMod applied to damage yet
					if(fishController.GetIsBossFish())
					{
						// Runs every physics step of overlap, so the per-step amounts add up to
						// about damagePerSecond each second; e.g. 2 × 0.02 × 50 steps = 2. Boss
						// fish scale the damage by bossDamageMod and other fish by
						// difficultyValue.
						boatController.OnCollideWithObstacle(damagePerSecond*Time.deltaTime*bossDamageMod,useCollisionStumbling,useCollisionStumbling,200f);
					}
					else
					{
						boatController.OnCollideWithObstacle(damagePerSecond*Time.deltaTime*difficultyValue,useCollisionStumbling,useCollisionStumbling,200f);
					}
				}
			}
			else
			{
				FinishBehaviour();
			}
		}
	}

	private IEnumerator SearchTargetTimer()
	{
		while(isBehaviourActive && !behaviourHasBeenCancelled)
		{
			searchTarget=true;
			// If no first contact arrives within searchTargetTime, the search fails and the
			// behaviour finishes; FinishBrawl then clears isBehaviourActive, which ends this loop.
			yield return new WaitForSeconds(searchTargetTime);

			// When it is still searching then finish behaviour
			if(searchTarget && !behaviourHasBeenCancelled)
			{
				FinishBehaviour();
			}
		}
	}

	private IEnumerator BrawlAttack()
	{
		// The brawl lasts attackTime seconds from the first contact.
		yield return new WaitForSeconds(attackTime);

		if(!behaviourHasBeenCancelled)
		{
			FinishBehaviour();
		}
	}

	public override void CancelBehaviour()
	{
		base.CancelBehaviour();
		fishMovement.CanDelecerate=true;
		// Passing true skips the retreat; the cancel flag is set after the shared cleanup.
		FinishBrawl(true);
		behaviourHasBeenCancelled=true;
	}

	protected override void FinishBehaviour()
	{
		base.FinishBehaviour();
		fishMovement.CanDelecerate=true;
		// Whether to skip the retreat follows the inherited isCanceled flag.
		FinishBrawl(isCanceled);
	}

	// Finished brawl and set to new position
	private void FinishBrawl(bool finishForever=false)
	{
		anim.SetBool(animHash.fishStateBrawlBool,false);

		fishMovement.SetMaxSpeed(fishMovement.GetMaxSpeed());

		// Start moving to new position
		if(!finishForever)
		{
			Vector3 newBehaviourPos;
			newBehaviourPos=myTranform.position;
			// Retreat 3 units opposite the move direction, at 1 below the living area's centre.
			if(fishMovement.FishMoveDirection == FishMovement.FishDirection.LEFT)
			{
				newBehaviourPos.x=myTranform.position.x+3;
			}
			else
			{
				newBehaviourPos.x=myTranform.position.x-3;
			}
			newBehaviourPos.y=fishMovement.GetLivingArea().center.y-1;

			fishController.SetFishState(FishController.State.NORMAL,true);

			fishMovement.CanDelecerate=true;
			fishMovement.SetNewDestinationPosition(newBehaviourPos,0.1f);
		}

		// Reset bits and bobs
		anim.speed=1;

		if(brawlActive)
		{
			StopCoroutine("BrawlAttack");
			brawlActive=false;
		}
		if(searchTarget)
		{
			StopCoroutine("SearchTargetTimer");
			searchTarget=false;
		}
		if(playingAttackSounds)
		{
			StopCoroutine("PlayUnderwaterBrawlSounds");
			playingAttackSounds=false;
		}
		if(playingImpactSounds)
		{
			StopCoroutine("PlayBrawlSounds");
			playingImpactSounds=false;
		}

		// Clearing this ends the CheckBehaviour and SearchTargetTimer loops.
		isBehaviourActive=false;
	}

	// Underwater sounds
	private IEnumerator PlayUnderwaterBrawlSounds()
	{
		int firstAnimHash=anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
		float waitingTime=0;
		float extraTime=0;
		// Marks the first sound of the loop, which gets the long initial delay.
		bool delayReductionStarted=true;
		float soundDelay=0;

		while(playingAttackSounds)
		{
			if(attackSounds.Length>0)
			{
				string randomSound=attackSounds[Random.Range(0,attackSounds.Length)];
				float randomPitch=Random.Range(0.8f,1.2f);

				// Set reduction pitch 1
				if(delayReductionOverTime)
				{
					// With delay reduction on, the pitch stays fixed at 1 instead of varying
					// between 0.8 and 1.2.
					randomPitch=1;
				}

				if(soundGroup!=string.Empty && randomSound!=string.Empty)
				{
					MasterAudio.PlaySound3DAtVector3(soundGroup,transform.position,1,randomPitch,0,randomSound);
				}

				// Continue next sound based on defined time
				if(!animBasedSoundDelay)
				{
					// The first sound waits much longer, then the delay is reduced per sound
					if(delayReductionOverTime)
					{
						if(delayReductionStarted)
						{
							// The first wait is 50 times the base delay, then each wait is 80% of
							// the last, down to the base; e.g. a base of 0.2 gives 10, 8, 6.4 and
							// so on, ending at 0.2.
							soundDelay=attackSoundDelay*50;
						}
						else
						{
							soundDelay=Mathf.Max(soundDelay*0.8f,attackSoundDelay);
						}
					}
					else
					{
						soundDelay=attackSoundDelay;
					}

					// Add random to delay
					if(randomDelay)
					{
						// The random delay replaces the value worked out above, reduction schedule
						// included.
						soundDelay=Random.Range(attackSoundDelay*0.8f,attackSoundDelay*1.2f);
					}
					yield return new WaitForSeconds(soundDelay);
					delayReductionStarted=false;
				}
				// Continue next sound when attack animation is finished
				else
				{
					// Wait until animation has started playing
					while(firstAnimHash==anim.GetCurrentAnimatorStateInfo(0).shortNameHash)
					{
						extraTime+=Time.deltaTime;
						yield return null;
					}
					// Clip length scaled by frameRate/60 and divided by anim.speed, minus the time
					// already waited; e.g. 1 s at 30 fps and speed 2 gives 0.25 s. Negative
					// results become 0.
					waitingTime=anim.GetCurrentAnimatorStateInfo(0).length*anim.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate/60/anim.speed-extraTime;
					if(waitingTime<0)
					{
						waitingTime=0;
					}
					extraTime=0;
					yield return new WaitForSeconds(waitingTime);
				}
			}
			else
			{
				// With no sounds, yields one frame per pass so the loop does not block.
				yield return null;
			}
		}
	}

	private IEnumerator PlayBrawlSounds()
	{
		float waitingTime=0;

		while(playingImpactSounds)
		{
			if(impactSounds.Length>0)
			{
				string randomSound=impactSounds[Random.Range(0,impactSounds.Length)];
				
				if(soundGroupDamage!=string.Empty && randomSound!=string.Empty)
				{
					MasterAudio.PlaySound3DAtVector3(soundGroupDamage,transform.position,1,null,0,randomSound);
				}

				// Continue next sound based on defined time
				if(!animBasedSoundDelay)
				{
					yield return new WaitForSeconds(impactSoundDelay);
				}
				// Continue next sound when attack animation is finished
				else
				{
					// Same timing rule as the underwater loop, but with no extraTime subtracted.
					waitingTime=anim.GetCurrentAnimatorStateInfo(0).length*anim.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate/60/anim.speed;
					yield return new WaitForSeconds(waitingTime);
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// underwaterSound and brawlSound must be non-null, since their Length is read. The arrays are
	/// kept as the same objects the caller passed, so the caller's later edits show up here.
	/// </summary>
	public void SetBrawlValues (float damage, bool damageOverTimeBool, GameObject damageFX, Color playerColor, float radius, float approachTimeMax, float brawlTime, float brawlSpeed, bool shakePlayer, string soundGroupName, string soundGroupPrepName, string soundGroupDmgName, string startSound, string[] underwaterSound, string[] brawlSound, float preparePitch, float underwaterSoundDelay, float brawlDelay, bool useAnimSoundDelay, bool useRandomDelay, bool delayReduction)
	{
		damagePerSecond=damage;
		behaviourStartRadius=radius;
		searchTargetTime=approachTimeMax;
		attackTime=brawlTime;
		behaviourMaxSpeed=brawlSpeed;

		soundGroup=soundGroupName;
		soundGroupPrepare=soundGroupPrepName;
		soundGroupDamage=soundGroupDmgName;
		prepareSound=startSound;

		attackSounds=new string[underwaterSound.Length];
		attackSounds=underwaterSound;

		impactSounds=new string[brawlSound.Length];
		impactSounds=brawlSound;

		useCollisionStumbling=shakePlayer;
		prepareSoundPitch=preparePitch;
		attackSoundDelay=underwaterSoundDelay;
		impactSoundDelay=brawlDelay;
		animBasedSoundDelay=useAnimSoundDelay;

		// FX
		damageOverTime=damageOverTimeBool;
		damageoverTimeFX=damageFX;
		colorizePlayerColor=playerColor;

		randomDelay=useRandomDelay;
		delayReductionOverTime=delayReduction;
	}
}
