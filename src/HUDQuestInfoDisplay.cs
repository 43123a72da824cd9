/*
 * Drives the in-level quest bar: a background sprite that widens from closeWidth to openWidth to
 * show the quest text, headline and reward, holds, then shrinks back to a compact progress
 * counter. InitQuest copies the quest's icon, attachments and reward prefab into the bar,
 * StartQuest opens it, and UpdateQuestCountDisplay feeds progress until the target is met. Update
 * animates the width every frame through the resize, openInfo and isWaiting flags. When a reward
 * is in, OnQuestChange flips questActive and starts the finished animation. The position tween
 * slides the bar, and OnQuestBarMoveFinished re-aims it for the next slide.
 */
using System.Collections;
using UnityEngine;

public class HUDQuestInfoDisplay : MonoBehaviour
{
	[SerializeField] private bool openInfo;
	[SerializeField] private bool resize;
	[SerializeField] private int textOffsetX;
	[SerializeField] private UIWidget levelInfoParent;
	[SerializeField] private float questDisplayTimeMax = 2;
	[SerializeField] private float questOutroDelay = 2;	
	private UISprite questIcon;
	private UILabel questProgress;
	private UILabel questAmount;
	private UILabel questProgressMax;
	private UILabel questHeadline;
	private UILabel questText;
	private TweenPosition tweenPosition;
	private UISprite questSpriteBg;
	private UIButtonScale buttonScale;
	private Quest quest;
	private QuestManager questManager;
	private UIWidget rewardContainer;
	private HUDRewardHandling rewardHandling;
	private float symbolTimer;
	private float symbolMaxTime = 1;
	private UIWidget questLimitation;
	private GameObject timeLimit;
	private UISprite fishSpotTimer;
	private GameObject weaponLimit;
	private UILabel questLimit;
	private TweenRotation timeLimitRotation;
	private TweenScale limitFailedScale;
	private UISprite levelInfoBox;
	private float defaultWidth;
	private float closeWidth = 137f;
	/// <summary>
	/// Static, so every instance shares it, and UpdateQuestBar overwrites it from the current
	/// layout.
	/// </summary>
	public static float openWidth = 600f;
	private float currentWidth;
	private float diffWidth;
	private float resizeTime = 0.5f;
	private bool isWaiting;
	private float displayOpenDelay = 3f;
	private float currentResizeDelayTime;
	private int currentProgress = -1;
	private bool questLimitReached = true;
	private int currentLimit = -1;
	private int progressMax;
	private float iconSizeMultiplier = 0.5f;		
	private bool questActive;
	private bool isNextQuestSet;
	private bool rewardReceived;
	
	
	
	
	private void Awake()
	{
		questIcon = transform.Find("NGUIQuestIcon").GetComponent<UISprite>();
		questProgress = transform.Find("NGUIQuestProgress").GetComponent<UILabel>();
		questAmount = transform.Find("NGUIQuestAmount").GetComponent<UILabel>();
		questProgressMax = transform.Find("NGUIQuestProgressMax").GetComponent<UILabel>();
		questText = transform.Find("NGUIQuestText").GetComponent<UILabel>();
		questHeadline = transform.Find("NGUIQuestHeadline").GetComponent<UILabel>();
		tweenPosition = GetComponent<TweenPosition>();
		rewardContainer = transform.Find("NGUIRewardContainer").GetComponent<UIWidget>();
	
		// Only bars with a level info parent subscribe to banner changes, and OnDestroy checks the
		// same field before unsubscribing.
		if(levelInfoParent)
		{
			levelInfoBox = levelInfoParent.transform.Find("LevelInfo").GetComponent<UISprite>();	
			Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += HandleOnBannerChanged;
		}

		questSpriteBg = GetComponent<UISprite>();
		closeWidth = 137f;
		currentWidth = closeWidth;

		defaultWidth = closeWidth;
		buttonScale = GetComponent<UIButtonScale>();
		
		rewardReceived = false;
		
		// Text and headline start transparent but enabled so that Update can fade them in with
		// TweenAlpha once the bar is mostly open.
		questText.alpha = 0;
		questText.enabled = true;
		questHeadline.alpha = 0;
		questHeadline.enabled = true;
		questHeadline.text = galrerel.Language.Get("T_QUEST_HEADER");
		
		tweenPosition.enabled = false;
		questProgress.alpha = 0;
		questAmount.alpha = 1;
		questProgressMax.alpha = 0;
	}
	
