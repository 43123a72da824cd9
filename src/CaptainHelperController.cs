/*
 * Shows a captain character with a speech bubble that gives the player a hint. Create picks the
 * localized text and icon for a hint ID, then rolls a chance to start ShowCaptain. ShowCaptain
 * waits, plays the enter animation, grows the bubble, plays a vocal line and, after showTime,
 * starts HideCaptain. The fadeInActive and fadeOutActive flags are shared by all methods to keep a
 * show and a hide from overlapping. The coroutines are started by name so that OnFadeOut and
 * UseCaptainHelper can stop them. Awake must have found the child objects before Create is called.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class CaptainHelperController : MonoBehaviour 
{
    /// <summary>
    /// Chance that a hint actually appears, compared against UnityEngine.Random.value, which lies
    /// in [0, 1].
    /// </summary>
    private const float DEFAULT_CAPTAIN_CHANCE = 0.35f;
    
    public Sprite catchSprite;
    public Sprite customCharSprite;
    public Sprite customBoatSprite;
    public Sprite dynamiteSprite;
    public Sprite sellSprite;
    public Sprite cupSprite;
    public Sprite lunchboxSprite;

    public List<string> vocalSoundList;

    /// <summary>
    /// Index of the next vocal in vocalSoundList; it wraps back to 0 once it reaches the count.
    /// </summary>
    private int vocalID = 0;
    private string lastVocalIndexName;

    float moveInDuration = 0.3f;
    float moveOutDuration = 0.5f;
    /// <summary>
    /// Seconds the bubble stays fully shown before the hide starts.
    /// </summary>
    float showTime = 5;
    
    private DarkTonic.MasterAudio.PlaySoundResult vocalSound;
	
	Vector3 origPosition;
	GameObject captainObject;
    GameObject speechBubble;
	Vector3 bubbleOrigScale;
    UI2DSprite iconSprite;
	Animator captnAnimator;
    UILabel captainHint;
    /// <summary>
    /// Set in Create and only written to the label in ShowCaptain, so it carries the text chosen by
    /// the latest Create call.
    /// </summary>
    string captainText = string.Empty;
    bool fadeOutActive = false;
    bool fadeInActive = false;
    private bool useCaptainHelper = true;

    private UIPanel captainPanel;

    /// <summary>
    /// Create has no case for CAPTAIN_FISHINGBOX, CAPTAIN_LUNCHBOX or CAPTAIN_MAX. Those IDs keep
    /// the default chance and the text left by the previous call.
    /// </summary>
    public enum CAPTAIN_ID
    {
		CAPTAIN_LEVELS,
		CAPTAIN_CHARACTERS,
		CAPTAIN_BOATS,
		CAPTAIN_WEAPONS,
        CAPTAIN_FISHINGBOX,
        CAPTAIN_CUP_WON,
        CAPTAIN_CUP_LOST,
        CAPTAIN_CATCH,
        CAPTAIN_WELCOME,
        CAPTAIN_LUNCHBOX,
        CAPTAIN_MAX
    }
		
	private void Awake () 
	{
		captainObject = CalriVel.GetChildByName(gameObject, "CaptainParent");
        speechBubble = CalriVel.GetChildByName(gameObject, "SpeechBubble");
        iconSprite = CalriVel.GetChildByName(gameObject, "Icon").GetComponent<UI2DSprite>();
        captainHint = CalriVel.GetChildByName(gameObject, "LabelHint").GetComponent<UILabel>();
		
        // The bubble's authored scale is stored and then collapsed to zero, so that ShowCaptain
        // can tween it back up to bubbleOrigScale.
        origPosition = captainObject.transform.localPosition;
        bubbleOrigScale = speechBubble.transform.localScale;
        speechBubble.transform.localScale = Vector3.zero;
        iconSprite.sprite2D = null;
        
		// The animator is optional. Without one, captainObject is never activated by ShowCaptain
		// and only the bubble appears.
		captnAnimator = GetComponentInChildren<Animator>();
        if (captnAnimator != null)
        {
            captnAnimator.enabled = false;
            captainObject.transform.localScale = Vector3.one;
        }  

	    captainPanel = GetComponent<UIPanel>();
		
		captainObject.SetActive(false);
        speechBubble.SetActive(false);
    }

    public void Create(CaptainHelperController.CAPTAIN_ID hintID)
    {
        if (!useCaptainHelper)
        {
            return;
        }

        // Activated before the chance roll, so the bubble stays active at zero scale if the roll
        // fails.
        speechBubble.SetActive(true);

		float chance = DEFAULT_CAPTAIN_CHANCE;
        int randomCaptainHint = 1;

        switch (hintID)
        {
			case CAPTAIN_ID.CAPTAIN_WELCOME:
				chance = 1f;
				captainText = galrerel.Language.Get("T_CAPTAIN_WELCOME");
                iconSprite.sprite2D = null;
				break;

			case CAPTAIN_ID.CAPTAIN_LEVELS:
			    ItemSaveData itemSaveData = UserProfile.SharedInstance().GetSaveData().itemSaveData;
			    bool showCatchOfFameEarning = false;
			    // Checks the first 28 WallOfFameCollection values. Any item still marked new
			    // switches this hint to the catch-of-fame text.
			    for (int i = 0; i < 28; ++i)
			    {
			        if (itemSaveData.GetIsItemNew((ItemConfigurations.WallOfFameCollection)i))
			        {
			            showCatchOfFameEarning = true;
			            break;
			        }
			    }

			    if (showCatchOfFameEarning)
			    {
					captainText = galrerel.Language.Get("T_CAPTAIN_CATCHOFFAME_1");
			        iconSprite.sprite2D = catchSprite;
			    }
			    else
			    {
                    // The integer Random.Range excludes its maximum, so this yields 1 or 2. Only
                    // hint 1 gets the cup icon.
                    randomCaptainHint = UnityEngine.Random.Range(1, 3);
                    captainText = galrerel.Language.Get("T_CAPTAIN_CUPS_" + randomCaptainHint);
			        iconSprite.sprite2D = null;

                    if (randomCaptainHint == 1)
                    {
                        iconSprite.sprite2D = cupSprite;
                    }
			    }

				break;

			case CAPTAIN_ID.CAPTAIN_CHARACTERS:
                // Yields 1 to 3. Only hint 3 shows the custom-character icon.
                randomCaptainHint = UnityEngine.Random.Range(1, 4);
                captainText = galrerel.Language.Get("T_CAPTAIN_CHAR_" + randomCaptainHint);
                iconSprite.sprite2D = null;
                if (randomCaptainHint == 3)
                {
                    iconSprite.sprite2D = customCharSprite;
                }
				break;

			case CAPTAIN_ID.CAPTAIN_BOATS:
                randomCaptainHint = UnityEngine.Random.Range(1, 4);
				captainText = galrerel.Language.Get("T_CAPTAIN_BOAT_" + randomCaptainHint);
                iconSprite.sprite2D = null;
                if (randomCaptainHint == 3)
                {
                    iconSprite.sprite2D = customBoatSprite;
                }
				break;

			case CAPTAIN_ID.CAPTAIN_WEAPONS:
                // A remaining refill time of zero switches to the lunchbox hint and raises the
                // chance to 75%.
                if (MenuRefillDynamiteDisplay.GetSecondsRemaining() == 0)
                {
					chance = 0.75f;
					captainText = galrerel.Language.Get("T_CAPTAIN_WEAPONS_4");
                    iconSprite.sprite2D = lunchboxSprite;
                }
                else
                {
				    FishingBoxSaveData fishingBoxSaveData = UserProfile.SharedInstance().GetSaveData().playerSaveData.fishingBox;
				    FishingBoxConfig nextBoxConfig = null;
				    // No next box is looked up at LEVEL_7, which leaves nextBoxConfig null and
				    // falls through to the generic weapon hints.
				    if (fishingBoxSaveData.currentBoxID != FishingBoxManager.FishingBoxID.LEVEL_7)
				    {
				        nextBoxConfig = FishingBoxManager.SharedInstance().GetBoxConfig(fishingBoxSaveData.currentBoxID + 1);
				    }
				    // Offered when the next box's price fits the player's money in cents. For
				    // example, a price of 500 with 750 available shows the box hint at 75%.
				    if (nextBoxConfig != null && nextBoxConfig.priceInCents <= UserProfile.SharedInstance().GetSaveData().playerSaveData.money.GetAllInCents())
				    {
                        chance = 0.75f;
						captainText = galrerel.Language.Get("T_CAPTAIN_FISHINGBOX_1");
				        iconSprite.sprite2D = nextBoxConfig.inventarSprite;
				    }
				    else
				    {
					    // Yields 1 to 4. Hints 1, 3 and 4 each get their own icon; hint 2 has
					    // none.
					    randomCaptainHint = UnityEngine.Random.Range(1, 5);
						captainText = galrerel.Language.Get("T_CAPTAIN_WEAPONS_" + randomCaptainHint);
					    iconSprite.sprite2D = null;
						
						if (randomCaptainHint == 1)
						{
						    iconSprite.sprite2D = dynamiteSprite;
						}
						if (randomCaptainHint == 3)
						{
						    iconSprite.sprite2D = sellSprite;
						}
                        if (randomCaptainHint == 4)
                        {
                            iconSprite.sprite2D = lunchboxSprite;
                        }
				    }
                }
				break;

            case CAPTAIN_ID.CAPTAIN_CUP_WON:
				captainText = galrerel.Language.Get("T_CAPTAIN_CUPREWARDS_1");
                iconSprite.sprite2D = cupSprite;
                break;

            case CAPTAIN_ID.CAPTAIN_CUP_LOST:
				captainText = galrerel.Language.Get("T_CAPTAIN_CUPREWARDS_2");
                iconSprite.sprite2D = null;
                break;

			case CAPTAIN_ID.CAPTAIN_CATCH:
			    chance = 0f;
				break;
        }

        // The icon stays invisible until ShowCaptain sets its alpha to 1 together with the text.
        iconSprite.alpha = 0;

        float randomChance = UnityEngine.Random.value;
        // Nothing starts while a show or hide is running. For example, with chance 0.35 a roll of
        // 0.2 shows the captain and 0.5 does not.
        if (randomChance <= chance && !fadeInActive && !fadeOutActive)
        {
            // Undoes the zero alpha that OnFadeOut sets when it cancels a pending show.
            captainPanel.alpha = 1f;
            StartCoroutine("ShowCaptain");
        }
    }
    
    IEnumerator ShowCaptain()
    {
        if (fadeOutActive)
        {
            yield break;
        }

        fadeInActive = true;

        // Delay before the captain appears; OnFadeOut can cancel the show within this window.
        yield return new WaitForSeconds(2.5f);
        
        // START scene change animation
		if (captnAnimator != null)
		{
	        captainObject.SetActive(true);
	        captnAnimator.enabled = true;
	        captnAnimator.SetTrigger(AnimationHashIDs.SharedInstance().captainEnterTrigger);
		}
        // wait for scale out & first part of scene change animation
		captainHint.text = captainText;
        iconSprite.alpha = 1;
        
        // About 0.8 s after the enter trigger, the bubble grows to full size over moveInDuration.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(moveInDuration);
		TweenScale.Begin(speechBubble, moveInDuration, bubbleOrigScale);
        PlayVocalSound();
        // wait for bubble to full scale and show captain hint for some time
        yield return new WaitForSeconds(showTime);

        // If OnFadeOut already started a hide, a second one is not started.
        if (!fadeOutActive)
        {
            StartCoroutine("HideCaptain");
		}

        // Cleared only after the full showTime, so Create refuses new hints for the whole show.
        fadeInActive = false;
    }

    IEnumerator HideCaptain()
    {
        // Stopping the show keeps it from reactivating the captain after the hide has begun.
        if (fadeInActive)
        {
            StopCoroutine("ShowCaptain");
            fadeInActive = false;
        }
        
        fadeOutActive = true;

        TweenScale.Begin(speechBubble, moveInDuration, Vector3.zero);
		// The leave trigger fires only if the captain was visible, once the bubble has shrunk. The
		// total hide then takes about 0.8 s.
		if (captnAnimator != null && captainObject.activeSelf)
		{
	        yield return new WaitForSeconds(moveInDuration);
	        captnAnimator.SetTrigger(AnimationHashIDs.SharedInstance().captainLeaveTrigger);
		}
        // wait for bubble to scale down again and start scene change animation
        yield return new WaitForSeconds(moveOutDuration);
        // wait for remaining scene change animation
		if (captnAnimator != null)
		{
	        captnAnimator.enabled = false;
		}
		captainObject.SetActive(false);
        speechBubble.SetActive(false);

        fadeOutActive = false;
    }

    /// <summary>
    /// A show that is still in its delay is cancelled at once by hiding the panel and snapping the
    /// bubble to zero. A visible captain gets the animated HideCaptain.
    /// </summary>
    public void OnFadeOut()
    {
        // Only acts when the captain is visible or about to enter, and not already leaving.
        if ((captainObject.activeSelf || fadeInActive) && !fadeOutActive)
        {
            if (fadeInActive)
            {
                captainPanel.alpha = 0f;
                StopCoroutine("ShowCaptain");
                fadeInActive = false;
                StopVocalSound();
                TweenScale.Begin(speechBubble, 0f, Vector3.zero);
            }

            if (captainObject.activeSelf)
            {
                StartCoroutine("HideCaptain");
            }
        }
    }             

    /// <summary>
    /// Plays the vocal names in list order, wrapping at the end. For example, with three names it
    /// plays 0, 1, 2, 0. Any still-playing previous vocal is stopped first.
    /// </summary>
    public void PlayVocalSound()
    {
        if (vocalSoundList.Count == 0)
        {
            return;
        }
        if (vocalID >= vocalSoundList.Count)
        {
            vocalID = 0;
        }

        string soundName = vocalSoundList[vocalID];
        if (vocalID == vocalSoundList.Count && vocalSoundList.Count > 1)
        {
            lastVocalIndexName = vocalSoundList[vocalSoundList.Count - 1];
            ResortVocals(vocalSoundList);
            if (vocalSoundList[0] != lastVocalIndexName)
            {
                soundName = vocalSoundList[0];
            }
            else
            {
                soundName = vocalSoundList[1];
            }
        }

        if (vocalSound != null)
        {
            vocalSound.ActingVariation.Stop(false);
        }

        // An empty name in the list is a silent turn; vocalSound is cleared, so there is nothing
        // to stop later.
        if (soundName != string.Empty)
        {
            // Plays variation soundName of the GroupMenuSFX group at this object's position with
            // volume 1.
            vocalSound = MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", transform.position, 1f, null, 0f, soundName);
        }
        else
        {
            // disable Captain sound
            vocalSound = null;
        }

        vocalID++;
    }

    private void StopVocalSound()
    {
        if (vocalSound != null)
        {
            vocalSound.ActingVariation.Stop(false);
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle: each position i is swapped with a random index from i up to the last,
    /// because the integer Range excludes Count.
    /// </summary>
    private void ResortVocals(List<string> vocals)
    {
        for (int i = 0; i < vocals.Count; i++)
        {
            Swap(vocals, i, UnityEngine.Random.Range(i, vocals.Count));
        }
    }

    private void Swap(List<string> arrayObjects, int index1, int index2)
    {
        string tmp = arrayObjects[index1];
        arrayObjects[index1] = arrayObjects[index2];
        arrayObjects[index2] = tmp;
    }

    /// <summary>
    /// Passing false blocks future Create calls and tears down any running show or hide at once,
    /// without animation.
    /// </summary>
    public void UseCaptainHelper(bool use)
    {
        useCaptainHelper = use;
        if (!use)
        {
            if (fadeInActive)
            {
                StopCoroutine("ShowCaptain");
                if (captnAnimator != null)
                {
                    captnAnimator.enabled = false;
                }
                TweenScale.Begin(speechBubble, 0f, Vector3.zero);
                captainObject.SetActive(false);
                speechBubble.SetActive(false);
                fadeInActive = false;
            }
            if (fadeOutActive)
            {
                StopCoroutine("HideCaptain");
                if (captnAnimator != null)
                {
                    captnAnimator.enabled = false;
                }
                TweenScale.Begin(speechBubble, 0f, Vector3.zero);
                captainObject.SetActive(false);
                speechBubble.SetActive(false);
                fadeOutActive = false;
            }

            StopVocalSound();
        }
    }
}
