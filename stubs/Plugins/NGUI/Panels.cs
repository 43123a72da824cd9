// Stand-in for the NGUI plug-in (headless): panels, root, fonts and atlases hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mSortingOrder;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// Fixed-size scaling: the virtual screen is manualHeight tall.
	public int activeHeight { get { return manualHeight; } }
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
}

public class UIAtlas : MonoBehaviour
{
	// The sprites the atlas holds (name and size), as a prefab lists them.
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}
