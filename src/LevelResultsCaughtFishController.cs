/*
 * Builds the fish rows of a level results screen and slides them into view one after another.
 * Start hides the row template, and InitAndStart must come after it, because Init copies that
 * template. Init makes one row for each fish ID in the league's overall level dictionary, showing
 * its icon, the player's count, the opponent's count and its score value. Each row starts one UI
 * height below its parent. Update then calls FadeInItem once per interval until every row has been
 * tweened to its slot. FadeOut moves the whole panel down by the same UI height.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelResultsCaughtFishController : MonoBehaviour
{
	private UIRoot uiRoot;
	private float camHeight;
	private List<GameObject> fishItemList;

	private bool runFadeIn;
	private float fadeInTimer;
	private float delayBetweenItems = 0.25f;
	private int currentFishItem;
	private GameObject itemTemplate;
	

	public float itemFadeInDuration = 0.25f;


	void Start ()
	{
		itemTemplate = CalriVel.GetChildByName(gameObject, "ItemTemplate");
		itemTemplate.SetActive(false);
	}

	private void Init()
	{
		uiRoot = GameObject.Find("NGUI_UI_Root").GetComponent<UIRoot>();
		// Multiplying activeHeight / Screen.height back by Screen.height gives the NGUI UI height,
		// equal to activeHeight up to float rounding. Ceil rounds any rounding error up to a whole
		// unit.
		float scaleFactor = (float)uiRoot.activeHeight / Screen.height;
		camHeight = Mathf.Ceil(Screen.height * scaleFactor);	

		Dictionary<FishController.FishID, int> overallDict = Singleton<LeagueManager>.SharedInstance().overallLevelFishDict;
		Dictionary<FishController.FishID, int> myFishDict = Singleton<UserProfile>.SharedInstance().collectedLevelFish;
		Dictionary<FishController.FishID, int> opFishDict = Singleton<LeagueManager>.SharedInstance().opLevelFishDict;

		GameObject itemParent = CalriVel.GetChildByName(gameObject, "Objects");

		fishItemList = new List<GameObject>();
		foreach(KeyValuePair<FishController.FishID, int> kvPair in overallDict)
		{
			// The lookup can return null. Only the boss fish has a fallback, the FishController on
			// the boss zone's boss fish.
			FishController fish = FishCollection.GetFishController(kvPair.Key);

			if(fish == null)
			{
				//NOTE: FishController for the boss fish is the one attached to the boss fish prefab.
				//Find that FishController here. It's different from the normal fish, since that one has
				//another sprite.
				if(kvPair.Key == FishController.FishID.BOSSFISH)
				{
					if(LevelController.instance.GetBossZone() != null)
					{
						fish = LevelController.instance.GetBossZone().bossFish.GetComponent<FishController>();
					}

					if(fish == null)
					{
						// A return here ends all of Init, so entries after an unresolved fish get
						// no row, and rows built so far stay in the list.
						return;
					}
				}
				else
				{
					return;
				}
			}

			GameObject item = (GameObject)Instantiate(itemTemplate);
			item.SetActive(true);
			item.name = "FishItem";
			item.transform.parent = itemParent.transform;
			item.transform.localScale = itemTemplate.transform.localScale;
			// A row starts one full UI height below the parent's origin, so FadeInItem can slide
			// it up from outside the view.
			item.transform.localPosition = new Vector3(0f, -camHeight, 0f);

			UISprite sprFish = CalriVel.GetChildByName(item, "FishIcon").GetComponent<UISprite>();
			sprFish.spriteName = fish.fishIconName;

			UILabel labelMyAmount = CalriVel.GetChildByName(item, "LabelMyAmount").GetComponent<UILabel>();
			labelMyAmount.text = GetAmount(myFishDict, kvPair.Key).ToString();

			UILabel labelOpAmount = CalriVel.GetChildByName(item, "LabelOpAmount").GetComponent<UILabel>();
			labelOpAmount.text = GetAmount(opFishDict, kvPair.Key).ToString();

			UILabel labelValue = CalriVel.GetChildByName(item, "LabelFishValue").GetComponent<UILabel>();
			//NOTE: Boss fish only uses the light level progress value and a white and black icon, colored 
			//red or blue per bosszone!
			if(kvPair.Key != FishController.FishID.BOSSFISH)
			{
				labelValue.text = fish.scoreValue.ToString();
			}
			else
			{
				if(LevelController.instance.GetBossZone() != null)
				{
					labelValue.text = LevelController.instance.GetBossZone().bossScore.ToString();

					if(LevelController.instance.GetBossZone().bossBarIcon != null)
					{
						// Two copies of the boss bar icon are placed at x = -100 and x = +100,
						// both at half scale. Their depth is one above the fish icon, so they draw
						// on top of it.
						for (int i = 0; i < 2; i++)
						{
							float posx = 0f;
							float posy = -2f;
							
							if (i == 0) //first hand
							{
								posx = -100f;
							}
							else //second hand
							{
								posx = 100f;
							}

							GameObject icon = new GameObject();
							icon.transform.parent = item.transform;
							icon.transform.localPosition = new Vector3(posx, posy, 0f);
							icon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
							icon.layer = LayerMask.NameToLayer("UI");
							
							UI2DSprite lvlIcon = icon.AddComponent<UI2DSprite>();
							lvlIcon.sprite2D = LevelController.instance.GetBossZone().bossBarIcon;
							lvlIcon.depth = sprFish.depth + 1;
						}
						// The fish icon is tinted with the boss zone color only when a boss bar
						// icon exists.
						sprFish.color = LevelController.instance.GetBossZone().bossFishColor;
					}
				}
			}
			fishItemList.Add(item);
		}
	}


	private int GetAmount(Dictionary<FishController.FishID, int> fishDict, FishController.FishID fishID)
	{
		// A fish ID missing from the dictionary counts as 0, so a fish that only one side caught
		// still shows a number for both.
		if(fishDict.ContainsKey(fishID))
		{
			return fishDict[fishID];
		}
		return 0;
	}


	public void InitAndStart(float delay)
	{
		Init();

		currentFishItem = 0;
		// The total delay is spread evenly over the rows, for example 1.5 s with 3 rows gives 0.5
		// s each. The timer starts at that value, so the first row moves on the first Update. With
		// no rows, runFadeIn stays false.
		delayBetweenItems = delay / fishItemList.Count;
		fadeInTimer = delayBetweenItems;
		if(fishItemList.Count > 0)
		{
			runFadeIn = true;
		}
	}

	public void FadeOut(float duration)
	{
		TweenPosition.Begin(gameObject, duration, new Vector3(0f, -camHeight, 0f));
	}

	void Update ()
	{
		if(runFadeIn)
		{
			fadeInTimer += Time.deltaTime;

			if(fadeInTimer >= delayBetweenItems)
			{
				// The timer resets to 0 rather than subtracting the interval, so each step waits
				// at least one full interval after the previous one.
				fadeInTimer = 0f;

				FadeInItem(currentFishItem);
				currentFishItem++;

				if(currentFishItem >= fishItemList.Count)
				{
					runFadeIn = false;
				}
			}
		}
	}

	private void FadeInItem(int index)
	{
		GameObject item = fishItemList[index];
		float itemOffset = 100f;

		float topPosY = camHeight/2f - 150f;
		// Rows stack downward 100 units apart from 150 below the top edge. For example, with
		// camHeight 720 the top is 210, and row 2 lands at 10.
		float itemPosY = topPosY - (index * itemOffset);

		TweenPosition.Begin(item, itemFadeInDuration, new Vector3(0f, itemPosY, 0f));
	}
}
