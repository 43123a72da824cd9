/*
 * Shows one level-result star. Awake builds a hidden earned-star copy from starPrefab, sized to
 * match starEmpty. FadeIn either reveals that copy or shakes the empty star, then plays the earned
 * or missed sound 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class LevelResultsStarController : MonoBehaviour
{
	public GameObject starEmpty = null;
	public GameObject starPrefab = null;

	public string soundStarMissed = "";
	public string soundStarEarned = "";

	private GameObject starEarned = null;
	private float starScale;
	public UILabel starConditionLabel = null;

	// Use this for initialization
	void Awake()
	{
		// The empty star's x scale is the reference size for the earned star and for the scale
		// tweens.
		starScale = starEmpty.transform.localScale.x;

		starEarned = Instantiate(starPrefab) as GameObject;
		starEarned.transform.parent = transform;
		starEarned.transform.localScale = new Vector3(starScale, starScale, 0f);
		// The prefab copy ends at the empty star's scale times 100, with a z scale of zero.
		starEarned.transform.localScale *= 100f;
		starEarned.transform.localPosition = Vector3.zero;
		starEarned.transform.localRotation = Quaternion.identity;
		starEarned.SetActive(false);
		
		// Any label assigned in the inspector is replaced here by the child named ConditionLabel.
		starConditionLabel = CalriVel.GetChildByName(this.gameObject, "ConditionLabel").GetComponent<UILabel>();
	}
	
	public void FadeIn(bool earned)
	{
		if (earned)
		{
			starEarned.SetActive(true);
		}
		else
		{
			// A missed star makes the empty star shake, while an earned star appears at once.
			StartCoroutine(ShowEmptyShaking(0.25f));
		}
		StartCoroutine(PlaySoundWithDelay(earned, 0.4f));
	}

	private IEnumerator ShowEmptyScaleUp(float delay)
	{
		yield return new WaitForSeconds(delay);
		float scale = starScale * 1.1f;
		float duration = 0.1f;
		TweenScale.Begin(starEmpty, duration, new Vector3(scale, scale, 0f));

		StartCoroutine(ShowEmptyScaleBack(duration));
	}

	private IEnumerator ShowEmptyShaking(float delay)
	{
		// Five equal steps share the delay; with 0.25 each tween lasts 0.05 seconds, giving four
		// swings of 2 units left and right, then a return to zero.
		float duration = delay/5f;
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Results_Slotmachine_NoStar");
		TweenPosition.Begin(starEmpty, duration, new Vector3(2f, 0f, 0f));
		yield return new WaitForSeconds(duration);
		TweenPosition.Begin(starEmpty, duration, new Vector3(-2f, 0f, 0f));
		yield return new WaitForSeconds(duration);
		TweenPosition.Begin(starEmpty, duration, new Vector3(2f, 0f, 0f));
		yield return new WaitForSeconds(duration);
		TweenPosition.Begin(starEmpty, duration, new Vector3(-2f, 0f, 0f));
		yield return new WaitForSeconds(duration);
		TweenPosition.Begin(starEmpty, duration, new Vector3(0f, 0f, 0f));
	}

	private IEnumerator ShowEmptyScaleBack(float delay)
	{
		yield return new WaitForSeconds(delay);
		TweenScale.Begin(starEmpty, 0.2f, new Vector3(starScale, starScale, 0f));
	}

	private IEnumerator PlaySoundWithDelay (bool earned, float delay)
	{
		yield return new WaitForSeconds (delay);
		string sound = soundStarEarned;
		if (!earned)
		{
			sound = soundStarMissed;
		}
		// A sound name left empty in the inspector plays nothing.
		if (sound != string.Empty)
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, sound);
		}
	}
}
