using UnityEngine;

/*
 * This Script attacheds an Trigger-Scrip to the Camerashake
 */

public class ShakeCamera : MonoBehaviour {

	[SerializeField]
	private float time = 0;
	[SerializeField]
	private bool isEnabled = true;

	// Camerashake variables
	[SerializeField]
	private float frequence = 100;
	[SerializeField]
	private float amplitude = 0.4f;

	CameraShake camShake;
	bool activated = false;

	void Start()
	{
		// Get the Camerashakeobject
		camShake = Camera.main.GetComponent<CameraShake>();
	}

	// Activates the Sript of Camerashake
	private void ShakeCam () 
	{
		if(camShake) 
		{
			camShake.ShakeCamera(time,frequence,amplitude);
		} 
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// Shakes once per instance; later entries are ignored even after the shake ends.
		if(!activated && isEnabled) 
		{
			ShakeCam ();
			activated = true;
		}
	}
}
