/*
 * Runs the results-screen slot machine from LateUpdate. On the first frame with autoPlay, it
 * assembles one reward from the item manager, maps it to a RewardType and initialises the reels.
 * It then starts one reel per earned star, up to three, at timed steps while the arrows shake.
 * After reelStopDelay it either stops itself or shows the stop buttons. Stopping picks a preset
 * and halts the reels one at a time. Icon scaling and the winDelay countdown follow, ending in the
 * reward pop-up, and ConsumeReward credits money rewards to the save data.
 */
using UnityEngine;

public class SlotMachineController : MonoBehaviour
{

	[SerializeField]
	private bool autoPlay = true;
	[SerializeField]
	private bool autoStop = false;
	[SerializeField]
	private float autoStopTimer = 10f;

	public int availableReels = 0;

	public bool useSpinningReels = true;
	public SlotMachineSpinningReel[] reels;
	[HideInInspector]
	public int numberOfIconsPerReel;
	
	public Sprite[] reelIcons = null;
	
	public enum RewardType
	{
		DOLLAR,
		CENT,
		CHAR_HAT,
		CHAR_GLASSES,
		CHAR_MASK,
		BOAT_FIGURE,
		BOAT_STARBOARD,
		BOAT_STERN
	}
	
	public ItemConfigurations.ItemPoolID rewardID;
	public RewardType[] rewardTypes;

	public int rewardItemID;
	public RewardType rewardType;

	[Range(0f, 1f)]
	[SerializeField]
	private float randomChance = 0.2f;

	[SerializeField]
	private Vector3[] presets;

	[Range(0f, 2f)]
	[SerializeField]
	private float stopReelInterval = 0.75f;

	[Range(0f, 2f)]
	[SerializeField]
	private float startDelay = 1.25f;

	[Range(0f, 2f)]
	[SerializeField]
	private float startReelDelay = 0.75f;

	[Range(0f, 5f)]
	[SerializeField]
	private float reelStopDelay = 2f;

	[SerializeField]
	private GameObject resultPopup = null;

	[SerializeField]
	private UILabel resultTextType = null;

	[SerializeField]
	private UILabel resultTextAmount = null;

	[SerializeField]
	private string textWin = "Win";

	[HideInInspector]
	private string textLose = "Lose";

	[HideInInspector]
	private string textNoStars = "Earn Stars to unlock reels";

	[HideInInspector]
	private bool shake = false;

	[SerializeField]
	private TweenPosition stopButtonCarrier;

	[SerializeField]
	private TweenPosition slotMachineTween;

	private GameObject buttonStopSlotmachine = null;
	private GameObject buttonStopSlotmachine_ControllerOnly = null;

	private int randomNumber = 0;
	private float stopReelDelay = 0;
	private bool isRunning = false;
	private bool reelsAreSpinning = false;
	private bool stopReels = false;
	private int stoppedReels = 0;
	private int selectedPreset = 0;

	private float timer = 0f, timerTarget = 0f;

	private int activateReel = 0;
	private bool reelActive = false;

	private float winDelay = -10f;
	
	private int starsEarned = -1;
	private float stopButtonTimer = 0f;

	private bool playAwakeSound = false;
	private Vector3 sfxPosition = Vector3.zero;

	DarkTonic.MasterAudio.PlaySoundResult sfx_spinReelLoop;
	
	LevelResultsSPController levelResultsController = null;
	
	private bool gameStarted = false;
	
	public ItemConfig rewardConfig;
	
	// Scaling Icons
	private bool scaleIcons = false;
	private float scaleDelay = 0.25f;
	private int scaledIcons = 0;

	// Use this for initialization
	void Awake()
	{
		// The first reel stop waits a full interval unless SpinReels shortens it; the first reel
		// start waits startDelay and later ones wait startReelDelay.
		stopReelDelay = stopReelInterval;
		timerTarget = startDelay;
		
		levelResultsController = GameObject.FindObjectOfType<LevelResultsSPController>();

		// Controller only stop button
		buttonStopSlotmachine_ControllerOnly = GameObject.Find("ButtonStopSlotMachine_ControllerOnly");
		// Both stop buttons use the same handler and stay hidden until the reels have spun for
		// reelStopDelay.
		UIEventListener.Get(buttonStopSlotmachine_ControllerOnly).onClick += OnClickStopSlotmachine;
		buttonStopSlotmachine_ControllerOnly.SetActive(false);

		buttonStopSlotmachine = CalriVel.GetChildByName(gameObject.transform.parent.gameObject, "ButtonStopSlotmachine");
		UIEventListener.Get(buttonStopSlotmachine).onClick += OnClickStopSlotmachine;
		buttonStopSlotmachine.SetActive(false);
	}
	
