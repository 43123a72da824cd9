/*
 * Sweeps a highlight across the star by sliding the _SpecTex offset from -0.15 toward 0.65, then
 * pauses for shineDelay before the next sweep.
 */
using UnityEngine;

public class HUDStarShiningGlow : MonoBehaviour
{
	[SerializeField] private float shineSpeed = 1.0f;
	
	[SerializeField] private float shineDelay = 2.0f;
	
	private Vector2 offsetVector;
	
	private float shineTimer;
	
	private float delayTimer;

	void Start ()
	{
		GetComponent<Renderer>().material.SetTextureScale("_SpecTex", new Vector2(0.5f,0.5f));
		GetComponent<Renderer>().material.SetTextureOffset("_SpecTex", new Vector2(-0.15f, 0));
		
		delayTimer = shineDelay;
	}
	

	void Update ()
	{
		delayTimer -= Time.deltaTime;
		if(delayTimer <=0.0f)
		{
			shineTimer += Time.deltaTime * shineSpeed;
			// With a shineSpeed of 1 a sweep lasts 0.8 s; reaching 0.8 resets the offset and
			// restarts the delay.
			if(shineTimer >= 0.8f)
			{
				shineTimer = 0.0f;
				delayTimer = shineDelay;
				GetComponent<Renderer>().material.SetTextureOffset("_SpecTex", new Vector2(-0.15f, 0));
			}
			
			offsetVector = new Vector2(-0.15f + shineTimer, 0.0f);
			if(shineTimer > 0.0f && shineTimer <= 1.0f)
			{
				GetComponent<Renderer>().material.SetTextureOffset("_SpecTex", offsetVector);
			}	
		}	
	}
}
