/*
 * Runs a whole-second countdown on an NGUI label that scales in when started and, if it runs out
 * without being stopped, asks LevelController to finish the level, either at once or after
 * levelEndDelay seconds with the label held at full size. StartCountdown launches the CountTime
 * coroutine by name so that StopCountDown can cancel it. countActive guards both calls against
 * repeats, and isCountOver is set only when a count runs out.
 */
using System.Collections;
using UnityEngine;

public class HUDLevelAbortCounter : MonoBehaviour
{
	private float currentCountdown;
	// The label to display the created countdown time
	private UILabel countdownLabel;
	// Scale animation of countdown
	private TweenScale countdownScale;
	private bool countdownStopped;
	
	private float scaleDuration = 0.5f;
	[SerializeField] private float levelEndDelay = 1;
	
	private bool countActive;
	private bool isCountOver;
	
	public bool IsCountdownActive ()
	{
		return countActive;
	}
	
	public bool IsCountdownOver ()
	{
		return isCountOver;
	}
	
	
	private void Awake()
	{
		countdownLabel = GetComponent <UILabel>();

		countdownScale = GetComponent<TweenScale>();
		// Starting from zero scale with the tween disabled keeps the label invisible until
		// CountTime plays the tween forward.
		countdownScale.from = Vector3.zero;
		countdownScale.enabled = false;
		countdownScale.duration = scaleDuration;
		transform.localScale = Vector3.zero;
	}

	public void StartCountdown(float countdown)
	{
		if(!countActive)
		{
			currentCountdown = countdown;
			countdownStopped = false;
			countActive = true;
			// The coroutine is started by its string name because StopCoroutine with a string only
			// stops coroutines started that way.
			StartCoroutine ("CountTime");
		}
	}

	/// <summary>
	/// Stopping ends the count without ending the level, so a later StartCountdown starts anew.
	/// </summary>
	public void StopCountDown()
	{
		if(countActive)
		{
			countdownStopped = true;
			StopCoroutine("CountTime");
			ScaleCountdown(0, 0.2f);
			countActive = false;

		}
	}

	private IEnumerator CountTime()
	{

		UpdateTimeLabel();
		float countInterval = 1;
		float delay = 1f;
		
		countdownScale.PlayForward();
	
		
		// The count drops by one after each one-second wait. A start of 3 shows 3, 2 and 1 with a
		// wait after each, then leaves the loop and shows 0.
		while(currentCountdown>0)
		{
			UpdateTimeLabel();
			yield return new WaitForSeconds (delay);
			currentCountdown-=countInterval;
		}
		
		UpdateTimeLabel();
		OnCountFinished();
	}

	private void UpdateTimeLabel()
	{
		countdownLabel.text = Mathf.RoundToInt(currentCountdown).ToString();
	}

	private void OnCountFinished()
	{
	
		// A count flagged as stopped never reaches the level-end calls.
		if(countdownStopped)
		{
		}
		else
		{
		
			// With a delay, the label is kept at scale 1 and DelayBeforeEnde ends the level later.
			// Without one, the label shrinks and the level ends at once. The two paths pass
			// different second arguments to OnLevelFinished.
			if(levelEndDelay > 0)
			{
				ScaleCountdown (1,0.2f);
				StartCoroutine(DelayBeforeEnde());
			}
			else
			{
				ScaleCountdown(0, 0.2f);
				LevelController.instance.OnLevelFinished(false,false);
			}
		}
		// A finished count reports over.
		countActive = false;
		isCountOver = true;
	}
	
	private IEnumerator DelayBeforeEnde()
	{
		yield return new WaitForSeconds(levelEndDelay);
		ScaleCountdown(0, 0.5f);
		
		LevelController.instance.OnLevelFinished(false,true);
	}

	private void ScaleCountdown(float value, float duration)
	{
		
		countdownScale.style = UITweener.Style.Once;
		
		// Tweening from the current scale lets a shrink start mid-animation without a jump.
		countdownScale.from = transform.localScale; 
		countdownScale.to = new Vector3(value, value, value);
		countdownScale.duration = duration;
		countdownScale.PlayForward();
	}
}
