/*
 * Flashes a camera's background to the lightning colour at random times and then restores the sky
 * colour. Start picks the sky camera and colour in game, or the main camera otherwise, and then
 * begins a loop that waits, flashes and restarts itself. CoroutineShowLightning gives a single
 * flash of a set length.
 */
using UnityEngine;
using System.Collections;

public class StormLightningBackground : MonoBehaviour 
{
	[SerializeField]
	private float maxDelay = 7.0f;
	[SerializeField]
	private float lightningMaxDuration = 0.3f;
	private float delay;
	[SerializeField]
	private Color lightningColor;

	private Color skyColor;

	private Camera skyCamera;

	private LevelColorTest levelColorController;
	[SerializeField]
	private bool isIngame = true;

	void Awake()
	{
		levelColorController = GameObject.Find ("LEVEL_Color_Tester").GetComponent<LevelColorTest>();
	}

	// Use this for initialization
	void Start () 
	{
		if (isIngame)
		{
			LevelPreset levelPreset = LevelManager.SharedInstance().GetCurrentPreset(LevelManager.SharedInstance().GetRunningLevel());
			skyColor = levelColorController.sky;
			skyCamera = GameObject.FindGameObjectWithTag("CameraSky").GetComponent<Camera>();
		}
		else
		{
			skyCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}

		// Replaces the serialized lightning colour with white.
		lightningColor = Color.white;

		delay = maxDelay;

		StartCoroutine(CoroutineRandomLightning());
	}


	private IEnumerator CoroutineRandomLightning()
	{
		yield return new WaitForSeconds(delay);
		
		skyCamera.backgroundColor = lightningColor;
		
		yield return new WaitForSeconds(Random.Range(0.01f, lightningMaxDuration));
		
		skyCamera.backgroundColor = skyColor;
		
		// The first flash comes after maxDelay; later ones come after 0.01 to maxDelay seconds.
		delay = Random.Range(0.01f, maxDelay);
		
		StartCoroutine(CoroutineRandomLightning());
	}


	public IEnumerator CoroutineShowLightning(float duration)
	{
		skyCamera.backgroundColor = lightningColor;
		
		yield return new WaitForSeconds(duration);
		
		skyCamera.backgroundColor = skyColor;
	}
}
