/*
 * Builds the achievements popup as a scrolling list. Start sizes the ScrollBox for the sorted
 * achievement list at 150 units per row and clones the item template once per achievement under
 * ItemParent. Each clone is placed at the ScrollBox item position for its index. Update copies the
 * scroll position to the scroll bar every frame, and OnEnable refreshes existing rows when the
 * popup is shown again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MenuAchievementsDisplay : PopupBase {

	GameObject itemTemplate;
	GameObject  itemParent;
	ScrollBox scrollBox;
	UIScrollBar scrollBar;

	public void Awake() {
		this.scrollBox = CalriVel.GetChildByName(gameObject, "ScrollBox").GetComponent<ScrollBox>();
		
		this.itemTemplate = CalriVel.GetChildByName(gameObject, "ItemTemplate");
		this.itemParent = CalriVel.GetChildByName(gameObject, "ItemParent");
		
		this.scrollBar = CalriVel.GetChildByName(gameObject, "ScrollDisplay").GetComponent<UIScrollBar>();
	}
	
	void Start()
	{
		this.scrollBox.handleInput = true;
		
		UISprite scrollbox = this.scrollBox.GetComponent<UISprite>();
		scrollbox.color = GameConfig.SpriteColor.AchievementsDisplayBox;
		
		List<Achievement.AchievementType> achievementTypeList 
		= Singleton<GlobalSocialGamingManager>.SharedInstance().GetSortedAchievementTypeList();

		
		this.scrollBox.Init(achievementTypeList.Count, 150f, ScrollBox.ScrollAlignment.LEFT_OR_TOP);
		// The bar size is the ScrollBox's relative size, so it depends on Init having set the item
		// count first.
		scrollBar.barSize = this.scrollBox.GetRelativeSize();
		
		for(int i=0; i<achievementTypeList.Count; i++) 
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(this.itemTemplate);
			Vector3 scale = go.transform.localScale;
	
			go.name = "Item";
			
			// Assigning transform.parent keeps the world scale and changes the local scale, so the
			// scale captured before reparenting is restored next.
			go.transform.parent = this.itemParent.transform;
			go.transform.localScale = scale;
			
			MenuAchievementItem achievementItem = go.GetComponent<MenuAchievementItem>();
			achievementItem.Init(achievementTypeList[i]);	
			
			float pos = this.scrollBox.GetItemPos(i);			
			go.transform.localPosition = new Vector3(0f, pos, 0f);
		}
		
		// The template is hidden only after the loop, so every clone starts as an active copy.
		this.itemTemplate.SetActive(false);
	}
	
	void Update() 
	{	
		this.scrollBar.value = this.scrollBox.GetRelativeScrollPosition();
	}

	void OnEnable() 
	{
		// On the first enable, which comes before Start, no clones exist yet;
		// GetComponentsInChildren also skips inactive objects.
		MenuAchievementItem[] maiArray = this.itemParent.GetComponentsInChildren<MenuAchievementItem>();
		for(int i=0; i< maiArray.Length;i++) 
		{
			maiArray[i].UpdateDisplay();
		}
	}
}