	/// <summary>
	/// A banner change shifts the layout, so the widths are recomputed. A bar that was holding open
	/// is snapped open at the new width.
	/// </summary>
	private void HandleOnBannerChanged()
	{
		UpdateQuestBar();
		if(isWaiting)
			OpenQuestBar(true);
	}
	
	private void Update()
	{
		if(resize)
		{
			if(openInfo)
			{
				// Width moves by diffWidth per resizeTime seconds, so a full open or close takes
				// about resizeTime at any frame rate.
				currentWidth += Time.deltaTime * diffWidth / resizeTime;	
				
				if(currentWidth >= openWidth)
				{
					
					currentWidth = openWidth;
					resize = false;
				}
				// Zero alpha serves as a not-yet-started flag, and setting 0.001 before the tween
				// keeps this branch from firing again. Text fades in at 75% of the extra width,
				// for example at 437 with closeWidth 137 and diffWidth 400.
				if(questText.alpha == 0 && currentWidth >= (closeWidth + diffWidth * 0.75f))
				{
					questText.alpha = 0.001f;
					TweenAlpha.Begin(questText.gameObject,resizeTime*0.4f,1);
                    // Once the reward is received the headline stays hidden, because
                    // StartQuestFinishedAnimation has given its space to the enlarged text.
                    if (!rewardReceived)
                    {
                        questHeadline.alpha = 0.001f;
                        TweenAlpha.Begin(questHeadline.gameObject, resizeTime * 0.4f, 1);
                    }
				}
				// The reward container appears later, at 95% of the extra width, with a much
				// shorter fade.
				if(rewardContainer.alpha == 0 && currentWidth >= (closeWidth + diffWidth * 0.95f))
				{
					rewardContainer.alpha = 0.001f;
					TweenAlpha.Begin(rewardContainer.gameObject,resizeTime*0.05f,1);
				}
				
			}
			else
			{
				currentWidth -= Time.deltaTime * diffWidth / resizeTime;	
				if(currentWidth <= closeWidth)
				{
					currentWidth= closeWidth;
					resize = false;
					buttonScale.enabled = true;
				 	
					// When a close finishes while a reward is in and the quest is still active,
					// OnQuestChange turns questActive off and starts the finished animation.
					if(rewardReceived && questActive)
					{
						OnQuestChange();
					}
					
				}
			}
			// The sprite width is written only when its integer value changes.
			if(((int)currentWidth) != questSpriteBg.width)
				questSpriteBg.width = (int)currentWidth;
			
			// At full width the hold timer is armed. If the reward is already received, isWaiting
			// is not set, so nothing closes the bar automatically.
			if(currentWidth == openWidth)
			{
				if(!rewardReceived)
					isWaiting = true;
				currentResizeDelayTime = displayOpenDelay;
			}
		}
		else if(isWaiting)
		{
			// Counts down the hold. A reward arriving during the hold cancels the wait.
			currentResizeDelayTime -= Time.deltaTime;
			if(rewardReceived)
				isWaiting = false;
			if(currentResizeDelayTime <= 0)
			{
				// The first hold lasts displayOpenDelay (3 s), and every later hold uses
				// questDisplayTimeMax.
				displayOpenDelay = questDisplayTimeMax;
				openInfo = false;
				resize = true;
				isWaiting = false;
				// Closing fades out the description, headline and reward and swaps the
				// total-amount label for the current/max progress labels.
				TweenAlpha.Begin(questText.gameObject,resizeTime*0.2f,0);
                TweenAlpha.Begin(questHeadline.gameObject, resizeTime * 0.2f, 0);
				TweenAlpha.Begin(rewardContainer.gameObject,resizeTime*0.05f,0);
			
				TweenAlpha.Begin(questAmount.gameObject,resizeTime*0.2f,0);
				TweenAlpha.Begin(questProgress.gameObject,resizeTime*0.2f,1);
				TweenAlpha.Begin(questProgressMax.gameObject,resizeTime*0.2f,1);
			}
		}
		
		// isNextQuestSet with an inactive quest marks a quest that has just ended. After
		// symbolMaxTime seconds the outro runs, delayed by questOutroDelay if that is positive.
		if(isNextQuestSet && !questActive)
		{

			symbolTimer += Time.deltaTime / symbolMaxTime;
			
			if(symbolTimer >= 1)
			{
				symbolTimer = 0;
				
				if(questOutroDelay > 0)
				{
					StartCoroutine(QuestOutro());
				}
				else
				{
					EndQuestFinishedAnimation();
				}
			}
		}
		
		
	}
	
