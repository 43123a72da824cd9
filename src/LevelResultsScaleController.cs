/*
 * Drives one results-screen scale. At Start it finds its child heap, label, effect and light
 * objects. It then spawns a menu character on top of the fish heap and animates a zero-padded
 * weight readout that counts up over time. Callers must run InitHeapCharacter before the first
 * Update, because Update moves the character to the fish heap's corrected top every frame.
 * StartCountingTo arms the counter that Update advances, and ShowFishToMoneyAnimation swaps the
 * fish heap for the money heap after a short delay. The bonus weight and luck label exist only
 * when isMyScale is set, and they appear only after PlayerHasBonusWeightSkill(true).
 */
using UnityEngine;
using System.Collections;

public class LevelResultsScaleController : MonoBehaviour
{
	public bool isMyScale = false;
	public bool charFlipY = false;
	public float charScale = 1.1f;
	private GameObject charObject = null;
	private CharController charController = null;
	private UILabel labelWeight = null;

	private bool runCounting = false;
	private float counterSpeed = 0f;
	private float weightCounter = 0.0f;
	private int weightNew = 0;
	/// <summary>
	/// Starting at -1 makes the SetWeight(0) call in Start differ from the current value, so it
	/// writes "0000" to the label.
	/// </summary>
	private int weightCurrent = -1;
	/// <summary>
	/// Minimum label width: SetWeight pads with leading zeros up to this many digits and leaves
	/// longer numbers as they are.
	/// </summary>
	private int weightMaxDigits = 4;

	private ParticleSystem swapEffect = null;
	private GameObject winningLight = null;

	private DarkTonic.MasterAudio.PlaySoundResult coinLoopSoundPSR = null;

	private GameObject bonusWeightContainer = null;
	private UILabel bonusWeightLabel = null;
	private GameObject luckSkillLabelObj = null;
	private TweenAlpha luckSkillLabelAlpha = null;
	private bool useBonusWeight = false;

	public LevelResultsHeapController fishHeap {get; private set;}
	public LevelResultsHeapController moneyHeap {get; private set;}

	// Use this for initialization
	void Start ()
	{
		fishHeap = CalriVel.GetChildByName(this.gameObject, "FishHeap").GetComponent<LevelResultsHeapController>();
		moneyHeap = CalriVel.GetChildByName(this.gameObject, "MoneyHeap").GetComponent<LevelResultsHeapController>();
		labelWeight = CalriVel.GetChildByName(this.gameObject, "LabelWeight").GetComponent<UILabel>();
		swapEffect = CalriVel.GetChildByName(this.gameObject, "SwapParticleEffect").GetComponent<ParticleSystem>();
		winningLight = CalriVel.GetChildByName(this.gameObject, "WinningLight");
		winningLight.SetActive(false);

		SetWeight(0);
		runCounting = false;

		if (isMyScale)
		{
			bonusWeightContainer = CalriVel.GetChildByName(this.gameObject, "BonusWeight");
			bonusWeightLabel = CalriVel.GetChildByName(bonusWeightContainer, "LabelBonus").GetComponent<UILabel>();
			luckSkillLabelObj = CalriVel.GetChildByName(bonusWeightContainer, "LabelLuck");
			luckSkillLabelAlpha = luckSkillLabelObj.GetComponent<TweenAlpha>();
			luckSkillLabelAlpha.enabled = false;
			bonusWeightContainer.SetActive(false);
		}
	}

	public void InitHeapCharacter(CharacterConfig.CharacterID charID)
	{
		charObject = CharacterCollection.CreateMenuCharacter(charID);
		charObject.transform.parent = CalriVel.GetChildByName(this.gameObject, "CharParent").transform;
		if (charFlipY)
		{
			// Negating x mirrors the character horizontally before it is positioned and scaled.
			charObject.transform.localScale = new Vector3(charObject.transform.localScale.x *(-1.0f), charObject.transform.localScale.y, charObject.transform.localScale.z);
		}
		charObject.transform.localPosition = Vector3.zero;
		// Shrinks the character by the camera's orthographic size over charScale; with size 5.5
		// and charScale 1.1, the scale is divided by 5.
		charObject.transform.localScale /= (Camera.main.orthographicSize/charScale);
		
		charController = charObject.GetComponent<CharController>();

		if (isMyScale)
		{
			charController.InitCustomizations();
		}
	}

