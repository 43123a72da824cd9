/*
 * Instantiates a prefab as a child of this object on Awake, either from the serialized reference
 * or loaded by name from Resources. It optionally resets the child's local position and scale.
 * GetCreatedGameObject returns the instance.
 */
using UnityEngine;

public class SimplePrefabCreator : MonoBehaviour {
	
	[SerializeField] private GameObject assignedPrefab;
	[SerializeField] private string assignedPrefabString;
	[SerializeField] private bool usePrefab = true;
	[SerializeField] private bool resetPosition;
	[SerializeField] private bool resetScale;

	private GameObject initGo;

	
	public GameObject GetCreatedGameObject()
	{
		return initGo;
	}
	
	// Use this for initialization
	void Awake ()
	{
		if(!usePrefab)
		{
			// When usePrefab is false, the serialized reference is replaced by the resource at
			// assignedPrefabString.
			assignedPrefab = Resources.Load<GameObject>(assignedPrefabString);
		}

		initGo = Instantiate(assignedPrefab) as GameObject;
		// Reparenting keeps the world transform, so the optional resets below set the local
		// values.
		initGo.transform.parent = transform;
		
		if(resetPosition == true)
		{
			initGo.transform.localPosition = Vector3.zero;
		}
		
		if(resetScale == true)
		{
			initGo.transform.localScale = Vector3.one;
		}
	}
}
