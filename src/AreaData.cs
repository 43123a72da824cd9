/*
 * Serializable settings for an area: its size, slope points by x position and angle, and how top
 * tiles are used.
 */
using UnityEngine;

[System.Serializable]
public class SlopeData
{
	public float posX;
	public float angle;
}

[System.Serializable]
public class AreaData
{
	public Vector2 size;
	public bool useTopLayer = true;
  public SlopeData[] slopeDataArray;
	public int amountOfUsedTopTileTypes = 1;
	public int defaultTopTilesIndex;
	public int additionalTopTiles;
  public int lessStartTopTiles;
}