	// Updates the sprite sorting layer of our character, when added to the UI canvas.
	public void UpdateCharacterSprites()
	{
		CalriVel.SetLayerRecursively(charController.gameObject, "UI");
		CalriVel.SetSortingLayerNameRecursively(charController.gameObject, "Default");
		CalriVel.SetSortingOrderRecursively(charController.gameObject, 0);
	}

	public void PlayCharStumbleAnimation(float heapHeightPercentage, float caughtFishDuration)
	{
		if (heapHeightPercentage > 0f)
		{
			// Waits between 20% and 50% of caughtFishDuration; for 2 seconds that is 0.4 to 1.0
			// seconds.
			float delay = caughtFishDuration*0.2f + UnityEngine.Random.Range(0f, caughtFishDuration*0.3f);
			StartCoroutine(PlayStumbleAnimationWithDelay(delay));
		}
	}

	private IEnumerator PlayStumbleAnimationWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Runs the stumble at half speed; PlayCharWinLooseAnimation sets the speed back to 1.
		charController.charAnimator.speed = 0.5f;
		charController.PlayStumbleAnimation();
	}

	// Play character win or loose animation
	public void PlayCharWinLooseAnimation(bool win)
	{
		charController.charAnimator.speed = 1f;
		if (win)
		{
			charController.PlayVictoryAnimation(false, false);
			winningLight.SetActive(true);
		}
		else
		{
			charController.PlayLoseAnimation(false, 1.5f);
		}
	}

	public void ShowFishToMoneyAnimation()
	{
		swapEffect.Play();
		StartCoroutine(SwapFishHeapToMoneyHeap(0.35f));
	}

	private IEnumerator SwapFishHeapToMoneyHeap(float delay)
	{
		yield return new WaitForSeconds(delay);
		fishHeap.gameObject.SetActive(false);
		moneyHeap.SetVisible(true);
	}

	#region LabelCounter

	public void StartCountingTo(float duration, int weight)
	{
		weightNew = weight;
		weightCounter = (float)weightCurrent;
		// Units per second for Update to add: counting from 0 to 500 over 2 seconds gives 250. A
		// target below the current weight makes Update snap to it on the next frame, since the
		// counter is then not below the target.
		counterSpeed = ((float)(weightNew - weightCurrent))/duration;
		runCounting = true;

		// The bonus container shows the profile's bonus score and the luck label fades in; Update
		// fades the label back out when counting ends.
		if (isMyScale && useBonusWeight)
		{
			bonusWeightContainer.SetActive(true);
			bonusWeightLabel.text = Singleton<UserProfile>.SharedInstance().GetBonusScore().ToString();

			luckSkillLabelAlpha.PlayForward();
		}
	}

	public void SetWeight(int weight)
	{
		if (weight != weightCurrent)
		{
			weightCurrent = weight;
			labelWeight.text = weight.ToString();

			// For example, 42 gives "42" with two digits missing, so the label becomes "0042".
			int numDigits = labelWeight.text.Length;
			int numMissing = weightMaxDigits - numDigits;
			for (int i = 0; i < numMissing; i++)
			{
				labelWeight.text = "0" + labelWeight.text;
			}
		}
	}

	#endregion

	// Update is called once per frame
	void Update ()
	{
		charObject.transform.localPosition = new Vector3(charObject.transform.localPosition.x, fishHeap.GetCurrentCorrectedTop(), charObject.transform.localPosition.z);

		if (runCounting)
		{
			if (weightCounter < weightNew)
			{
				weightCounter += counterSpeed*Time.deltaTime;
				// Rounding each frame keeps the label whole, and SetWeight skips rewriting the
				// label while the rounded value stays the same.
				SetWeight(Mathf.RoundToInt(weightCounter));
			}
			else
			{
				// The final step writes the exact target, since the float counter can overshoot
				// it.
				SetWeight(weightNew);
				runCounting = false;

				if (isMyScale && useBonusWeight)
				{
					luckSkillLabelAlpha.PlayReverse();
				}
			}
		}
	}

	public void PlayerHasBonusWeightSkill(bool weightBonusBool)
	{
		useBonusWeight = weightBonusBool;
	}
}
