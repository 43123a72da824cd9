/*
 * Serializable data for one fishing box tier: its ID, shop texts and sprites, slot and dynamite
 * limits, price in cents and carousel prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class FishingBoxConfig
{
	public FishingBoxManager.FishingBoxID boxID;
	public string name;
	public string description;
	public int slotsMax;
	public int dynamiteMax;
	public int priceInCents;
	public Sprite shopSprite;
	public Sprite inventarSprite;
	public string inventarSpriteNguiName;
	public GameObject carouselItemPrefab;
}