	public void UpdateQuestCountDisplay()
	{
		if(!rewardReceived)
		{
		
			// Clamped so the counter never shows more than the target.
			currentProgress = Mathf.Min(quest.currentQuestCount,quest.maxAmount);
			questProgress.text = currentProgress.ToString();
			questProgressMax.text = "/"+quest.maxAmount.ToString();
			
			// Reaching the target flags the reward and toggles questActive, which StartQuest had
			// turned on, so the finished animation plays.
			if(quest.currentQuestCount >= quest.maxAmount)
			{
				
				rewardReceived = true;
				OnQuestChange();
			}
		}
	}
	
	/// <summary>
	/// A non-instant call only sets the flags and lets Update animate. An instant call snaps the
	/// width and text alpha. The button scale effect stays off until a close completes.
	/// </summary>
	public void OpenQuestBar(bool instant = false)
	{
		resize = true;
		openInfo = true;
		buttonScale.enabled = false;
		if(instant)
		{
			questSpriteBg.SetDimensions((int)openWidth,questSpriteBg.height);
			currentWidth = openWidth;
			questText.alpha = 1;
            questHeadline.alpha = 1;
		}
	}
	
	
	public void UpdateQuestBar()
	{
		// The open width fills the gap between the level info parent and this bar. For example,
		// parentPos 900, panelWidth 200, local x 10 and closeWidth 137 give diffWidth 553 and
		// openWidth 690.
		float panelWidth = levelInfoBox.width - levelInfoBox.transform.localPosition.x;
		
		
	
		float parentPos = (levelInfoParent.transform.parent.localPosition.x - transform.parent.localPosition.x);
		diffWidth = parentPos - (panelWidth + transform.localPosition.x + closeWidth);
		openWidth = closeWidth + diffWidth;
		
		UpdateLabels();

		
	}
	
	public void UpdateLabels()
	{
		float space = 4;
		// Label width is what remains of openWidth after the icon's right edge, the reward
		// container and 4 units of spacing.
		float maxLabelWidth = openWidth - (questIcon.transform.localPosition.x + questIcon.width*0.5f + rewardContainer.width + space);
		questText.width = (int)maxLabelWidth;
        questHeadline.width = questText.width;

		// Places the labels midway between the icon's right edge (icon x + half its width) and the
		// reward container's left side (openWidth − container width).
		float centerPos = openWidth*0.5f + (questIcon.transform.localPosition.x + questIcon.width * 0.5f - rewardContainer.width) * 0.5f;
		Vector3 labelPos = new Vector3(centerPos,questText.transform.localPosition.y,questText.transform.localPosition.z);
		questText.transform.localPosition = labelPos;
        labelPos.y = questHeadline.transform.localPosition.y;
        questHeadline.transform.localPosition = labelPos;
	}
	
	
	private void OnQuestChange()
	{
		// A toggle: the call from StartQuest activates the quest and starts the slide, and the
		// call on completion deactivates it and plays the finished animation.
		questActive = !questActive;
		if(questActive)
		{
			
			tweenPosition.enabled = true;
		}
		else
		{
			StartQuestFinishedAnimation();
		}
	}
	
