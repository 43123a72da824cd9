/*
 * Builds a level-start panel that previews each distinct fish of the level, plus the boss if there
 * is one, with its icon and score, and steps through them one at a time. Start hides the panel
 * below view and calls CreateItems, which fills the parallel lists iconList and valueList and
 * shows only the first entry. FadeIn slides the panel up and lets LateUpdate count showTime per
 * entry; when it runs out, SwapFish squeezes the view shut, shows the next entry and replays the
 * shine effect. FadeOut slides the panel back down and stops the stepping, and Cleanup destroys
 * the created objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MasterAudio = DarkTonic.MasterAudio.MasterAudio;

public class LevelstartFishDisplay : MonoBehaviour {
	/// <summary>
	/// One preview entry; bossIcon stays null for ordinary fish, and CreateItems treats a non-null
	/// bossIcon as the sign that an entry gets the boss decorations.
	/// </summary>
	public class FishDisplayItem {
		public FishController.FishID fishID;
		public string fishIconName;
		public int fishValue;
		public Sprite bossIcon;
	}

	/// <summary>
	/// maxTime is the total seconds for the whole sequence, which CreateItems splits into showTime
	/// per entry, counting each swap as fishTransitionTime; for example with 3 entries showTime = 8
	/// / (3 + 2 × 0.3) ≈ 2.22 s.
	/// </summary>
	private float maxTime = 8.0f;
	private float showTime = 8.0f;
	private float fishTransitionTime = 0.3f;

	private GameObject fdParent;
	private UISprite sprBG;
	/// <summary>
	/// Seconds the current entry has been shown; LateUpdate resets it to zero each time it reaches
	/// showTime.
	/// </summary>
	private float showTimer = 0.0f;
	private int fishListIndex = 0;
	/// <summary>
	/// Set by FadeIn and cleared by FadeOut; LateUpdate does nothing while it is false.
	/// </summary>
	private bool showFishTimeStart = false;

	private List<GameObject> iconList = null;
	private List<GameObject> valueList = null;
	
	private GameObject shineFX;

	// Use this for initialization
	void Start () {
		fdParent = CalriVel.GetChildByName(this.gameObject, "FishDisplayParent");

		sprBG = CalriVel.GetChildByName(fdParent, "Bg").GetComponent<UISprite>();

		// A zero-length tween puts the panel at once one and a half background heights below its
		// shown position, so it starts out of view until FadeIn moves it to zero.
		TweenPosition.Begin(fdParent, 0.0f, new Vector3(0.0f, -sprBG.height * 1.5f, 0.0f));

		shineFX = CalriVel.GetChildByName(sprBG.gameObject, "ShineFX");
		// Shine starts at zero scale and appears only while FadeInFishFX scales it up.
		shineFX.transform.localScale = Vector3.zero;

		CreateItems();
	}

	private void CreateItems() {
        // find unique fish:
        List<GameObject> allFishes = LevelController.instance.GetAllFishZonePrefabs();
        
        List<FishDisplayItem> fishItems = new List<FishDisplayItem>();
        // Only the first prefab for each FishID makes an entry, so its icon name and scoreValue
        // are the ones shown; later prefabs with the same ID are skipped.
        foreach(GameObject fishPrefab in allFishes) {
            FishController fish = fishPrefab.GetComponent<FishController>();
            if(!ContainsFishID(fishItems, fish.fishID)) {
                FishDisplayItem item = new FishDisplayItem();
                item.fishID = fish.fishID;
                item.fishIconName = fish.fishIconName;
                item.fishValue = fish.scoreValue;
                fishItems.Add(item);
            }
        }

        // find BossZone:
        BossZone bossZone = LevelController.instance.GetBossZone();
        // The boss is appended last as its own entry even if its fishID matches an ordinary fish,
        // and its value comes from the zone's bossScore rather than the fish's scoreValue.
        if(bossZone != null) {
            FishController bossFish = bossZone.bossFish.GetComponent<FishController>();
            FishDisplayItem item = new FishDisplayItem();
            item.fishID = bossFish.fishID;
            item.fishIconName = bossFish.fishIconName;
            item.fishValue = bossZone.bossScore;

            item.bossIcon = bossZone.bossBarIcon;

            fishItems.Add(item);
        }

        // update show time:
		showTime = maxTime / (fishItems.Count + (fishItems.Count - 1) * fishTransitionTime);

        // create items from prefabs:
        iconList = new List<GameObject>();
        valueList = new List<GameObject>();

        foreach(FishDisplayItem item in fishItems) {
            // fish item:
            GameObject fishIconPrefab = Resources.Load<GameObject>("Prefabs/GUI/NGUI/HUD_FishIcon");
            GameObject fishIconGo = Instantiate(fishIconPrefab) as GameObject;
            fishIconGo.transform.parent = fdParent.transform;
            fishIconGo.transform.localScale = fishIconPrefab.transform.localScale;
            // The icon sits 15% of the background height above the panel centre and the value
            // label 35% below it, each keeping its prefab's z.
            fishIconGo.transform.localPosition = new Vector3(0.0f, sprBG.localSize.y * 0.15f, fishIconPrefab.transform.localPosition.z);

			UISprite fishSprite = CalriVel.GetChildByName(fishIconGo, "Fish").GetComponent<UISprite>();
			fishSprite.spriteName = item.fishIconName;

			// create boss fish attributes:
			if(item.bossIcon != null) {
				// Boss Icons:
				for(int i=0; i<2; i++) {
					// Two copies of the boss icon flank the fish, at x = -140 on the first pass
					// and x = 140 on the second, both 18 units down, one depth above the fish
					// sprite.
					float x = 0.0f;
					float y = -18.0f;
					if(i == 0) { x = -140.0f; } else { x = 140.0f; }
					
					GameObject goBossIcon = new GameObject();
					goBossIcon.transform.parent = fishIconGo.transform;
					goBossIcon.transform.localPosition = new Vector3(x, y, 0.0f);
					goBossIcon.transform.localScale = Vector3.one;
					goBossIcon.layer = LayerMask.NameToLayer("UI");
					
					UI2DSprite bossIconSprite = goBossIcon.AddComponent<UI2DSprite>();
					bossIconSprite.sprite2D = item.bossIcon;
					bossIconSprite.depth = fishSprite.depth + 1;
				}

				// change fish color:
				fishSprite.color = bossZone.bossFishColor;

				// create boss fish:
				if(bossZone != null && bossZone.bossFishDetail != null) {
					// The zone's preview position and scale are multiplied by 100 before use as
					// local position and scale under the icon, so a preview x of 0.5 becomes 50.
					GameObject bossDetail = Instantiate(bossZone.bossFishDetail) as GameObject;
					bossDetail.transform.parent = fishIconGo.transform;
					bossDetail.transform.localPosition = new Vector3(bossZone.bossFishDetailPreviewPos.x * 100, bossZone.bossFishDetailPreviewPos.y * 100, 0.0f);
					bossDetail.transform.localScale = new Vector3(bossZone.bossFishDetailPreviewScale.x * 100, bossZone.bossFishDetailPreviewScale.y * 100, 1.0f);
					bossDetail.layer =  fdParent.layer;

					// remove components:
					if(bossDetail.GetComponent<SpriteRenderer>() != null) { 
						bossDetail.GetComponent<SpriteRenderer>().sortingLayerName = "UI"; 
						bossDetail.GetComponent<SpriteRenderer>().sortingOrder = 100; 
					}

					// GetComponentsInChildren includes the root's own renderer, so every renderer,
					// the root too, ends with sorting order 100 minus ten times its local z; a
					// child at z = 0.5 gets 95 and one at z = -1 gets 110.
					if(bossDetail.GetComponentsInChildren<SpriteRenderer>() != null && bossDetail.GetComponentsInChildren<SpriteRenderer>().Length > 0) {
						for(int i=0; i<bossDetail.GetComponentsInChildren<SpriteRenderer>().Length; i++) {
							bossDetail.GetComponentsInChildren<SpriteRenderer>()[i].sortingLayerName = "UI";
							bossDetail.GetComponentsInChildren<SpriteRenderer>()[i].sortingOrder = 100 - (int) (bossDetail.GetComponentsInChildren<SpriteRenderer>()[i].transform.localPosition.z * 10.0f);
						}
					}

					// DestroyImmediate removes the particle systems right away instead of at frame
					// end; the child loop runs from the end of the array down.
					if(bossDetail.GetComponent<ParticleSystem>() != null) { DestroyImmediate(bossDetail.GetComponent<ParticleSystem>()); }
					if(bossDetail.GetComponentsInChildren<ParticleSystem>() != null && bossDetail.GetComponentsInChildren<ParticleSystem>().Length > 0) {
						for(int i=bossDetail.GetComponentsInChildren<ParticleSystem>().Length - 1; i>=0; i--) {
							DestroyImmediate(bossDetail.GetComponentsInChildren<ParticleSystem>()[i]);
						}
					}
				}
			}

            // fish value:
            GameObject fishValuePrefab = Resources.Load<GameObject>("Prefabs/GUI/NGUI/HUD_FishIconValue");
            GameObject fishValueGo = Instantiate(fishValuePrefab) as GameObject;
            fishValueGo.transform.parent = fdParent.transform;
            fishValueGo.transform.localScale = fishValuePrefab.transform.localScale;
            fishValueGo.transform.localPosition = new Vector3(0.0f, sprBG.localSize.y * -0.35f, fishValuePrefab.transform.localPosition.z);

            UILabel valueLabel = CalriVel.GetChildByName(fishValueGo, "LabelFishValue").GetComponent<UILabel>();
            valueLabel.text = item.fishValue.ToString();

            // Every entry starts hidden; only the first is switched on below, and SwapFish reveals
            // the rest in order.
            fishIconGo.SetActive(false);
            fishValueGo.SetActive(false);

            iconList.Add(fishIconGo);
            valueList.Add(fishValueGo);
        }

        if (iconList.Count > 0) {
            iconList[0].SetActive(true);
            valueList[0].SetActive(true);
        }
	}

	/// <summary>
	/// Destroys every icon and value object made by CreateItems; both lists are null until Start
	/// has run.
	/// </summary>
	public void Cleanup() {
		foreach(GameObject go in iconList) {
			Destroy(go);
		}

		foreach(GameObject go in valueList) {
			Destroy(go);
		}
	}

    private bool ContainsFishID(List<FishDisplayItem> list, FishController.FishID fishID) {
        foreach(FishDisplayItem item in list) {
            if(item.fishID == fishID) { return true; }
        }
        return false;
    }

	private void LateUpdate () {
        // Nothing steps with zero or one entry, or outside the window between FadeIn and FadeOut.
        if (iconList.Count <= 1 || !showFishTimeStart) {
            return;
        }

        showTimer += Time.deltaTime;
        if (showTimer >= showTime) {
            showTimer = 0.0f;
            // Swaps stop once the last entry is visible, so the sequence plays through once and
            // stays on the boss or last fish, while the timer keeps resetting.
            if (fishListIndex < iconList.Count - 1) { StartCoroutine(SwapFish()); }
        }
	}
	
	private IEnumerator SwapFish() {
		Vector3 fishScale = iconList[fishListIndex].transform.localScale;
		fishScale.x = 0.0f;
		// The first half of the transition tweens this object's x scale to zero, hiding the
		// current entry before it is replaced.
		TweenScale.Begin(this.gameObject, fishTransitionTime / 2.0f, fishScale);
		yield return new WaitForSeconds(fishTransitionTime / 2.0f);

		iconList[fishListIndex].SetActive(false);
		valueList[fishListIndex].SetActive(false);

		fishListIndex++;
		fishListIndex %= iconList.Count;

		iconList[fishListIndex].SetActive(true);
		valueList[fishListIndex].SetActive(true);

		fishScale.x = 1.0f;
		// The x scale restarts at zero and tweens back to 1 over the second half, so the new entry
		// opens out from its centre.
		this.transform.localScale = new Vector3(0.0f, fishScale.y, fishScale.z);
		TweenScale.Begin(this.gameObject, fishTransitionTime / 2.0f, fishScale);

        // fish swap sfx:
        MasterAudio.PlaySound3DAtVector3("GroupLevelStartSFX", Camera.main.transform.position, 1.0f, null, 0.0f, "SFX_Levelstart_Swap");

        // fade in fx:
        StartCoroutine(FadeInFishFX());
	}
	
	public void FadeIn(float delay) {
		TweenPosition.Begin(fdParent, delay, new Vector3(0.0f, 0.0f, 0.0f));
		showFishTimeStart = true;
		
		// The shine turns 600 degrees around z over showTime times the entry count, roughly the
		// length of the whole sequence.
		TweenRotation tr = UITweener.Begin<TweenRotation>(shineFX, showTime * (float)iconList.Count);
		tr.from = Vector3.zero;
		tr.to = new Vector3(0f, 0f, 600f);

		StartCoroutine(FadeInFishFX());
	}

	public void FadeOut(float delay) {
		// Returns the panel to the hidden offset used in Start and stops LateUpdate's stepping;
		// the current entry index is kept.
		TweenPosition.Begin(fdParent, delay, new Vector3(0.0f, -sprBG.height * 1.5f, 0.0f));
		showFishTimeStart = false;
	}
	
	private IEnumerator FadeInFishFX() {
		// The shine grows, holds, then shrinks, each step capped at 0.5 s; with showTime 2.22 s
		// every value hits the cap, giving 0.5 s up, 0.5 s held and 0.5 s down.
		TweenScale.Begin(shineFX, Mathf.Min(0.5f, showTime / 3f), new Vector3(1f, 1f, 1f));

		yield return new WaitForSeconds(Mathf.Min(0.5f, (showTime / 3f) * Mathf.Max(1, iconList.Count-2)));

		TweenScale.Begin(shineFX, Mathf.Min(0.5f, showTime / 3f), Vector3.zero);
	}
}
