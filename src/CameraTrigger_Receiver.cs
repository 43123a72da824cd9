using UnityEngine;

public class CameraTrigger_Receiver : MonoBehaviour 
{
	///////////////////////////
	// VARIABLES AREA
	
	// Receiver Values
	public bool isTriggered;
	
	// Script reference
	// This can be a public script declarated in the editor!
	
	[SerializeField]
	private MonoBehaviour receiverScript;
	
	// Event On the other hand
	public bool on;


	void Start()
	{

	}


	void Update() 
	{
	
	}

	public void Trigger(bool _on)
	{
		// If on is true, the Trigger calls the Method TriggerMethodOn.
		if (_on) 
		{
			// SendMessage looks up TriggeredOn or TriggeredOff by name on receiverScript's
			// GameObject; a missing method only logs an error.
			receiverScript.SendMessage("TriggeredOn");
		} 
		else 
		{
			receiverScript.SendMessage("TriggeredOff");
		}
	}

}
