/*
 * Forwards animator events to the character and weapon controllers and runs the throw timing. A
 * throw state passed to SetAnimState starts one CheckThrowUpdate coroutine. That coroutine polls
 * animatedEventCounter each frame and fires release and re-arm callbacks as the counter passes 1
 * and 2. It ends when the counter wraps back, stalls for a second, or a stumble clears
 * throwCheckRunning, and then marks the character ready to throw.
 */
using UnityEngine;
using System.Collections;

public class CharAnimationEventHandler : MonoBehaviour
{
	public enum MecanimAnimationState
	{
		NONE = 0,
		THROW_DEFAULT,
		THROW_HEAVY,
		STUMBLE
		// START EDITING HERE, DON'T CHANGE THE VALUES ABOVE !
	}
	
	CharController			charController			= null;
	WeaponController 		weaponController		= null;
	
	[SerializeField]
	float 					animatedEventCounter	= 0.0f;
	MecanimAnimationState	animState				= MecanimAnimationState.NONE;
	
	bool throwCheckRunning = false;
	
	void Start()
	{
		charController		= GetComponentInParent<CharController>();
		weaponController 	= GetComponentInParent<WeaponController>();
	}

	public float GetAnimatedEventCounter()
	{
		return(animatedEventCounter);
	}

	public void SetAnimState(MecanimAnimationState state)
	{
		animState = state;
		
		switch(animState)
		{
			case MecanimAnimationState.THROW_DEFAULT:
			case MecanimAnimationState.THROW_HEAVY:
				StartThrowCheck();
				break;
			case MecanimAnimationState.STUMBLE:
				// Ends the running check at its next loop pass. The weapon reset after the loop
				// still runs.
				throwCheckRunning = false;
				break;
		}
	}
	
	/*
	* Animation Events
	*/
	
	void AnimationEventHideWeapon()
	{
		weaponController.SetWeaponVisible(false);
	}
	
	void AnimationEventShowWeapon()
	{
		weaponController.SetWeaponVisible(true);
	}

	void AnimationEventFinsihJump()
	{
		charController.FinishJumpAnimation();
	}

	void AnimationEventSuperPowerFinished()
	{
		charController.FinishSuperPowerAnimation();
	}

	void AnimationEventPlaySound()
	{
		charController.CheckIdleSound();
	}
	
	void StartThrowCheck()
	{
		// A throw requested during a running check does not start a second coroutine; the running
		// one reads animState afresh each frame.
		if (!throwCheckRunning)
		{
			throwCheckRunning = true;
			StartCoroutine(CheckThrowUpdate());
		}
	}
	
	IEnumerator CheckThrowUpdate()
	{
		float notChangingEventCounter = 0.0f;
		float lastEventCounter 		= -1.0f;
		bool firstEventFinished 	= false;
		bool secondEventFinished 	= false;
		
		// Captured once, so the wrap-around step uses the starting state while the event branches
		// use the current one.
		MecanimAnimationState lastAnimState = animState;
		
		animatedEventCounter = 0.0f;
		
		while (throwCheckRunning)
		{
			// Only one event fires per frame. If the counter jumps from 0.5 to 2.1, the first
			// event fires this frame and the second fires on the next.
			if (animatedEventCounter >= 1.0f && !firstEventFinished)
			{
				firstEventFinished = true;
				
				if (animState == MecanimAnimationState.THROW_DEFAULT)
				{
					charController.OnWeaponRelease();
				}
				else if (animState == MecanimAnimationState.THROW_HEAVY)
				{
					charController.OnCreateSpecialWeapon();
				}
				else
				{
					// Clearing the flag makes the code after the loop skip OnCreateWeapon(false).
					throwCheckRunning = false;
					firstEventFinished = false;
				}
			}
			else if (animatedEventCounter >= 2.0f && !secondEventFinished)
			{
				if (animState == MecanimAnimationState.THROW_DEFAULT)
				{
					charController.OnCreateWeapon(true);
				}
				else if (animState == MecanimAnimationState.THROW_HEAVY)
				{
					charController.OnSpecialWeaponRelease();
				}
				else
				{
					Debug.LogWarning("firstEventFinished = " + firstEventFinished + ", secondEventFinished = " + secondEventFinished + ", animState " + animState);
					throwCheckRunning = false;
				}
				
				secondEventFinished = true;
			}
			// A drop below 0.5 means the counter restarted. A second event that was still missed
			// is fired here before the throw ends.
			if (lastEventCounter > animatedEventCounter		// Last Frame was event two (in unity time)
				&& animatedEventCounter < 0.5f			// This Frame is event one (in unity time)
			)
			{
				if (lastAnimState == MecanimAnimationState.THROW_DEFAULT)
				{
					if (firstEventFinished && !secondEventFinished)
					{					
						charController.OnCreateWeapon(true);
	
					}
				}
				else if (lastAnimState == MecanimAnimationState.THROW_HEAVY)
				{
					if (firstEventFinished && !secondEventFinished)
					{
						charController.OnSpecialWeaponRelease();
					}
				}
				
				animatedEventCounter = 0.0f;
				charController.isReadyToThrow = true;
				throwCheckRunning =false;
				// Leaving through yield break skips the reset after the loop.
				yield break;
			}
			else if (lastEventCounter == animatedEventCounter)		// Char not change it's state anymore. Threshold is 1 seconds.
			{
				notChangingEventCounter += Time.deltaTime;
				
				if (notChangingEventCounter > 1.0f)
				{
					throwCheckRunning = false;
				}
			}
						
			lastEventCounter = animatedEventCounter;
			yield return(null);
		}
		
		// Reached after a stop or a stall. OnCreateWeapon(false) runs if the first event fired,
		// whether or not the second did.
		if (firstEventFinished)
		{
			charController.OnCreateWeapon(false);
		}
		charController.CheckWeaponReset();
		charController.isReadyToThrow = true;
	}
}
