/*
 * Keeps pools of fish and weapon GameObjects for a level, so instances are created ahead of time
 * and recycled instead of being instantiated and destroyed during play. Each instance is wrapped
 * in a PoolData and sits in either the available list or the in-use list of its kind: Get moves
 * the first available match to in-use, and Release moves it back. Fish are parented under an
 * active holder placed far off screen, and weapons under a deactivated holder that hides them.
 * Init fills the weapon prefab table that every weapon call looks up. Reset destroys all pooled
 * objects and empties that table, so Init must run again before weapons can be pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class which controls the creation and reuse of GameObjects by fish and weapons.
/// </summary>
public class LevelPoolManager : Singleton<LevelPoolManager> 
{
	#region Level-Pool
	/// <summary>
	/// Data container class for a pool object
	/// </summary>
	public class PoolData
	{
		/// <summary>
		/// The prefab this instance was cloned from; the pools match requests by comparing this
		/// reference.
		/// </summary>
		public GameObject prefabGo;
		public GameObject go;
		/// <summary>
		/// Set only when a fish is released back to the pool.
		/// </summary>
		public bool reused;
	}
	
	//Fish-Pooling
	[SerializeField] private int						availableListLength;
	/// <summary>
	/// Serialized mirrors of the fish list sizes, refreshed after each fish operation; weapon lists
	/// are not counted here.
	/// </summary>
	[SerializeField] private int						inUseListLength;
	private Transform									inactiveTransform;
	private Transform									activeTransform;
	private Vector3										camStartPos;
	[SerializeField] private List<PoolData>				fishAvailableList = new List<PoolData>();
	[SerializeField] private List<PoolData>				fishInUseList = new List<PoolData>();
	/// <summary>
	/// Shared by fish and weapons and keyed by prefab. It counts instances added through the Add
	/// methods, but not those created when a Get finds no free instance.
	/// </summary>
	private Dictionary<GameObject, int>					amountCheckDict = new Dictionary<GameObject, int>();
	
	//Weapon-Pooling
	[SerializeField] private List<PoolData>				weaponAvailableList = new List<PoolData>();
	[SerializeField] private List<PoolData>				weaponInUseList = new List<PoolData>();
	private Dictionary<WeaponID, GameObject>			weaponDict = new Dictionary<WeaponID, GameObject>();
	#endregion
	
	
	/// <summary>
	/// Unity callback
	/// </summary>
	void Awake()
	{
		camStartPos = Camera.main.transform.position;
		
		GameObject tempGo = new GameObject();
		tempGo.name = "inactiveGameObject";
		inactiveTransform = tempGo.transform;
		inactiveTransform.parent = transform;
		// Both holders sit at local (-1000,-1000,-1000) under this manager; this one is
		// deactivated, so anything parented to it is hidden.
		inactiveTransform.localPosition = new Vector3(-1000, -1000, -1000);
		tempGo.SetActive(false);
		
		GameObject temp2Go = new GameObject();
		temp2Go.name = "activeGameObject";
		activeTransform = temp2Go.transform;
		activeTransform.parent = transform;
		activeTransform.localPosition = new Vector3(-1000, -1000, -1000);
	}
	
	public void Init()
	{
		GameObject[] weaponArray = Resources.LoadAll<GameObject>("Prefabs/Weapon/");
		 
		for(int i = 0; i < weaponArray.Length; ++i)
		{
			Weapon component = weaponArray[i].GetComponent<Weapon>();
			// Only weapons with an id below 13 are pooled. Dictionary.Add throws if two prefabs
			// report the same weapon id.
			if(component && (int)component.GetWeaponID() < 13) //Blast Cannon should be excluded since it shouldn't be in the pool, 13 is how many standard weapons we have
			{
				weaponDict.Add(component.GetWeaponID(), weaponArray[i]);
			}
		}

		// Runs after a one-frame delay, so fish added in the same frame as Init are also
		// repositioned.
		StartCoroutine(ResetStartPosition());
	}
	
	#region Fish-Pooling
	public void CheckAndAddFishPoolSize(GameObject prefabGO, int addAmount)
	{
		int checkInt = 0;
		
		// Tops up to the requested total rather than adding the full amount again. For example,
		// with 3 already created and a request of 5, AddFish adds 2; a request of 2 adds nothing.
		if(amountCheckDict.TryGetValue(prefabGO, out checkInt))
		{
			if(checkInt < addAmount)
			{
				AddFish(prefabGO, addAmount-checkInt);
			}
		}
		else
		{
			AddFish(prefabGO, addAmount);
		}
	}
	
	private void AddFish(GameObject prefabGO, int amount)
	{
		if(amountCheckDict.ContainsKey(prefabGO))
		{
			amountCheckDict[prefabGO] += amount;
		}
		else
		{
			amountCheckDict.Add(prefabGO, amount);
		}
		
		for(int i = 0; i < amount; ++i)
		{
			// Spawned at the camera position recorded in Awake, then moved under the off-screen
			// active holder.
			GameObject newFish = Instantiate(prefabGO, camStartPos, Quaternion.identity) as GameObject;
			newFish.transform.parent = activeTransform;
			
			PoolData poolObj = new PoolData();
			poolObj.prefabGo = prefabGO;
			poolObj.go = newFish;
			
			FishController newFishController = newFish.GetComponent<FishController>();
			newFishController.SetActiveComponents(false, true);
			newFishController.SetIsHandledInPool(true);
			
			fishAvailableList.Add(poolObj);
		}
		
		availableListLength = fishAvailableList.Count;
		inUseListLength = fishInUseList.Count;
	}
	
	private IEnumerator ResetStartPosition()
	{
		yield return null;
		
		for(int i = 0; i < fishAvailableList.Count; ++i)
		{
			// Sets a local offset equal to the holder's own offset, which pushes the fish further
			// away from the holder.
			fishAvailableList[i].go.transform.localPosition = activeTransform.localPosition;
		}
	}
	
	public GameObject GetFishFromPool(GameObject prefab)
	{
		GameObject returnGo = null;
		GameObject newFish = null;
		
		//First lets see if we have an available fish with the same name as prefab
		for(int i = 0; i < fishAvailableList.Count; ++i)
		{
			if(fishAvailableList[i].prefabGo == prefab)
			{
				returnGo = fishAvailableList[i].go;
				
				fishInUseList.Add(fishAvailableList[i]);
				// The loop exits straight after this Remove, so the shifted indices are never
				// used.
				fishAvailableList.Remove(fishAvailableList[i]);
				break;
			}
		}
		
		if(returnGo == null)
		{
			// The pool grows only for prefabs it already knows. A prefab that was never added
			// returns null with an error.
			for(int i = 0; i < fishInUseList.Count; ++i)
			{
				if(fishInUseList[i].prefabGo == prefab)
				{
					newFish = fishInUseList[i].prefabGo;
					break;
				}
			}
			
			if(newFish != null)
			{
				// The new instance skips the FishController setup that AddFish performs, and it is
				// not counted in amountCheckDict.
				GameObject tempGo = Instantiate(newFish, activeTransform.position, Quaternion.identity) as GameObject;
				tempGo.transform.parent = activeTransform;
				
				PoolData newPoolData = new PoolData();
				newPoolData.go = tempGo;
				newPoolData.prefabGo = newFish;
				fishInUseList.Add(newPoolData);
				
				returnGo = tempGo;
			}
			else
			{
				Debug.LogError("No active fish GameObject of the same kind found in inUsePool!");
			}
		}
		
		availableListLength = fishAvailableList.Count;
		inUseListLength = fishInUseList.Count;
		
		return returnGo;
	}
	
	public void ReleaseUsedFishPoolObject(GameObject go)
	{
		bool goFound = false;
		PoolData foundPool = null;
		
		for(int i = 0; i < fishInUseList.Count; ++i)
		{
			if(fishInUseList[i].go == go)
			{
				foundPool = fishInUseList[i];
				fishAvailableList.Add(foundPool);
				fishInUseList.RemoveAt(i);
				foundPool.reused = true;
				
				go.transform.parent = activeTransform;
				go.transform.localPosition = Vector3.zero;
				
				goFound = true;
				break;
			}
		}
		
		if(!goFound)
		{
			Debug.LogWarning("LevelPoolManager.ReleaseUsedFishPoolObject  GameObject not found in use list!", gameObject);
			
			// If the object is already available, this is a double release, and it stays in the
			// pool with only a warning. An object unknown to both lists is destroyed.
			for(int i = 0; i < fishAvailableList.Count; ++i)
			{
				if(fishAvailableList[i].go == go)
				{
					Debug.LogWarning("LevelPoolManager.ReleaseUsedFishPoolObject  GameObject found in fishAvailableList!", gameObject);
					goFound = true;
				}
			}
			
			if(!goFound)
			{
				Destroy(go);
			}
		}
		
		availableListLength = fishAvailableList.Count;
		inUseListLength = fishInUseList.Count;
	}
	#endregion
	
	#region Weapon-Pooling
	public void CheckAndAddWeaponPoolSize(WeaponID weaponID, int addAmount)
	{
		int checkInt = 0;
		// GetWeaponPrefab logs an error and returns null for ids missing from the table, and in
		// that case nothing is added.
		GameObject weaponGo = GetWeaponPrefab(weaponID);
		
		if(weaponGo != null)
		{
			if(amountCheckDict.TryGetValue(weaponGo, out checkInt))
			{
				if(checkInt < addAmount)
				{
					AddWeapon(weaponID, addAmount-checkInt);
				}
			}
			else
			{
				AddWeapon(weaponID, addAmount);
			}
		}
	}
	
	public void AddWeapon(WeaponID weaponID, int amount)
	{
		GameObject go = GetWeaponPrefab(weaponID);
		
		if(go != null)
		{
			AddWeapon(go, amount);
		}
	}
	
	public void AddWeapon(GameObject prefabGO, int amount)
	{
		if(amountCheckDict.ContainsKey(prefabGO))
		{
			amountCheckDict[prefabGO] += amount;
		}
		else
		{
			amountCheckDict.Add(prefabGO, amount);
		}
		
		for(int i = 0; i < amount; ++i)
		{
			GameObject tempGO = GameObject.Instantiate(prefabGO) as GameObject;
			// Parented to the deactivated holder, so the new weapon stays hidden until the caller
			// reparents it.
			tempGO.transform.parent = inactiveTransform;
			
			PoolData data = new PoolData();
			data.prefabGo = prefabGO;
			data.go = tempGO;
			weaponAvailableList.Add(data);
		}
	}
	
	private void AddWeaponWithOutCreation(GameObject prefabGO, int amount, GameObject go)
	{
		if(amountCheckDict.ContainsKey(prefabGO))
		{
			amountCheckDict[prefabGO] += amount;
		}
		else
		{
			amountCheckDict.Add(prefabGO, amount);
		}
		
		for(int i = 0; i < amount; ++i)
		{
			go.transform.parent = inactiveTransform;
			
			PoolData data = new PoolData();
			data.prefabGo = prefabGO;
			data.go = go;
			// The adopted object goes straight into the in-use list, so a later release moves it
			// to available. With an amount above 1, the same object would be listed several times.
			weaponInUseList.Add(data);
		}
	}

	public GameObject GetWeaponFromPool(WeaponID weaponID)
	{
		GameObject prefab = GetWeaponPrefab(weaponID);
		GameObject returnGo = null;
		
		for(int i = 0; i < weaponAvailableList.Count; ++i)
		{
			if(weaponAvailableList[i].prefabGo == prefab)
			{
				returnGo = weaponAvailableList[i].go;
				weaponInUseList.Add(weaponAvailableList[i]);
				weaponAvailableList.Remove(weaponAvailableList[i]);
				break;
			}
		}
		
		// Grows the pool when no instance is free. An unknown weapon id skips this step and
		// returns null.
		if(returnGo == null && prefab!=null)
		{
			GameObject tempGo = GameObject.Instantiate(prefab) as GameObject;
			tempGo.transform.parent = inactiveTransform;
			
			PoolData newPoolData = new PoolData();
			newPoolData.go = tempGo;
			newPoolData.prefabGo = prefab;
			weaponInUseList.Add(newPoolData);
			
			returnGo = tempGo;
		}

		return returnGo;
	}
	
	public void ReleaseUsedWeaponPoolObject(GameObject go)
	{
		bool goFound = false;
		PoolData foundPool = null;
		
		for(int i = 0; i < weaponInUseList.Count; ++i)
		{
			if(weaponInUseList[i].go == go)
			{
				foundPool = weaponInUseList[i];
				weaponAvailableList.Add(foundPool);
				// The loop breaks right after this Remove, so the changed list is not iterated
				// further.
				weaponInUseList.Remove(foundPool);
				
				foundPool.go.transform.parent = inactiveTransform;
				foundPool.go.transform.localPosition = Vector3.zero;
				
				goFound = true;
				break;
			}
		}
		
		if(!goFound)
		{
			for(int i = 0; i < weaponAvailableList.Count; ++i)
			{
				if(weaponAvailableList[i].go == go)
				{
					//already released, we just need to abort
					return;
				}
			}
			
			//this case can only happen if a test weapon is instantiated 
			Weapon wp = go.GetComponent<Weapon>();
			// Assumes the object has a Weapon component. Its prefab is found by id, so it is
			// pooled like the others from then on.
			GameObject prefab = GetWeaponPrefab(wp.GetWeaponID());
			AddWeaponWithOutCreation(prefab, 1, go);
		}
	}

    /// <summary>
    /// Method which returns the GameObject prefab of the passed in weaponID so that it can be instantiated if required.
    /// </summary>
    /// <param name="weaponID">The weaponID for the weapon that should be returned.</param>
    /// <returns>The weapon GameObject prefab for the passed in weaponID.</returns>
    public GameObject GetWeaponPrefab(WeaponID weaponID)
    {
        GameObject weaponGO = null;

        if (!weaponDict.TryGetValue(weaponID, out weaponGO))
        {
            Debug.LogError("WeaponID '" + weaponID + "' not found in weapon dictionary!");
        }

        return weaponGO;
    }
	#endregion
	
	/// <summary>
	/// Destroy in Unity takes effect at the end of the frame. The holder objects and the inspector
	/// counters' fields survive the reset.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < fishInUseList.Count; ++i)
		{
			fishInUseList[i].prefabGo = null;
			Destroy(fishInUseList[i].go);
		}
		for(int i = 0; i < fishAvailableList.Count; ++i)
		{
			fishAvailableList[i].prefabGo = null;
			Destroy(fishAvailableList[i].go);
		}
		
		fishInUseList.Clear();
		fishAvailableList.Clear();
		
		
		for(int i = 0; i < weaponInUseList.Count; ++i)
		{
			weaponInUseList[i].prefabGo = null;
			Destroy(weaponInUseList[i].go);
		}
		for(int i = 0; i < weaponAvailableList.Count; ++i)
		{
			weaponAvailableList[i].prefabGo = null;
			Destroy(weaponAvailableList[i].go);
		}
		
		weaponInUseList.Clear();
		weaponAvailableList.Clear();
		
		amountCheckDict.Clear();
		availableListLength = fishAvailableList.Count;
		inUseListLength = fishInUseList.Count;
		
		// After this, every GetWeaponPrefab call fails until Init loads the prefabs again.
		weaponDict.Clear();
	}
}
