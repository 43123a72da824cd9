using UnityEngine;

/// <summary>
/// Colours shared by the menus and the HUD.
/// </summary>
public static class GameConfig
{
	/// <summary>
	/// Text colours; the Effect and Outline colours are for the label's outline.
	/// </summary>
	public static class LabelColor
	{
		public static readonly Color Coin							= new Color(1f, 0.84f, 0f);		// gold
		public static readonly Color EffectCoin						= new Color(0.4f, 0.25f, 0f);
		public static readonly Color Dollar							= new Color(0.5f, 1f, 0.3f);	// green
		public static readonly Color EffectDollar					= new Color(0.05f, 0.3f, 0.05f);
		public static readonly Color CarouselItemName				= Color.white;
		public static readonly Color CarouselItemNameEffect			= Color.black;
		public static readonly Color RankItemPlayerName				= Color.white;
		public static readonly Color RankItemRank					= Color.white;
		public static readonly Color RankItemStars					= new Color(1f, 0.84f, 0f);
		public static readonly Color TutorialArrowLabel				= Color.white;
		public static readonly Color TutorialArrowLabelEffect		= Color.black;
		public static readonly Color selectionSceneHeader			= Color.white;
		public static readonly Color selectionSceneHeaderOutline	= Color.black;
	}

	/// <summary>
	/// Tints of the box sprites; white keeps the sprite's own colours.
	/// </summary>
	public static class SpriteColor
	{
		public static readonly Color AchievementsDisplayBox			= Color.white;
		public static readonly Color CatchesOfFameDisplayBox		= Color.white;
		public static readonly Color NextMatchBox					= Color.white;
		public static readonly Color NextMatchItemBox				= Color.white;
		public static readonly Color PopupBoxDefault				= Color.white;
		public static readonly Color RankDisplayBox					= Color.white;
		public static readonly Color RankItemBoxesMe				= new Color(1f, 0.84f, 0f);	// the player's own row in gold
		public static readonly Color RankItemBoxesOp				= Color.white;
		public static readonly Color SkillDisplayBox				= Color.white;
	}
}