	private void StartQuestFinishedAnimation()
	{
		questProgress.alpha = 0;
		questProgressMax.alpha = 0;
		questAmount.alpha = 1;
		
		// Setting color writes alpha 1, so the current alpha is saved here and restored after the
		// color change.
		float labelAlpha = questText.alpha;
		if(rewardReceived)
		{
			questText.text = galrerel.Language.Get("T_QUEST_ACCOMPLISHED");
			// Hands the reward widget its achieved state, which reparents it to the screen's
			// top-center anchor.
			rewardHandling.OnQuestAchieved();
			
			questText.color = new Color(0.0f,0.8f,0.17254902f,1.0f);
			questText.effectColor = new Color(0f,0.23529412f,0.078431375f,1.0f);
		}
		else
		{
			questText.text = galrerel.Language.Get("T_QUEST_FAILED");
			
		    questText.color = new Color(0.972549f,0.18431373f,0.18431373f,1.0f);
			questText.effectColor = new Color(0.32941177f,0,0,1.0f);
		}
		
		Vector3 labelPos = questText.transform.localPosition;
		// With the headline hidden, the text moves up by half the headline height and grows by the
		// headline font size to fill its space.
		labelPos.y+= questHeadline.height * 0.5f;
		questText.transform.localPosition = labelPos;
		
		questText.fontSize+= questHeadline.fontSize;
		questText.height = questText.fontSize;
		questText.alpha = labelAlpha;
		
		questHeadline.alpha = 0;
		
		// Reopens the bar to show the result. After a reward no hold is armed, so the bar stays
		// open until the outro.
		OpenQuestBar();
	}

	private IEnumerator QuestOutro()
	{
		// Cleared before waiting so that Update does not start another outro each time the symbol
		// timer fills.
		isNextQuestSet = false;
		yield return new WaitForSeconds(questOutroDelay);
		EndQuestFinishedAnimation();
	}
	
	private void EndQuestFinishedAnimation()
	{
		isNextQuestSet = false;
		
		// Slides the bar toward the target that the last OnQuestBarMoveFinished computed from
		// questActive at that moment.
		tweenPosition.enabled = true;
		rewardHandling.OnQuestFadeOut();
	}
	
	public void OnQuestBarMoveFinished()
	{
		tweenPosition.enabled = false;
		// Re-aims the tween from the current position. y is the sprite height when the quest is
		// active, otherwise −height/2 − 11; a height of 80 gives 80 or −51.
		tweenPosition.from = (transform.localPosition);
		if(questActive)
		{
			tweenPosition.to = (new Vector3(transform.localPosition.x,questSpriteBg.localSize.y,transform.localPosition.z));
		}
		else
		{
			tweenPosition.to = (new Vector3(transform.localPosition.x,-questSpriteBg.localSize.y*0.5f-11,transform.localPosition.z));
		}
		// The tween is disabled here, so rewinding does not move the bar until the tween is
		// enabled again.
		tweenPosition.ResetToBeginning();
		
		if(questActive)
		{
			OpenQuestBar(true);
		}
		else
		{
			if(!rewardReceived)
			{
				if(limitFailedScale)
				{
					limitFailedScale.enabled = false;
				}
			}
		}
	}
	
