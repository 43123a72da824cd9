/*
 * Tracks a combo value that fills a row of bar sprites and, when full, switches to a combo-active
 * state that offers the super power. IncreaseCombo adds points while the super power is not
 * running. Update turns the value into a 0 to 1 percent, fills the current bar and decays the
 * value back toward that bar's start. When the combo is full, Update hides the bars and flags the
 * super power available after a cooldown. Once superPowerAvailable is cleared through
 * SetSuperPowerAvailable, the next Update resets the value and the bars.
 */
using UnityEngine;

public class UIComboManagerNGUI : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Time between combo reached and combo button visible")]
	private float comboCooldown = 0.75f;

	[SerializeField]
	private GameObject comboBar;

	[SerializeField]
	private GameObject comboBarList;

	[SerializeField]
	private GameObject comboButton;

	[Tooltip("Delay before reducing last not completely filled combo bar")]
	[SerializeField]
	private float decreaseComboDelay = 1f;

	[SerializeField]
	private float decreaseComboSpeed = 1f;

	[SerializeField]
	private bool hasDecreseTimer;

	[SerializeField]
	private bool resetCompleteCombo;

	private UISprite[] bar;

	private SuperPower superPower;

	private float cooldownTimer;

	private float percent;

	private float comboValue;

	private int activeBarIndex;

	private float percentagPerBar;

	private float decreaseTimer;

	private float barfillAmount;

	private bool comboActive;

	private bool superPowerAvailable;

	private float maxComboValue;

	private bool wasComboActiveAchievement;

	private float comboDelayTimer;

	private float comboLastValue;

	private SuperPowerAttackButtonGUI attackButton;

	private CharacterConfig currentCharacter;

	public bool GetSuperPowerAvailable => superPowerAvailable;

	public bool ComboActive => comboActive;

	public void SetSuperPowerAvailable(bool isAvailable)
	{
		superPowerAvailable = isAvailable;
	}

	public bool GetWasComboActiveAchievement()
	{
		return wasComboActiveAchievement;
	}

	private void Awake()
	{
		currentCharacter = Object.FindObjectOfType<CharacterConfig>();
		// The limits come from the scene's CharacterConfig and override the inspector values of
		// the delay and speed fields.
		maxComboValue = currentCharacter.GetComboPoints();
		decreaseComboDelay = currentCharacter.GetComboDelay();
		decreaseComboSpeed = currentCharacter.GetComboReduction();
		superPower = Object.FindObjectOfType<SuperPower>();
		attackButton = Object.FindObjectOfType<SuperPowerAttackButtonGUI>();
		if (comboBar == null)
		{
			comboBar = GameObject.Find("ComboBar");
		}
		if (comboBarList == null)
		{
			comboBarList = GameObject.Find("ComboBarList");
		}
		bar = new UISprite[comboBarList.transform.childCount];
		for (int i = 0; i < bar.Length; i++)
		{
			// Each child of the list holds its fill sprite as its first child. Only the first bar
			// is shown at the start.
			bar[i] = comboBarList.transform.GetChild(i).GetChild(0).GetComponent<UISprite>();
			bar[i].fillAmount = 0f;
			if (i != 0)
			{
				bar[i].gameObject.SetActive(false);
			}
		}
		activeBarIndex = 0;
		// Each bar covers an equal share of the percent; with 4 bars each covers 0.25.
		percentagPerBar = 1f / (float)bar.Length;
	}

	private void Update()
	{
		if (!comboActive)
		{
			percent = Mathf.Clamp(comboValue / maxComboValue, 0f, 1f);
			comboValue = Mathf.Clamp(comboValue, 0f, maxComboValue);
			// This is the value at which the active bar starts. With max 100, 4 bars and active
			// index 2 it is 50, so decay never drops the value below completed bars.
			float num = maxComboValue / (float)bar.Length * (float)activeBarIndex;
			if (comboValue > num && percent < 1f && hasDecreseTimer && decreaseTimer > 0f)
			{
				decreaseTimer -= Time.deltaTime;
				decreaseTimer = Mathf.Max(0f, decreaseTimer);
			}
			// This is the fill of the active bar alone. Percent 0.6 with 4 bars and index 2 gives
			// (0.6 - 0.5) * 4 = 0.4.
			barfillAmount = (percent - percentagPerBar * (float)activeBarIndex) * (float)bar.Length;
			if (decreaseTimer <= 0f && barfillAmount > 0f)
			{
				// In decay mode the value drains at decreaseComboSpeed per second down to the
				// start of the bar, and then the delay rearms. Reset mode clears the whole combo
				// at once.
				if (!resetCompleteCombo)
				{
					comboValue -= Time.deltaTime * decreaseComboSpeed;
					if (comboValue < num)
					{
						comboValue = num;
						decreaseTimer = decreaseComboDelay;
					}
				}
				else
				{
					comboValue = 0f;
					percent = 0f;
					barfillAmount = 0f;
					activeBarIndex = 0;
					for (int i = 0; i < bar.Length; i++)
					{
						bar[i].fillAmount = 0f;
						if (i != 0)
						{
							bar[i].gameObject.SetActive(false);
						}
					}
				}
			}
			HandleBars();
			if (percent >= 1f)
			{
				wasComboActiveAchievement = true;
				// cooldownTimer starts at 0, so the first full combo activates on its first full
				// frame, while later ones wait comboCooldown seconds. The -1 guard stops further
				// subtraction.
				if (cooldownTimer >= -1f)
				{
					cooldownTimer -= Time.deltaTime;
				}
				if (cooldownTimer <= 0f)
				{
					cooldownTimer = comboCooldown;
					comboActive = true;
					comboBarList.SetActive(false);
					attackButton.ChangeAttackButtonSprite(true);
					SetSuperPowerAvailable(isAvailable: true);
				}
			}
		}
		else if (!superPowerAvailable)
		{
			// Runs once superPowerAvailable is false while the combo is active, returning to bar
			// mode with the value and every bar cleared.
			attackButton.ChangeAttackButtonSprite(false);
			comboActive = false;
			comboBarList.SetActive(true);
			activeBarIndex = 0;
			ResetCombo();
			for (int i = 0; i < bar.Length; i++)
			{
				bar[i].fillAmount = 0f;
				if (i != 0)
				{
					bar[i].gameObject.SetActive(false);
				}
			}
		}
		if (comboDelayTimer > 0f)
		{
			comboDelayTimer -= Time.deltaTime;
		}
	}

	private void HandleBars()
	{
		// Fills the current bar, then advances at most one bar per call, to the next bar whose
		// start the percent has reached. For example, percent 0.5 with 4 bars and index 1
		// activates bar 2.
		bar[activeBarIndex].fillAmount = barfillAmount;
		for (int i = 0; i < bar.Length; i++)
		{
			if (percent >= percentagPerBar * (float)i && i > activeBarIndex)
			{
				bar[i].gameObject.SetActive(true);
				activeBarIndex = i;
				break;
			}
		}
	}

	public void IncreaseCombo(float value)
	{
		// Within 0.5 seconds of the last increase, points are rejected once the value is more than
		// 10% above the reference. With reference 20, a value of 21 is accepted and 23 is
		// rejected. Outside that window the reference becomes the value plus this increase.
		if (comboDelayTimer > 0f)
		{
			if (comboValue > comboLastValue + comboLastValue * 0.1f)
			{
				return;
			}
		}
		else
		{
			comboLastValue = comboValue + value;
		}
		// Points are added, and the decay delay rearmed, only while a super power exists and is
		// not running.
		if ((bool)superPower)
		{
			if (!superPower.isActive)
			{
				comboValue += value;
				decreaseTimer = decreaseComboDelay;
			}
		}
		else
		{
			Debug.LogWarning("Character has no Super Power added");
		}
		// Above 40% of the maximum, the combo bar hint and the super power popup are shown until
		// that tutorial hint is marked finished.
		if (comboValue / maxComboValue > 0.4f && !TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_COMBOBAR))
		{
			TutorialHintArrow component = CalriVel.GetChildByName(base.transform.parent.gameObject, "TutorialHintArrowCombo").GetComponent<TutorialHintArrow>();
			component.SetVisible(component.visibleDuration);
			Singleton<PopupManager>.SharedInstance().FadeInPopup(TutorialPopup.Create(TutorialHint.HintID.POPUP_SUPERPOWER));
		}
		comboDelayTimer = 0.5f;
	}

	public void DecreaseCombo(float value)
	{
		comboValue -= value;
	}

	public float GetComboValue()
	{
		// Returns the 0 to 1 percent, not the raw combo value.
		return percent;
	}

	public void ResetCombo()
	{
		comboValue = 0f;
	}
}
