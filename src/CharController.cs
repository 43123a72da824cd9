/*
 * Drives a player character's Animator and the game systems tied to it. Throw requests pass
 * through CanThrow, set an animator trigger and a throw type, and OnWeaponRelease or
 * OnSpecialWeaponRelease then release the projectile through the WeaponController and update the
 * HUD inventory. The isReadyToThrow flag is cleared by throws, stumbles and super powers, restored
 * by their reset paths, and checked by jumps. Sticky fish attach to the nearest free stick point,
 * and while any remain the character plays a pain animation and repeating damage vocals, and the
 * boat may slow down. Awake gathers child components and creates the blocked marker, and Start
 * needs a parent BoatController and creates the default weapon.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller for the player character animations.
/// </summary>

public class CharController : MonoBehaviour
{
	/// <summary>
	/// The values are the sign of the facing. The enum is passed unchanged to
	/// WeaponController.ReleaseWeapon together with the throw type.
	/// </summary>
	public enum LookDirection
	{
		LEFT 	= -1,
		RIGHT 	=  1
	}
	
	/// <summary>
	/// Inspector entry that links a sound name to a special idle number. CheckIdleSound plays it
	/// when currentSpecialIdleValue equals specialIdleStateNumber and the name is not empty.
	/// </summary>
	[System.Serializable]
	public class IdleSoundData
	{
		public string idleSoundName;
		public int specialIdleStateNumber = 1;
	}
	
	CharacterConfig charConfig = null;
	WeaponController weaponController = null;
	SuperPower comboWeapon = null;

	LookDirection lookDirection= LookDirection.RIGHT;
	BoatController boatController = null;


	// Throwing weapon

	PlayerInputController.ThrowType currentThrowType = PlayerInputController.ThrowType.NORMAL;
	public bool blockThrow = false;
	bool checkReadyToThrow = false;


	// Idle
	AnimatorStateInfo charAnimationInfo;
	/// <summary>
	/// Exclusive upper bound for the integer Random.Range, so with 4 the special idle values picked
	/// are 1, 2 or 3.
	/// </summary>
	int maxIdleStates = 4;
	/// <summary>
	/// Lower bound of the random wait between idle checks; the upper bound is fixed at 10 seconds.
	/// </summary>
	[SerializeField] private float idleDelay = 5.0f;
	[SerializeField]private IdleSoundData[] idleSounds = null;
	/// <summary>
	/// Holds the last special idle value picked. It is not cleared when the animator integer is
	/// reset, so CheckIdleSound still sees it afterwards.
	/// </summary>
	int currentSpecialIdleValue = 0;

	// Animation
	Transform transformBody = null;
	bool isSuperPowerFinished = true;
	
	// Stickyfish
	bool isFishSticking = false;
	/// <summary>
	/// Becomes false once a stick attempt finds no point with a free slot, and UnstickStickPoint
	/// sets it back when a point frees up.
	/// </summary>
	bool hasFreeStickSpot = true;
	private CharacterFishStickPoint[] fishStickPoints = null;
	/// <summary>
	/// Index of the stick point to unstick next, or -1 to search from the first non-empty point.
	/// </summary>
	public int lastUnstickIndex = -1;
	
	GameObject dynamite = null;

	// DEBUG

	[SerializeField]  private WeaponID debugSpecialWeapon = WeaponID._NONE;

	// Vocals
	
	VocalAudioController vocalController = null;

	bool isJumpingAnimRunning = false;
	[SerializeField] private float superpowerVocaldelay = 0.0f;

	HUDInventorySystem inventorySystem = null;

	CharAnimationEventHandler animEventHandler = null;
	RuntimeAnimatorController rAnimatorController = null;
	Transform myTransform;

	[HideInInspector] public bool playerCharacter = false;

	CharBlockedHandler charBlockedHandler = null;
	/// <summary>
	/// Read only in Awake to place and scale the blocked marker, so later changes do not move it.
	/// </summary>
	public Vector3 blockedGfxOffset = new Vector3(0.0f,1.3f,0.0f); 
	public Vector3 blockedGfxScale = new Vector3(1.4f,2.0f,0.0f); 
	
	/// <summary>
	/// Default animator throw speed. Start replaces it with the character config value before
	/// writing it to the animator.
	/// </summary>
	private float throwSpeed = 0.65f;
	
	// Public Accessors
	public WeaponID currentWeapon { get; set; }
	public bool characterFlipByMovementX { get; set; }
	public bool characterFlipByMouseX { get; set; }
	public bool isReadyToThrow { get; set; }
	public Animator charAnimator { get; private set; }
	public AnimationHashIDs animHash { get; private set; }
	public CharBlockedHandler GetBlockedHandler()
	{
		return charBlockedHandler;
	}
	public bool IsSuperPowerFinished {get {return isSuperPowerFinished;}}

	// Throwing projectiles
	public PlayerInputController.ThrowType CurrentThrowType {get {return currentThrowType;}}
	
	public BoatController BoatController { set {boatController = value;}}
	
	public HUDInventorySystem InventorySystem 
	{
		get {return inventorySystem;}
		// The setter passes weaponController on, so it must run after Awake has filled that field.
		set 
		{
			inventorySystem = value;
			inventorySystem.SetWeaponController(weaponController);
		}
	}

	public bool CanThrow ()
	{
		// A throw is allowed when not blocked, ready, with no fish stuck, and with an animation
		// event counter of exactly 0 or at least 2; for example, a counter of 1 blocks it.
		if(blockThrow)
			return false;
		else
			return (animEventHandler.GetAnimatedEventCounter() == 0.0f||animEventHandler.GetAnimatedEventCounter() >= 2.0f) && isReadyToThrow && !isFishSticking;
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform			= this.transform;
		charConfig 			= GetComponent<CharacterConfig>();
		animEventHandler 	= GetComponentInChildren<CharAnimationEventHandler>();
		weaponController 	= GetComponent<WeaponController>();
		
		// Starts with the character's default weapon, and OnUseHeavyWeapon may replace it later.
		currentWeapon 		= charConfig.defaultWeapon;

		lookDirection 			= LookDirection.RIGHT;
		comboWeapon 			= GetComponent<SuperPower>();
		// The super power time modifier is taken once, from the EPIC_POWERS skill value.
		if(comboWeapon) comboWeapon.SetSuperPowerTimeModifier(charConfig.GetCurrentSkillValue(CharSkill.SkillID.EPIC_POWERS));
		
		// animation
		GameObject charSprites 		= CalriVel.GetChildByName(this.gameObject, "CharSprites");
		charAnimator 				= charSprites.GetComponent<Animator>();
		rAnimatorController			= charAnimator.runtimeAnimatorController;
		// Flipping scales this Body child, not the whole character.
		transformBody				= CalriVel.GetChildByName(charAnimator.gameObject, "Body").transform;
		
		animHash					= Singleton<AnimationHashIDs>.SharedInstance();
		
		// stick fish
		fishStickPoints 				= GetComponentsInChildren<CharacterFishStickPoint>();
		// With no stick points, fish can never attach.
		hasFreeStickSpot 				= fishStickPoints.Length>0;

		//vocals
		vocalController 	= GetComponent<VocalAudioController>();

		dynamite			= CalriVel.GetChildByName(this.gameObject, "Dynamite");

		// char blocked
		GameObject charBlockedObj				= (GameObject) Instantiate(Resources.Load("Prefabs/Player/CHAR_BLOCKED_Object")) as GameObject;
		charBlockedObj.transform.parent			= this.transform;
		charBlockedObj.transform.localPosition	= blockedGfxOffset;
		charBlockedObj.transform.localScale 	= blockedGfxScale;
		charBlockedHandler						= charBlockedObj.GetComponent<CharBlockedHandler>();	
	}
	
	void Start ()
	{
		// The character is reparented to the boat and moved to the boat's PlayerAttachmentPoint.
		boatController				= GetComponentInParent<BoatController>();
		myTransform.parent			= boatController.transform;
		myTransform.position		= boatController.GetComponent<PlayerAttachmentPoint>().GetPosition();

		characterFlipByMouseX 		= false;
		characterFlipByMovementX 	= true;
		
		isReadyToThrow 				= true;
		
		// idle stuff
		StartCoroutine(IdleAnimationInterval());
		
		// set values of currently equipped customization items
		InitCustomizations();

		// The default weapon is created when there is no inventory or when the inventory reports
		// dynamite available. An inventory without dynamite gets no weapon here.
		if(inventorySystem)
		{
			if(inventorySystem.GetIsDynamiteAvailable())
			{
				// on start on chracters default weapon must always be instantiated before the dynamite weapon
				weaponController.CreateNewDefaultWeapon();
			}
		}
		else
		{
			// no inventory => play without sper weapons
			weaponController.CreateNewDefaultWeapon();
		}
		UpdateAnimationThrowSpeed();
		charAnimator.SetFloat(animHash.charThrowSpeedFloat, throwSpeed);
	}

	IEnumerator IdleAnimationInterval()
	{
		// Skips the first frame before the idle loop starts.
		yield return null;
		while(true)
		{
			// The float Random.Range is used, so with idleDelay 5 the wait is anywhere from 5 to
			// 10 seconds.
			yield return new WaitForSeconds(Random.Range(idleDelay, 10.0f));

			var isInState = charAnimator.GetCurrentAnimatorStateInfo(0).nameHash == animHash.charIdleState;
			// A special idle plays only while the animator is in the idle state and the saved
			// fishing box holds at least one dynamite.
			if(isInState && Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.fishingBox.currentDynamite > 0)
			{
				currentSpecialIdleValue = Random.Range(1, maxIdleStates);

				charAnimator.SetInteger(animHash.charSpecialIdleInt, currentSpecialIdleValue);
				// The integer is held for one frame so the animator can pick it up, then set back
				// to 0 so the special idle does not repeat.
				yield return null;
				charAnimator.SetInteger(animHash.charSpecialIdleInt, 0);
			}
		}
	}

	// Movement
	
	public void FlipCharacterByMovementX (float inputX)
	{
		if(characterFlipByMovementX) FlipCharacter(inputX);
	}
	
	public void FlipCharacterByMouseX (float mouseX)
	{
		if(characterFlipByMouseX) FlipCharacter(mouseX);
	}
	
	void FlipCharacter (float x)
	{
		// An x of exactly 0, or a sign that matches the current direction, changes nothing; only a
		// change of sign flips the body scale.
		if(x>0 && lookDirection == LookDirection.LEFT) 
		{
			if(transformBody) transformBody.localScale = new Vector3(1,1,1);
			lookDirection = LookDirection.RIGHT;
		}
		else if(x<0 && lookDirection == LookDirection.RIGHT) 
		{
			if(transformBody) transformBody.localScale = new Vector3(-1,1,1);
			lookDirection = LookDirection.LEFT;
		}

	}
	
	/// <summary>
	/// Special case this skill always uses the heavy weapon trigger 
	/// </summary>
	public void OnUseHeavyWeapon (WeaponID weaponID)
	{
		// The weapon is switched only if a throw is allowed. The throw then goes through
		// OnUseWeapon as HEAVY, which keeps that weapon.
		if(CanThrow ())
		{
			currentWeapon = weaponID;
			OnUseWeapon (PlayerInputController.ThrowType.HEAVY);
		}
	}
		
	public void OnUseWeapon (PlayerInputController.ThrowType throwType)
	{
		if(CanThrow ())
		{
			// Readiness is cleared here and comes back through ResetStumble,
			// FinishSuperPowerAnimation or the public isReadyToThrow setter.
			isReadyToThrow = false;
			
			if(isJumpingAnimRunning){
				FinishJumpAnimation();
			}
			
			// Short, normal and far throws fall back to the default weapon, while a heavy throw
			// keeps currentWeapon as it was set before.
			if (throwType == PlayerInputController.ThrowType.SHORT)
			{
				currentWeapon = charConfig.defaultWeapon;
				
				charAnimator.SetTrigger(animHash.charThrowShortTrigger);
				
				if(animEventHandler)
					animEventHandler.SetAnimState(CharAnimationEventHandler.MecanimAnimationState.THROW_DEFAULT);
			}
			else if(throwType == PlayerInputController.ThrowType.NORMAL || throwType == PlayerInputController.ThrowType.FAR)
			{
				charAnimator.SetTrigger(animHash.charThrowTrigger);
				currentWeapon = charConfig.defaultWeapon;

				if(animEventHandler)
					animEventHandler.SetAnimState(CharAnimationEventHandler.MecanimAnimationState.THROW_DEFAULT);
			}
			else if(throwType == PlayerInputController.ThrowType.HEAVY)
			{
				charAnimator.SetTrigger(animHash.charThrowHeavyTrigger);
				
				if(animEventHandler)
					animEventHandler.SetAnimState(CharAnimationEventHandler.MecanimAnimationState.THROW_HEAVY);
			}
			// CheckWeaponReset and the release methods read this value later.
			currentThrowType = throwType;
		}
		
		// Random.Range(0,10) returns 0 to 9, so this cheer plays on about one call in ten, whether
		// or not a throw started.
		if (Random.Range(0,10) == 1 )
		{
			vocalController.PlayVocalSound(VocalAudioController.VocalType.VOCAL_YEAH,true, 0.0f);
		}
	}
	
	public void StartJumpAnimation ()
	{
		// The jump animation starts only when the character is ready to throw. A jump always
		// knocks loose one stuck fish and plays the jump vocal.
		if(isReadyToThrow)
		{
			charAnimator.SetBool(animHash.charJumpingBool, true);
			isJumpingAnimRunning = true;
		}
		if(isFishSticking)
			OnUnstick(1.0f);
		vocalController.PlayVocalSound(VocalAudioController.VocalType.VOCAL_JUMP, true, true, 0.0f);
	}
	
	public void FinishJumpAnimation ()
	{
		charAnimator.SetBool(animHash.charJumpingBool, false);
		isJumpingAnimRunning = false;
	}

	public void OnPlayerReachedGoal ()
	{
		PlayVictoryAnimation(true, true);
		PlayVocalSound(VocalAudioController.VocalType.VOCAL_GOAL, true, 0.0f);
	}

	public void PlayVictoryAnimation(bool stopSounds = true, bool finishLineVocalPlaying= false)
	{
		// The win vocal is skipped when the goal vocal is already playing, as OnPlayerReachedGoal
		// requests.
		weaponController.SetWeaponVisible(false);
		charAnimator.SetTrigger(animHash.charVictoryTrigger);
		if(!finishLineVocalPlaying) 
			PlayVocalSound(VocalAudioController.VocalType.VOCAL_WIN, stopSounds, 0);
	}
	
	public void PlayLoseAnimation(bool stopSounds = true, float vocalDelay = 0.0f)
	{
		weaponController.SetWeaponVisible(false);
		charAnimator.SetTrigger(animHash.charLooseTrigger);
		PlayVocalSound(VocalAudioController.VocalType.VOCAL_CRY, stopSounds, vocalDelay);
	}

	public void PlaySinkingAnimation()
	{
		// The trigger starts sinking, and the bool keeps it going until StopSinkingAnimation
		// clears it.
		charAnimator.SetTrigger(animHash.charStartSinkingTrigger);
		charAnimator.SetBool(animHash.charSinkingBool, true);
	}

	public void StopSinkingAnimation()
	{
		charAnimator.SetBool(animHash.charSinkingBool, false);
	}

	public void StartSuperPowerAnimation()
	{
		// Readiness stays cleared until FinishSuperPowerAnimation restores it.
		isSuperPowerFinished = false;
		isReadyToThrow = false;
		charAnimator.SetBool(animHash.charSuperPowerBool, true);
		weaponController.SetWeaponVisible(false);
		vocalController.PlayVocalSound(VocalAudioController.VocalType.VOCAL_SUPERPOWER, true, superpowerVocaldelay);
	}

	public void FinishSuperPowerAnimation()
	{
		charAnimator.SetBool(animHash.charSuperPowerBool, false);
		weaponController.SetWeaponVisible(true);
		isSuperPowerFinished 	= true;
		isReadyToThrow			= true;
	}
		
	public void PlayStumbleAnimation ()
	{		
		charAnimator.SetTrigger(animHash.charStumblingTrigger);

		animEventHandler.SetAnimState(CharAnimationEventHandler.MecanimAnimationState.STUMBLE);

		// CheckWeaponReset reads this flag before it is cleared, so a stumble resets only a heavy
		// throw still under way.
		CheckWeaponReset ();

		isReadyToThrow = false;

		// The bool acts as a guard, so no second reset coroutine starts while one is pending. It
		// is also skipped on an inactive object, where coroutines cannot start.
		if(!charAnimator.GetBool(animHash.charStumblingBool) && gameObject.activeInHierarchy)
		{
			StartCoroutine(ResetStumble());
			charAnimator.SetBool(animHash.charStumblingBool, true);
		}
	}
		
	public void PlaySelectMeAnimation ()
	{
		// The select-me trigger is set only from the idle state, so the request is ignored in any
		// other state.
		if(charAnimator.GetCurrentAnimatorStateInfo(0).nameHash == animHash.charIdleState)
		{
			charAnimator.SetTrigger(animHash.charSelectMeTrigger);
		}
	}
	
	public void StopSelectMeAnimation ()
	{
		charAnimator.ResetTrigger(animHash.charSelectMeTrigger);
	}
	
	IEnumerator ResetStumble ()
	{
		// After 0.2 seconds the stumble bool is cleared and throwing is allowed again.
		yield return new WaitForSeconds(0.2f);
		charAnimator.SetBool(animHash.charStumblingBool, false);
		isReadyToThrow = true;
	}

	public void CheckWeaponReset ()
	{
		// Only a heavy throw that is still under way resets the weapon and the inventory slot
		// usage.
		if( !isReadyToThrow && currentThrowType == PlayerInputController.ThrowType.HEAVY)
		{
			weaponController.ResetWeapon();
			if (inventorySystem)
				inventorySystem.ResetSlotUsage();
		}
	}
	
	// Creating projects for currently equipped weapon
	
	public void TriggerSpecialAbility ()
	{
		// Without a SuperPower component this call does nothing.
		if(comboWeapon)
		{
			comboWeapon.OnSuperPowerStarted ();
			StartSuperPowerAnimation ();
		}
	}
	
	public void OnWeaponRelease ()
	{
		weaponController.ReleaseWeapon(lookDirection, currentThrowType);
		weaponController.ResetShootCooldown();
		if(inventorySystem)
		{
			inventorySystem.UseDefaultWeapon();
		}
	}

	public void OnSpecialWeaponRelease ()
	{
		// Works like OnWeaponRelease, but also resets the weapon, removes the loot item instead of
		// switching back to the default, and reports achievement progress with the weapon ID as an
		// integer.
		weaponController.ReleaseWeapon(lookDirection, currentThrowType);
		weaponController.ResetShootCooldown();
		weaponController.ResetWeapon();

		if(inventorySystem)
		{
			inventorySystem.RemoveLootItem();
		}

		// achievement
		Singleton<GlobalSocialGamingManager>.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_TACTICAL_ASSASSIN, (int)currentWeapon);
	}

	public void OnCreateWeapon(bool resetReadyToThrow = false)
	{
		// A new weapon of type currentWeapon is created only when an inventory exists and reports
		// dynamite. OnCreateSpecialWeapon creates it with no check.
		if(inventorySystem && inventorySystem.GetIsDynamiteAvailable())
		{
			weaponController.CreateNewWeapon(currentWeapon);			
		}
	}

	public void OnCreateSpecialWeapon()
	{
		weaponController.CreateNewWeapon(currentWeapon);			
	}

	// player character customization
	public void InitCustomizations ()
	{
		CharCustomizationManager custMgr = Singleton<CharCustomizationManager>.SharedInstance();
		CharacterSaveData charSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData;
		
		// Group IDs 0 to 2 are cast from the loop counter. Groups excluded for this character are
		// left as they are, and the rest get the saved item.
		for (int i = 0; i < 3; i++) {
			CharCustomizationManager.CharCustomGroupID groupId = (CharCustomizationManager.CharCustomGroupID)i;
			if(!custMgr.GetCharacterExcluded(charConfig.characterID, groupId))
			{
				ItemConfigurations.CharacterCustomization custItem = charSaveData.GetCustomizationItem(charConfig.characterID, groupId);
				custMgr.SetCharacterCustomization(this.gameObject, groupId, custItem);
			}
		}
	}
	
	public void SetRandomCustomizations ()
	{
		CharCustomizationManager custMgr = Singleton<CharCustomizationManager>.SharedInstance();
		CharacterSaveData charSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData;
		
		// go through all groups and set random values
		for (int i = 0; i < 3; i++) {
			CharCustomizationManager.CharCustomGroupID groupId = (CharCustomizationManager.CharCustomGroupID)i;
			CharCustomizationManager.CharCustomGroupConfig customGroup = custMgr.GetGroupConfig(groupId);
			if(!custMgr.GetCharacterExcluded(charConfig.characterID, groupId))
			{
				ItemConfigurations.CharacterCustomization custItem = custMgr.GetRandomGroupItem(groupId);
				custMgr.SetCharacterCustomization(this.gameObject, groupId, custItem);
				
				// saves all random values
				charSaveData.SetCustomizationItem(charConfig.characterID, groupId, custItem);
			}
		}
	}
	
	public void RemoveCustomizations (bool updateSaveData)
	{
		CharCustomizationManager custMgr = Singleton<CharCustomizationManager>.SharedInstance();
		CharacterSaveData charSaveData = Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData;
		
		for (int i = 0; i < 3; i++) {
			CharCustomizationManager.CharCustomGroupID groupId = (CharCustomizationManager.CharCustomGroupID)i;
			
			if(!custMgr.GetCharacterExcluded(charConfig.characterID, groupId))
			{
				// UNKOWN is applied to clear each group that is not excluded, and the save data
				// changes only when updateSaveData is true.
				custMgr.SetCharacterCustomization(gameObject, groupId, ItemConfigurations.CharacterCustomization.UNKOWN);
				
				if(updateSaveData)
				{
					charSaveData.SetCustomizationItem(charConfig.characterID, groupId, ItemConfigurations.CharacterCustomization.UNKOWN);	
				}
			}
		}
	}
	
	public void UpdateAnimationThrowSpeed ()
	{
		// Only the field changes here; the animator receives the value where SetFloat is called,
		// as in Start.
		throwSpeed = charConfig.GetThrowAnimationSpeed();
	}


	public void PlayVocalSound(VocalAudioController.VocalType vocalType, bool stopOtherSounds, float delay = 0.0f)
	{
		vocalController.PlayVocalSound(vocalType, stopOtherSounds, delay);
	}
	
	public void PlayVocalSound(VocalAudioController.VocalType vocalType)
	{
		vocalController.PlayVocalSound(vocalType, 0.0f);
	}

	public bool OnFishSticking(FishStickyBehaviour stickyFish)
	{
		bool fishSticked = false;
		
		Transform fishTransform = stickyFish.transform;
		// Picks the point with a free slot nearest the fish, by squared 2D distance. fishSticked
		// becomes true as soon as any free point is found.
		if(fishStickPoints.Length > 0 && hasFreeStickSpot )
		{
			CharacterFishStickPoint nearestFreePoint = null;
			float nearestDistance = float.MaxValue;
			for(int i = 0; i<fishStickPoints.Length; i++)
			{
				var stickPoint = fishStickPoints[i];
				
				if( stickPoint.HasFreePoint() )
				{
					float distance = CalriVel.Get2DDistanceSqr(fishTransform.position, stickPoint.transform.position);
					if(distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestFreePoint = stickPoint;
						fishSticked = true;
					}
				}
			}

			if(fishSticked)
			{
				nearestFreePoint.OnStick(stickyFish);
				// Only the first fish starts the pain state, the repeating damage vocals, the
				// optional half-speed boat slowdown and the tutorial arrow. Later fish only stick.
				if(!isFishSticking)
				{
					isFishSticking = true;
					charAnimator.SetBool(animHash.charInPainBool, isFishSticking);
					StartCoroutine(PlayStickyDamageVocals());

					if(stickyFish.GetUseBoatSlowdown())
						boatController.SetBoatSpeedMod(0.5f, 0.0f);

					if(!TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_STICKYFISH))
					{
						TutorialHintArrowCreator hintArrowLE = gameObject.AddComponent<TutorialHintArrowCreator>();
						hintArrowLE.hintID = TutorialHint.HintID.ARROW_STICKYFISH;
						hintArrowLE.customScale = new Vector3(0.7f,0.7f,1.0f);
						hintArrowLE.arrowOffset = new Vector3(0,50,0);
					}
				}
			}
			else
			{
				// No free point was found, so further sticks are refused until a point frees up.
				hasFreeStickSpot = false;
			}
		}
		
		return fishSticked;
	}

	public bool GetHasFreeStickSpot ()
	{
		return hasFreeStickSpot;
	}

	void OnUnstick (float force)
	{
		// Continues on the point unstuck last if it still holds fish, and otherwise on the first
		// non-empty point.
		if(lastUnstickIndex>-1)
		{
			UnstickStickPoint(force, lastUnstickIndex);
		}
		else
		{
			for(int i = 0; i<fishStickPoints.Length; i++)
			{
				if(!fishStickPoints[i].IsEmpty() )
				{
					UnstickStickPoint(force, i);
					break;
				}
			}
		}

		// Pain and boat speed are reset only once every point is empty.
		bool allFree = true;
		for(int i = 0; i<fishStickPoints.Length; i++)
		{
			if(!fishStickPoints[i].IsEmpty() )
			{
				allFree = false;
				break;
			}
		}
		if(allFree)
		{
			isFishSticking = false;
			charAnimator.SetBool(animHash.charInPainBool, isFishSticking);
			boatController.SetBoatSpeedMod(1.0f, 0.0f);
		}

	}

	void UnstickStickPoint(float force, int index, bool unstickAll = false)
	{
		fishStickPoints[index].OnUnstickFish(force, unstickAll);
		
		// Remembering the index makes the next OnUnstick work on the same point until it is empty.
		if(!fishStickPoints[index].IsEmpty())
		{
			lastUnstickIndex = index;
		}
		else
		{
			lastUnstickIndex = -1;
		}
		
		if(!hasFreeStickSpot && fishStickPoints[index].HasFreePoint())
		{
			hasFreeStickSpot = true;
		}
	}
	
	private IEnumerator PlayStickyDamageVocals()
	{
		vocalController.PlayVocalSound(VocalAudioController.VocalType.VOCAL_DAMAGE, true, true, 0.0f);
		// Restarts itself every second while a fish is stuck, so the damage vocal repeats until
		// isFishSticking is cleared.
		yield return new WaitForSeconds(1.0f);
		if(isFishSticking)
		{
			StartCoroutine(PlayStickyDamageVocals());
		}
	}

	public void UnstickAllFish()
	{
		if(isFishSticking)
		{
			for(int i = 0; i<fishStickPoints.Length; i++)
			{
				if(!fishStickPoints[i].IsEmpty() )
				{
					// Force 100 with unstickAll set clears each occupied point.
					UnstickStickPoint(100, i, true);
				}
			}

			isFishSticking = false;
			charAnimator.SetBool(animHash.charInPainBool, isFishSticking);
			boatController.SetBoatSpeedMod(1.0f, 0.0f);
		}
	}

	public void ShowDynamite()
	{
		// Activates only the first child of the Dynamite object, and only if that object was found
		// and has children.
		if(dynamite != null && dynamite.transform.childCount > 0)
		{
			dynamite.transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	public void CheckIdleSound()
	{
		for(int i = 0; i< idleSounds.Length ; i++)
		{
			// Every matching entry plays, so two entries with the same number both sound.
			if(currentSpecialIdleValue == idleSounds[i].specialIdleStateNumber && idleSounds[i].idleSoundName != string.Empty )
			{
				// Played in 3D at the character's position through the vocal controller's sound
				// group.
				MasterAudio.PlaySound3DAtVector3(vocalController.soundGroup,myTransform.position, 1.0f, null, 0.0f, idleSounds[i].idleSoundName);
			}
		}
	}
}
