/*
 * A one-shot trigger: when a collider named Boat enters, it sets LevelController's fixed camera if
 * the chest's DestroyableObject is not yet destroyed, then destroys this object.
 */
using UnityEngine;

public class TutorialChestHandler : MonoBehaviour 
{

	public GameObject chestObj;
	private DestroyableObject chestDestroyableObj;
	
	private void Awake()
	{
		if(chestObj != null) { chestDestroyableObj = chestObj.GetComponent<DestroyableObject>(); }
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name == "Boat")
		{
			if(chestObj != null && chestDestroyableObj != null && !chestDestroyableObj.GetIsDestroyed())
            {
                LevelController.instance.SetFixedCam(true);
            }
			
			Destroy(gameObject);
		}
	}
}
