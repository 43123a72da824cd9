using UnityEngine;

[System.Serializable]
public class TopTileTypes
{
	/// <summary>
	/// Default vertical position for this set of top tiles.
	/// </summary>
	public float topTilePosY = 10.5f;
	public Sprite[] fgTopTilesMiddle;
	public Sprite fgTopTileEnd;
}
