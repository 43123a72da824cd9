/*
 * Shows the current quest for the level chosen in a carousel: its icon with copied attachment
 * sprites, its description, its target amount and its reward. SetQuest looks up the level's quest
 * manager and destroys this panel if quests are off. Otherwise it has the quest system pick a new
 * quest, copies that quest's icon and child sprites into this panel and calls UpdateQuestReward.
 * OnEnable repeats SetQuest for the last carousel item and subscribes to item unlocks. When the
 * shown reward item is unlocked the reward is refreshed, one frame later if the manager still
 * lists that same item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MenuQuestDisplay : MonoBehaviour
{
    //QuestIcon
    private UISprite questIcon;
    private UILabel questAmount;
    private UILabel questText;

    private Quest quest;
    private QuestManager questManager;

    private float iconSizeMultiplier = 0.5f;
    
    private ItemConfig itemConfig;
    private UI2DSprite rewardIcon;
    private UILabel rewardLabel;

    private HUDRewardHandling rewardHandling;

    private GameObject customHead;
    private CarouselItemLevel currentCil;

    private GameObject anchorFace;
    private GameObject anchorGlasses;
    private GameObject anchorHat;

    private Vector3 rewardPositionDefault;

    void Awake()
    {
        this.questIcon = CalriVel.GetChildByName(this.gameObject, "QuestIcon").GetComponent<UISprite>();
        this.questAmount = CalriVel.GetChildByName(this.gameObject, "LabelAmount").GetComponent<UILabel>();
        this.questText = CalriVel.GetChildByName(this.gameObject, "LabelDescription").GetComponent<UILabel>();
        
        this.rewardIcon = CalriVel.GetChildByName(this.gameObject, "RewardIcon").GetComponent<UI2DSprite>();

        this.rewardLabel = CalriVel.GetChildByName(this.gameObject, "LabelReward").GetComponent<UILabel>();

        this.customHead = CalriVel.GetChildByName(this.gameObject, "CustomHead");

        this.anchorFace = CalriVel.GetChildByName(this.customHead, "AnchorFace");
        this.anchorGlasses = CalriVel.GetChildByName(this.customHead, "AnchorGlasses");
        this.anchorHat = CalriVel.GetChildByName(this.customHead, "AnchorHat");

        // The head stays hidden until the reward is a character customization item.
        this.customHead.SetActive(false);
        this.rewardPositionDefault = this.rewardIcon.transform.position;
    }

    /// <summary>
    /// Reacts only to unlocks of the item currently shown as the reward. If the manager already
    /// lists a different reward, the refresh happens now; if it still lists the same item, the
    /// refresh is deferred one frame through UpdateQuestRewardWithDelay.
    /// </summary>
    private void HandleEventOnItemUnlocked(ItemConfig itemConfig)
    {
        if (this.questManager != null &&
            this.itemConfig == itemConfig)
        {
            if (this.questManager.rewardItemConfig != itemConfig)
            {
                this.UpdateQuestReward();
            }
            else
            {               
                StartCoroutine(this.UpdateQuestRewardWithDelay());
            }
        }
    }

    IEnumerator UpdateQuestRewardWithDelay()
    {
        yield return null;

        this.UpdateQuestReward();
    }

    /// <summary>
    /// currentCil is null on the first enable. Later enables re-run SetQuest, which also picks a
    /// new quest.
    /// </summary>
    void OnEnable()
    {
        if (this.currentCil != null)
        {
            this.SetQuest(this.currentCil);   
        }

        // Paired with the removal in OnDisable, so unlocks are ignored while the panel is
        // disabled.
        ItemManager.EventOnItemUnlocked += HandleEventOnItemUnlocked;
    }

    void OnDisable()
    {
        ItemManager.EventOnItemUnlocked -= HandleEventOnItemUnlocked;
    }

    /// <summary>
    /// Does nothing when there is no manager or no reward item.
    /// </summary>
    public void UpdateQuestReward()
    {
        if (this.questManager != null && this.questManager.rewardItemConfig != null)
        {
            this.itemConfig = this.questManager.rewardItemConfig;
            this.rewardIcon.sprite2D = this.itemConfig.iconSprite;

            this.rewardIcon.MakePixelPerfect();
            // The ratio comes from the sprite bounds, so a 64×32 sprite gives 2.
            this.rewardIcon.aspectRatio = rewardIcon.sprite2D.bounds.size.x / rewardIcon.sprite2D.bounds.size.y;
            this.rewardIcon.height = 50;

            // Only dollar and coin packages show an amount; other rewards clear the label.
            if (itemConfig.itemID is ItemConfigurations.DollarPackage || itemConfig.itemID is ItemConfigurations.CoinPackage)
            {
                this.rewardLabel.text = this.questManager.rewardItemConfig.amount.ToString();
            }
            else
            {
                this.rewardLabel.text = string.Empty;
            }

            if (this.questManager.rewardItemConfig.itemID is ItemConfigurations.CharacterCustomization)
            {
                this.customHead.SetActive(true);
                this.rewardIcon.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                int itemId = 0;
                itemId = (int)this.questManager.rewardItemConfig.itemID;
                // The branch follows the numeric item ID. Below 1000 the icon is centred at 0.4
                // scale over the head. From 1000 to 1999 it is placed at the hat anchor at full
                // scale, with the head hidden. From 2000 up it sits at the face anchor at 0.4
                // scale over the head. For example, an ID of 1500 takes the hat branch.
                if (itemId < 1000)
                {
                    rewardIcon.transform.localPosition = Vector3.zero;
                }
                else if (itemId < 2000)
                {
                    rewardIcon.transform.localPosition = anchorHat.transform.localPosition;

                    rewardIcon.transform.localScale = Vector3.one;
                    this.customHead.SetActive(false);
                }
                else
                {
                    rewardIcon.transform.localPosition = anchorFace.transform.localPosition;
                }
            }
            else
            {
                this.customHead.SetActive(false);
                rewardIcon.transform.localPosition = Vector3.zero;
                rewardIcon.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Has a new quest selected for the level, then removes the attachment objects created by the
    /// previous SetQuest. Destroy takes effect at the end of the frame, so childCount stays
    /// constant during the loop and every child is reached.
    /// </summary>
    private void InitQuests()
    {
        Singleton<QuestSystem>.SharedInstance().SelectNewQuest((LevelConfigurations.LevelID)((int)this.currentCil.itemID));

        if(this.questIcon.transform.childCount > 0)
        {
            for (int i = 0; i < this.questIcon.transform.childCount; i++)
            {
                Destroy(this.questIcon.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Takes the carousel item's ID as a level ID.
    /// </summary>
    public void SetQuest(CarouselItemLevel cil)
    {
        this.questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger((LevelConfigurations.LevelID)((int)cil.itemID));
        currentCil = cil;

        if(!questManager.useQuests)
        {
            // A level without quests removes this whole panel; the return skips the rest of the
            // setup.
            GameObject.Destroy(this.gameObject);
            return;
        }

        this.InitQuests();
        this.quest = this.questManager.selectedQuest;

        this.questText.text = this.quest.desc;

        UIAtlas a = quest.questInfoIcon.atlas;
        // The same 24 is added to the icon's depth and to each attachment's depth. This keeps
        // their relative order from the quest while drawing them all higher.
        const int depthOffset = 24;
        questIcon.depth = quest.questInfoIcon.depth + depthOffset;
        questIcon.atlas = a;
        questIcon.spriteName = this.quest.questInfoIcon.spriteName;
        questIcon.color = this.quest.questInfoIcon.color;
        
        questIcon.MakePixelPerfect();
        // Runs after MakePixelPerfect, so the final size matches the quest's icon and not the
        // sprite's native size.
        questIcon.SetDimensions(quest.questInfoIcon.width, quest.questInfoIcon.height);

        UpdateQuestReward();

        int layer = LayerMask.NameToLayer("UI");
        // Every child of the quest except "QuestSprite" is copied as a new UI2DSprite under the
        // icon, on the UI layer. Its x and y scale are multiplied by 100 and its z scale becomes
        // 100; for example, a child scaled (0.01, 0.01, 5) becomes (1, 1, 100).
        for(int i = 0; i < this.quest.transform.childCount; i++)
        {
            if(this.quest.transform.GetChild(i).name != "QuestSprite")
            {
                GameObject attachment = new GameObject();

                attachment.transform.parent = this.questIcon.transform;

                Vector3 attachmentLocalPosition = this.quest.transform.GetChild(i).transform.localPosition;
                Quaternion attachmentLocalRotation = this.quest.transform.GetChild(i).transform.localRotation;

                attachment.transform.localPosition = attachmentLocalPosition;
                attachment.transform.localRotation = attachmentLocalRotation;
                attachment.transform.localScale = new Vector3 (
                    this.quest.transform.GetChild(i).transform.localScale.x,
                    this.quest.transform.GetChild(i).transform.localScale.y,
                    1.0f) * 100.0f;
                // Numbered from the child index, so a skipped "QuestSprite" leaves a gap in the
                // numbering.
                attachment.name = "Attachment" + (i + 1).ToString();

                attachment.layer = layer;
                UI2DSprite attachedSprite = attachment.AddComponent<UI2DSprite>();

                UI2DSprite questSpriteAttachment = this.quest.transform.GetChild(i).GetComponent<UI2DSprite>();

                attachedSprite.sprite2D = questSpriteAttachment.sprite2D;
                attachedSprite.MakePixelPerfect();
                attachedSprite.SetDimensions(questSpriteAttachment.width, questSpriteAttachment.height);

                attachedSprite.depth = questSpriteAttachment.depth + depthOffset;
                attachedSprite.color = questSpriteAttachment.color;
            }                
        }

        this.questAmount.text = this.quest.maxAmount.ToString();  
    }
}
