/*
 * Builds the catches-of-fame popup as a fixed list of 28 entries in a ScrollBox, 240 units apart.
 * Each entry is cloned from the template and initialized with the wall-of-fame value for its
 * index. Update copies the scroll position to the scroll bar every frame.
 */
using System;
using UnityEngine;

public class MenuCatchesOfFameDisplay : PopupBase {
	GameObject itemTemplate;
	ScrollBox scrollBox;
	UIScrollBar scrollBar;

	public void Awake() {
		scrollBox = CalriVel.GetChildByName(gameObject, "ScrollBox").GetComponent<ScrollBox>();
		scrollBar = CalriVel.GetChildByName(gameObject, "ScrollDisplay").GetComponent<UIScrollBar>();
	}
	
	public void Start()
	{
        scrollBox.handleInput = true;

        UISprite scrollbox = CalriVel.GetChildByName(gameObject, "ScrollBox").GetComponent<UISprite>();
		scrollbox.color = GameConfig.SpriteColor.CatchesOfFameDisplayBox;
		
		itemTemplate = CalriVel.GetChildByName(gameObject, "ItemTemplate");
		
		// The count 28 appears here and in the loop bound; the loop casts 0 through 27 to
		// WallOfFameCollection, so entry i shows the enum value numbered i.
		scrollBox.Init(28, 240f, ScrollBox.ScrollAlignment.LEFT_OR_TOP);
		scrollBar.barSize = scrollBox.GetRelativeSize();
		
		for(int i=0; i<28; i++)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(itemTemplate);
			Vector3 scale = go.transform.localScale;
			
			go.name = "Item";
			
			// Clones go under the ScrollBox's own itemParent, and the scale captured before
			// reparenting is restored because reparenting changes the local scale.
			go.transform.parent = scrollBox.itemParent.transform;
			go.transform.localScale = scale;
			
			MenuCatchesOfFameItem mcofi = go.GetComponent<MenuCatchesOfFameItem>();
			mcofi.Init((ItemConfigurations.WallOfFameCollection)i);
			
			float pos = scrollBox.GetItemPos(i);
			
			go.transform.localPosition = new Vector3(0f, pos, 0f);
		}
		
		// The template is hidden only after cloning, so the clones stay active.
		itemTemplate.SetActive(false);
	}
	
	void Update() 
	{
		this.scrollBar.value = scrollBox.GetRelativeScrollPosition();
	}
}