	void OnEnable()
	{
		// playAwakeSound is set only in OnDisable, so the pop-up sound plays when the machine is
		// re-enabled, not on its first enable.
		if (playAwakeSound)
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_PopUp");
		}
	}

	void OnDisable()
	{
		playAwakeSound = true;
	}

	void LateUpdate()
	{
		stopButtonTimer += Time.deltaTime;
		// Once this countdown passes zero, autoStop is set, so a spin still waiting for the player
		// stops itself; the default is 10 seconds.
		autoStopTimer -= Time.deltaTime;
		
		if (autoStopTimer < 0f && !autoStop)
		{
			autoStop = true;
		}
		
		// After 3 seconds the stop button carrier tween is played and the button's colour tween is
		// enabled, on every frame from then on.
		if (stopButtonTimer > 3f)
		{
			stopButtonCarrier.Play();
			TweenColor tweenColor = buttonStopSlotmachine.GetComponent<TweenColor>();
			if (tweenColor != null)
			{
				tweenColor.enabled = true;
			}
		}
		
		if (Camera.main)
		{
			sfxPosition = Camera.main.transform.position;
		}
		
		if (autoPlay)
		{
			StartGame ();
			
			if (LevelController.instance)
			{
				// Stars are re-read each frame and capped at 3, one per reel; a value of -1 keeps
				// the inspector's availableReels.
				starsEarned = Singleton<LeagueManager>.SharedInstance().currentLevelStars;
				starsEarned = Mathf.Min(starsEarned, 3);

				if (starsEarned != -1)
				{
					availableReels = starsEarned;
				}
			}
			
			if (!reelActive)
			{
				timer += Time.deltaTime;
				
				// One tick passes per timerTarget: the first after startDelay, the rest after
				// startReelDelay. Ticks run for all three slots even without stars, so with one
				// star reel 0 starts at 1.25 seconds and the next two ticks only pass time before
				// the reels count as active.
				if (timer > timerTarget)
				{
					StartShaking();
					
					if (activateReel < availableReels)
					{
						switch (activateReel)
						{
						case 0:
							// The spin loop sound starts only with reel 0, and its handle is kept
							// so StopReels can stop it.
							sfx_spinReelLoop = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_Spinning_LOOP");
							DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_Star_1");
							break;
						case 1:
							DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_Star_2");
							break;
						case 2:
							DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_Star_3");
							break;
						}
					}
					
					timer = 0f;
					timerTarget = startReelDelay;
					
					if (activateReel < availableReels)
					{
						reels[activateReel].StartReel();
					}
					
					activateReel ++;
					
					if (activateReel >= 3)
					{
						reelActive = true;
						reelsAreSpinning = true;
						timer = 0f;
					}
				}
			}
			
			if (reelActive && reelsAreSpinning)
			{
				timer += Time.deltaTime;
				
				if (timer >= reelStopDelay)
				{
					// With no reels to stop, or after auto-stop, the machine stops itself;
					// otherwise the player must press a stop button.
					if (autoStop || availableReels == 0)
					{
						OnClickStopSlotmachine(gameObject);
					}
					else
					{
						if (!buttonStopSlotmachine.activeSelf)
						{
							buttonStopSlotmachine.SetActive(true);
							buttonStopSlotmachine_ControllerOnly.SetActive(true);
						}
					}
				}
			}
		}
		
		// update positions!
		StopReels();
		ScaleIcons ();

		// A winDelay of -10 means no win check is pending. StopReels arms it, and CheckWin runs
		// once when it reaches zero or below, after which it returns to -10; an armed value of 0
		// fires in the same frame.
		if (winDelay >= 0f)
		{
			winDelay -= Time.deltaTime;
		}

		if (winDelay <= 0f && winDelay != -10f)
		{
			CheckWin();
			winDelay = -10f;
		}

		HandleShaking();
	}

	private void StartGame()
	{
		if (!gameStarted)
		{
			gameStarted = true;

			// gameStarted ensures the reward is assembled and the reels initialised only once, on
			// the first LateUpdate with autoPlay.
			rewardConfig = Singleton<ItemManager>.SharedInstance().AssembleReward(ItemConfigurations.RewardState.SLOT_MACHINE, true);
			rewardID = rewardConfig.pool;
			rewardItemID = (int) rewardConfig.itemID;

			switch (rewardID)
			{
				case ItemConfigurations.ItemPoolID.COIN_PACKAGE:
					rewardType = RewardType.CENT;
					break;
				
				case ItemConfigurations.ItemPoolID.DOLLAR_PACKAGE:
					rewardType = RewardType.DOLLAR;
					break;
				
				case ItemConfigurations.ItemPoolID.CHARACTER_CUSTOMIZATION:
					// Item IDs split customization rewards by range: below 1000, 1000 to 1999, and
					// 2000 or more. For example, character item 1500 maps to CHAR_HAT, and pools
					// not listed leave rewardType unchanged.
					if (rewardItemID < 1000)
					{
						rewardType = RewardType.CHAR_GLASSES;
					}
					else if (rewardItemID < 2000)
					{
						rewardType = RewardType.CHAR_HAT;
					}
					else
					{
						rewardType = RewardType.CHAR_MASK;
					}
					break;
				
				case ItemConfigurations.ItemPoolID.BOAT_CUSTOMIZATION:
					if (rewardItemID < 1000)
					{
						rewardType = RewardType.BOAT_FIGURE;
					}
					else if (rewardItemID < 2000)
					{
						rewardType = RewardType.BOAT_STARBOARD;
					}
					else
					{
						rewardType = RewardType.BOAT_STERN;
					}
					break;
			}

			for (int i = 0; i < reels.Length; i++ )
			{
				reels[i].InitReel();
			}
		}
	}

	public void SpinReels()
	{
		if (!isRunning)
		{
			stopReels = false;
			stoppedReels = 0;
			// A restarted spin stops its first reel after a quarter interval, which is 0.1875
			// seconds for the default 0.75.
			stopReelDelay = stopReelInterval * 0.25f;

			reelsAreSpinning = true;
			isRunning = true;

			for (int i = 0; i < availableReels; i++)
			{
				reels[i].ScaleIcons(false);
				reels[i].StartReel();
			}
		}
	}

	public void OnClickStopSlotmachine(GameObject go)
	{
		if (reelsAreSpinning)
		{
			StopShaking();
			
			stopReels = true;

			// With randomChance at 0.2, about 80% of stops pick a random preset; the rest use -1,
			// which GetPresetValue passes on to every reel.
			if (Random.Range (0f, 1f) > randomChance)
			{
				selectedPreset = Random.Range(0, presets.Length);
			}
			else
			{
				selectedPreset = -1;
			}
			reelsAreSpinning = false;
			// Disabling the collider and label, and clearing reelsAreSpinning, allow only one stop
			// per spin.
			buttonStopSlotmachine.GetComponent<BoxCollider>().enabled = false;
			buttonStopSlotmachine.GetComponentInChildren<UILabel>().gameObject.SetActive(false);
			buttonStopSlotmachine_ControllerOnly.SetActive(false);
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_PopUp");
		}
	}

	void StopReels()
	{
		if (stopReels)
		{
			stopReelDelay -= Time.deltaTime;
			
			if (stopReelDelay <= 0f)
			{
				if (availableReels > 0)
				{
					// Reels stop in index order, one per stopReelInterval, each at its preset
					// value.
					reels[stoppedReels].StopReel(GetPresetValue(stoppedReels));
					DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Slotmachine_Stop");
					stoppedReels ++;
					stopReelDelay = stopReelInterval;
					
					if (stoppedReels == availableReels)
					{
						stopReels = false;
						isRunning = false;
						scaleIcons = true;
						
						if (sfx_spinReelLoop != null)
						{
							sfx_spinReelLoop.ActingVariation.Stop(false);
						}

						// The win pop-up comes 1.75 seconds after the last reel stops, while
						// ScaleIcons plays.
						winDelay = 1.75f;
					}
				}
				else
				{
					// With zero reels nothing spins, so the sequence ends at once and the win
					// check is due immediately.
					stopReels = false;
					isRunning = false;

					scaleIcons = true;

					winDelay = 0;
				}
			}
		}
	}
	
	private int GetPresetValue(int n)
	{
		// Returns -1 when there is no preset or when the reel index is above 2.
		float p = -1f;
		
		if (selectedPreset != -1)
		{
			switch (n)
			{
			case 0:
				p = presets [selectedPreset].x;
				break;
			case 1:
				p = presets [selectedPreset].y;
				break;
			case 2:
				p = presets [selectedPreset].z;
				break;
			}
		}

		// Preset components are floored, so 2.7 selects 2.
		return Mathf.FloorToInt (p);
	}
	
	private void CheckWin()
	{
		// Reel icons are hidden before the reward pop-up is shown.
		ReelsHideIcons();

		PopupSlotmachine popupSlotmachine = PopupSlotmachine.Create();
		popupSlotmachine.SetReward(rewardConfig);
		Singleton<PopupManager>.SharedInstance().FadeInPopup(popupSlotmachine, true);
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Results_Price_PopUp");
	}

	// Scale successfull Icons
	void ScaleIcons()
	{
		if (availableReels > 0)
		{
			if (scaleIcons)
			{
				scaleDelay -= Time.deltaTime;
				
				if (scaleDelay <= 0f)
				{
					// Scales one reel every 0.25 seconds, each with a sound whose name ends in the
					// reel number counted from 1. The counters reset after the last reel so a
					// later spin can scale again.
					reels[scaledIcons].ScaleIcons(true);
					DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", sfxPosition, 1f, null, 0f, "SFX_Slotmachine_Won_ScaleUp_" + (scaledIcons+1));
					
					scaledIcons ++;
					scaleDelay = 0.25f;
					
					if (scaledIcons == availableReels)
					{
						scaleIcons = false;
						scaleDelay = 0.25f;
						scaledIcons = 0;
					}
				}
			}
		}
	}

	[Header("Shaking")]
	[SerializeField]
	private GameObject smBase;
	[SerializeField]
	private GameObject arrowLeft;
	[SerializeField]
	private GameObject arrowRight;

	[SerializeField]
	private float shakeSpeed = 1f;
	[SerializeField]
	private float shakeAmplitude = 5f;

	private Vector3 startPos;

	private float shakeTimer = 0f;
	private float shakeVelocity = 0f;
	private float targetVelocity = 0f;

	public void StartShaking()
	{
		if (!shake)
		{
			// Only the first call initialises; later calls do nothing while shake is set,
			// including after StopShaking.
			startPos = smBase.transform.position;
			shake = true;
			targetVelocity = 1f;
		}
	}

	public void StopShaking()
	{
		targetVelocity = 0f;
	}

	private void HandleShaking()
	{
		if (shake)
		{
			// Velocity eases toward its target, so the arrows speed up after StartShaking and slow
			// gradually after StopShaking. Because shake stays set, the arrows hold their last
			// angle once velocity nears zero.
			shakeVelocity = Mathf.Lerp(shakeVelocity, targetVelocity, Time.deltaTime * 2f);
			shakeTimer += Time.deltaTime * shakeVelocity;

			// Rotation angle in degrees, mirrored between the two arrows; with the default speed 1
			// and amplitude 5, the sine is scaled by 7500.
			float sin2 = Mathf.Sin(shakeTimer * shakeSpeed * 1.5f) * shakeAmplitude * 1500f;
			
			arrowLeft.transform.rotation = Quaternion.Euler(new Vector3(0, 0, sin2));
			arrowRight.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -sin2));
		}
	}

	public void ReelsShowIcons()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].showIcons = true;
		}
	}

	public void ReelsHideIcons()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].showIcons = false;
		}
	}
	
	public void ConsumeReward()
	{
		var saveData = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

		// Cent rewards are added as they are and dollar rewards are multiplied by 100, so 5
		// dollars adds 500. Other reward types add no money here, but the profile is still saved.
		if (rewardType == RewardType.CENT)
		{
			int amount = rewardConfig.amount;
			saveData.money.AddMoney(amount);

			if (levelResultsController != null)
			{
				// The old and new cent totals both shift by the same amount, so the gap between
				// them stays the same.
				levelResultsController.centsOld += amount;
				levelResultsController.centsNew += amount;
			}
		}
		else if (rewardType == RewardType.DOLLAR)
		{
			int amount = rewardConfig.amount * 100;
			saveData.money.AddMoney(amount);

			if (levelResultsController != null)
			{
				levelResultsController.centsOld += amount;
				levelResultsController.centsNew += amount;
			}
		}

		Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
	}
}
