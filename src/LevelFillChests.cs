/*
 * Gives every object tagged Chest a loot prefab when the level wakes, drawing good and bad items
 * without repeats while they last, and keeps at most one object tagged GoldenChest. FillLuckyLoot
 * can later upgrade chests that received bad items.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelFillChests : MonoBehaviour 
{
	[SerializeField]
	List<GameObject> goodItems;
	[SerializeField]
	List<GameObject> badItems;

	/// <summary>
	/// A copy of goodItems, needed because FillChests removes drawn items from goodItems; it is the
	/// fallback pool once those run out.
	/// </summary>
	List<GameObject> newGoodItems;
	[Range(0,1)]
	[SerializeField]
	public float badItemChance;
 
	 
	
	private GameObject[] chests;
	private List<GameObject> badChests;
	
	private float catchOfFameChance = 0.1f;
	
	void Awake()
    {
		newGoodItems = new List<GameObject>();
		badChests = new List<GameObject>();
		for(int i = 0; i < goodItems.Count; i++)
		{
			newGoodItems.Add(goodItems[i]);
		}
		
		FillChests();

		CheckGoldenChests(); 
	}
	 
	public void FillChests()
	{
		if(goodItems.Count == 0)
		{
			return;
		}
		
		chests = GameObject.FindGameObjectsWithTag("Chest");
        for (int i = 0; i < chests.Length ; i++)
        {	
			GameObject goodObj;

			// f lies between 0.1 and 1, so a badItemChance of 0.1 or less never yields a bad item.
			float f = UnityEngine.Random.Range(0.1f,1.0f);
			if( f < badItemChance && badItems.Count > 0 )
			{
		         goodObj = badItems[ UnityEngine.Random.Range(0, badItems.Count) ];
				badItems.Remove(goodObj);
				badChests.Add(chests[i]);
			}
			else if( goodItems.Count > 0 )
			{
		         goodObj = goodItems[ UnityEngine.Random.Range(0, goodItems.Count) ];
				goodItems.Remove(goodObj);
			}
			else
			{
		         goodObj = newGoodItems[ UnityEngine.Random.Range(0, newGoodItems.Count) ];
			}
			
			DestroyableObject destroyable = chests[i].GetComponent<DestroyableObject>();
			
			destroyable.SetLootItem(goodObj);
        }
	}

	public void FillLuckyLoot(float luckyLootChance)
    {
		if(badChests.Count == 0)
		{
			return;
		}
		
		int lootCount = 0;
		// Example: 5 bad chests at a chance of 0.3 give round(3) = 3 upgrades at most, and the cap
		// never drops below 1. Chests earlier in the list get the first chance.
		int maxLuckyLoot = Mathf.Max(1, Mathf.RoundToInt(((float) badChests.Count) * luckyLootChance * 2.0f));
		
		for(int i = 0; i < badChests.Count ; i++)
		{
			if(UnityEngine.Random.value < luckyLootChance && lootCount < maxLuckyLoot)
			{
				lootCount++;
				
				DestroyableObject destroyable = badChests[i].GetComponent<DestroyableObject>();
				GameObject goodObj = Resources.Load<GameObject>("Prefabs/LootObjects/LOOT_LuckyLoot");
				
				Debug.Log(goodObj.name);
				
				destroyable.SetLootItem(goodObj, true);
			}
		}
	}

	public void CheckGoldenChests()
	{
		GameObject[] goldenChests;
		goldenChests = GameObject.FindGameObjectsWithTag("GoldenChest");

		if (goldenChests == null || goldenChests.Length == 0)
			return;

		// Only the randomly picked index can survive, and only if its 10% roll passes; every other
		// golden chest is destroyed.
		int randomGoldenChest = UnityEngine.Random.Range(0, goldenChests.Length);
		for (int i = 0; i < goldenChests.Length; i++)
		{
			if (catchOfFameChance >= UnityEngine.Random.value)
			{
				if(i!= randomGoldenChest)
					Destroy(goldenChests[i]);
				else
					FillGoldenChests(goldenChests[i]);
			}
			else
			{
				Destroy(goldenChests[i]);
			}
		}
	}

	public void FillGoldenChests(GameObject chest)
	{
		DestroyableObject  destroyable  = chest.GetComponent<DestroyableObject>();
		destroyable.SetGoldenLootItem();
	}
}
