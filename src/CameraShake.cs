using UnityEngine;

/*
 * This Script attaches an Camerashake which is triggered by an other Script
 */ 

public class CameraShake : MonoBehaviour {
	
	//Variables For Shaking

	private float shakeTime = 0, shakeTimer = 0, frequence = 0, amplitude = 0;
	private bool shake = false;


	// Update is called once per frame
	void Update () 
	{
		if (shake) 
		{
			shakeTimer -= Time.deltaTime;
			
			//Oszillation
			this.transform.rotation = Quaternion.AngleAxis(Mathf.Sin(Time.timeSinceLevelLoad * frequence) * amplitude,new Vector3(0,0,1));
			if (shakeTimer <= 0) 
			{
				shake = false;
				// Rotation is reset to zero, overwriting any rotation the camera had before the
				// shake.
				this.transform.rotation = Quaternion.AngleAxis(0,new Vector3(0,0,1));
			}
		}

	}
	//Adjust the Values of the Camerashake and start it
	public void ShakeCamera (float _timer,float _frequence,float _amplitude) 
	{
		// A shake already running is not extended or replaced by a new request.
		if (!shake) {
			shakeTimer = _timer;
			frequence = _frequence;
			amplitude = _amplitude;
			shake = true;
		}
	}
}
