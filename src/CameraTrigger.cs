using UnityEngine;

// Automatically adds a box collider on attachment
[RequireComponent(typeof(BoxCollider2D))]

public class CameraTrigger : MonoBehaviour {
	
	///////////////////////////
	// VARIABLES AREA
	
	// Receiver
	[SerializeField] 
	private CameraTrigger_Receiver[] receiver;
	
	// Is the trigger on? Default is true
	[SerializeField][Tooltip("If on is true, the Trigger will turn on its receivers. Else it will turn them off ")]
	private bool on = true;
	
	// If set to false, multiple triggering events are allowed
	private bool triggerOnce = true;
	
	// Trigger Info
	GameObject[] triggerObjectsInScene;
	private bool hasTriggered = false;

	private void OnTriggerEnter2D(Collider2D other) 
	{
		if (!hasTriggered)
		{
			// Trigger all Receivers from the array
			for (int i = 0; i < receiver.Length; ++i) 
			{
				CameraTrigger_Receiver rc = receiver [i];
				
				// A receiver whose isTriggered is true is skipped; this class never sets that flag
				// itself.
				if(rc != null && rc.isTriggered != true)
				{
					rc.Trigger(on);
				}
			}
			
			// hasTriggered is set after the first overlap by any collider, whatever the object.
			if(triggerOnce == true)
			{
				hasTriggered = true;
			}
		}
	}
}