	public void InitQuest(QuestManager qm)
	{
		questManager = qm;
		
		// When the level has quests disabled, the whole bar is destroyed and the fields are left
		// unset.
		if(!questManager.useQuests)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		quest = questManager.selectedQuest;
		questText.text = quest.desc;
		UIAtlas atlas = (UIAtlas)quest.questInfoIcon.atlas;
		
		// The copied icon and attachments keep the quest's relative depths, raised by 24.
		int depthOffset = 24;
		
		questIcon.depth = quest.questInfoIcon.depth + depthOffset;
		questIcon.atlas = atlas;
		questIcon.spriteName = quest.questInfoIcon.spriteName;
		questIcon.color = quest.questInfoIcon.color;
		questIcon.MakePixelPerfect();
		questIcon.SetDimensions(quest.questInfoIcon.width,quest.questInfoIcon.height);

		int layer = LayerMask.NameToLayer("UI");
		
		// Each child of the quest other than QuestSprite is copied as a UI2DSprite under the icon.
		// Its local position and rotation are kept, its x and y scale are multiplied by 100, and z
		// is set to 100.
		for (int i = 0; i < quest.transform.childCount; i++)
		{
            if (quest.transform.GetChild(i).name != "QuestSprite")
            {
                GameObject go = new GameObject();
                go.transform.parent = questIcon.transform;

                Vector3 pos = quest.transform.GetChild(i).transform.localPosition;
                Quaternion rot = quest.transform.GetChild(i).transform.localRotation;
                
                go.transform.localPosition = pos;
                go.transform.localRotation = rot;
                go.transform.localScale = new Vector3(quest.transform.GetChild(i).transform.localScale.x,quest.transform.GetChild(i).transform.localScale.y,1)*100;
                // Numbering follows the child index, so a skipped QuestSprite leaves a gap in the
                // names.
                go.name = "Attachment"+(i+1).ToString();
                go.layer = layer;
                
                UI2DSprite attSprite = go.AddComponent<UI2DSprite>();
                UI2DSprite sprite = quest.transform.GetChild(i).GetComponent<UI2DSprite>();
                attSprite.sprite2D = sprite.sprite2D;
                attSprite.MakePixelPerfect();
                attSprite.SetDimensions(sprite.width,sprite.height);
                attSprite.depth = sprite.depth + depthOffset;
                attSprite.color = sprite.color;
            }
		}			
		
		// The reward prefab sits under rewardContainer at identity placement. Its
		// HUDRewardHandling is used later by the finished and outro steps.
		GameObject rewardContainerPrefab = (GameObject)Instantiate(quest.rewardPrefab);
		rewardHandling = rewardContainerPrefab.GetComponent<HUDRewardHandling>();
		rewardHandling.transform.parent = rewardContainer.transform;
		rewardHandling.transform.localPosition = Vector3.zero;
		rewardHandling.transform.localScale = Vector3.one;
		
		float maxPosX = questIcon.transform.localPosition.x + (questIcon.localSize.x*0.5f)*questIcon.transform.localScale.x;
		Vector3 amountPos = questProgressMax.transform.localPosition;
		amountPos.x = maxPosX + 5;
		
		questProgress.alpha = 0;
		questProgress.text = quest.currentQuestCount.ToString();
		questAmount.text = quest.maxAmount.ToString();
		questProgressMax.text = "/"+quest.maxAmount.ToString();
		
		questProgress.alpha = 0;
		
		// Resets per-quest state so that progress tracking starts fresh for the new quest.
		rewardReceived = false;
		currentProgress = -1;
		currentLimit = -1;
		questLimitReached = false;
	}
	
	/// <summary>
	/// Order matters here. UpdateQuestBar computes openWidth before the width snaps to it, and
	/// OnQuestBarMoveFinished aims the tween while questActive is still false. OnQuestChange then
	/// activates the quest and starts the slide, and the first Update only arms the hold timer.
	/// </summary>
	public void StartQuest()
	{
		
		isNextQuestSet = true;
		UpdateQuestBar();
		questSpriteBg.width = (int)openWidth;
		currentWidth = openWidth;
		OnQuestBarMoveFinished();
		OpenQuestBar();
		OnQuestChange();
		
	}
	
	
	void OnClick()
	{
		// Clicks reopen the bar only when it is neither resizing nor holding open.
		if(!resize && !isWaiting)
		{
			OpenQuestBar();
		}
	}
	
	private void OnDestroy()
	{
		// Unsubscribes only under the same condition used for subscribing in Awake.
		GlobalAdManager adManager = Singleton<GlobalAdManager>.SharedInstance();
		
		if(adManager != null && levelInfoParent != null)
		{
			adManager.OnBannerChanged -= HandleOnBannerChanged;
		}
	}
}
