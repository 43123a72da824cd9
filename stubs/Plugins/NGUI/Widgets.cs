// Stand-in for the NGUI plug-in (headless): widgets keep their values (colour, alpha, size, depth, text, sprite); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public GameObject cachedGameObject { get { return gameObject; } }

	// There are no anchors and no geometry to lay out.
	public void ResetAndUpdateAnchors () { }

	public void Update () { }
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] float mAspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>
	/// Width and height take any value here, with no lower limit, where NGUI's setters hold a
	/// widget at its minimum size or above.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public float aspectRatio { get { return mAspectRatio; } set { mAspectRatio = value; } }

	public void SetDimensions (int w, int h) { mWidth = w; mHeight = h; }

	// Nothing is drawn, so there is nothing to rebuild.
	public void MarkAsChanged () { }

	// As NGUI: whole-pixel position, scale of 1 with its sign kept.
	public virtual void MakePixelPerfect ()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Filled }

	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1f;

	public Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

[Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	// The entry of the atlas named spriteName, or null (no atlas, or no such entry).
	public UISpriteData GetAtlasSprite ()
	{
		// An empty or unset spriteName finds no entry here and gives null, where NGUI falls back
		// to the atlas's first sprite.
		return mAtlas == null ? null : mAtlas.spriteList.Find(s => s.name == mSpriteName);
	}

	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && (type == Type.Simple || type == Type.Filled)) SetDimensions(sp.width, sp.height);
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }
	public enum Overflow { ShrinkContent, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] Font mFont;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mMaxLineCount;
	[SerializeField] bool mApplyGradient;

	/// <summary>
	/// A null text is stored as null here, where NGUI stores an empty string instead.
	/// </summary>
	public string text { get { return mText; } set { mText = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
	public Font trueTypeFont { get { return mFont; } set { mFont = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
}
