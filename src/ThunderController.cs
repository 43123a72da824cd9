/*
 * Shows storm lightning for levels whose preset enables thunder. Start builds one hidden bolt
 * object per inspector sprite, and Update then fires bursts of bolts separated by a random delay
 * within the preset's limits. Each bolt runs as its own coroutine: it places the bolt above the
 * main camera's view, offset into the parallax cloud camera's position, flashes it, triggers the
 * background lightning and may play sounds. Without thunder, Start removes this component and the
 * lightning component at once.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

public class ThunderController : MonoBehaviour
{
	private const float SUB_DELAY_MAX = 0.5f;
	
	[SerializeField]
	private Sprite[] thunderBoltSprites;

	private List<GameObject> thunderBolts;

	private int currentAmount;
	private int currentAmountMax;
	private float currentSubDelay;
	private float subDelayTimer;
	private float currentDelay;
	private float delayTimer;
	private float delayMin = 1.0f;
	private float delayMax = 2.0f;
	private int amountMax = 2;

	private StormLightningBackground stormLightning;
	private ParallaxCamera parallaxCameras;
	private Camera parallaxCam;
	private float camToCamDistanceX;
	private float camToCamDistanceY;
	
	void Awake()
	{
		parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
		parallaxCam = parallaxCameras.GetCamera(LayerMask.NameToLayer("ParallaxCloudBack"));
	}
	
	void Start()
	{
		LevelPreset levelPreset = LevelManager.SharedInstance().GetCurrentPreset (LevelManager.SharedInstance().GetRunningLevel());
		stormLightning = GetComponent<StormLightningBackground>();
		if(levelPreset.thunder==false)
		{
			// Returning right after removal keeps the rest of Start from setting up a destroyed
			// component.
			DestroyImmediate(this);
			DestroyImmediate(stormLightning);
			return;
		}
		camToCamDistanceX = Camera.main.transform.position.x - parallaxCam.transform.position.x;
		camToCamDistanceY = Camera.main.transform.position.y - parallaxCam.transform.position.y;
		delayMin = levelPreset.thunderDelayMin;
		delayMax = levelPreset.thunderDelayMax;
		amountMax = levelPreset.thunderAmountMax;
		thunderBolts = new List<GameObject>();
		GameObject particleParent = GameObject.Find("3 - Thunder");
		foreach(Sprite thunderBoltSprite in thunderBoltSprites)
		{
			GameObject go = new GameObject();
			go.transform.parent = particleParent.transform;
			go.name = "thunder_bolt";
			go.layer = LayerMask.NameToLayer("ParallaxCloudBack");
			SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
			spriteRenderer.sortingLayerName = "Default";
			spriteRenderer.sortingOrder = 0;
			spriteRenderer.sprite = thunderBoltSprite;
			go.transform.position = new Vector3(10,20,0);
			go.transform.localScale = new Vector3(0.5f, 1, 1);
			go.SetActive(false);
			thunderBolts.Add(go);
		}
		if(thunderBolts.Count==0)
			Debug.LogError("ThunderController: thunderBolts.Count == 0");
		currentDelay = UnityEngine.Random.Range(delayMin, delayMax);
		currentSubDelay = UnityEngine.Random.Range(0.2f, SUB_DELAY_MAX);
		// The int overload excludes the maximum, so bursts hold 1 to amountMax - 1 bolts. With the
		// default of 2, every burst is a single bolt.
		currentAmountMax = UnityEngine.Random.Range(1, amountMax);
	}
	
	private IEnumerator ShowThunderbolt()
	{
		if(thunderBolts.Count==0)
			yield break;
		GameObject thunder = thunderBolts[UnityEngine.Random.Range(0, thunderBolts.Count)];
		float camLeft = Camera.main.ViewportToWorldPoint(new Vector2(0, 0)).x;
		float camWidth = Camera.main.ViewportToWorldPoint(new Vector2(1, 0)).x - Camera.main.ViewportToWorldPoint(new Vector2(0, 0)).x;
		float camTop = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)).y;
		camToCamDistanceX = Camera.main.transform.position.x - parallaxCam.transform.position.x;
		camToCamDistanceY = Camera.main.transform.position.y - parallaxCam.transform.position.y;
		// A random x across the main camera's width and a y 2 units above its top edge are shifted
		// by the offset between the two cameras, recomputed for each bolt. For example, a main
		// camera at x 50 and a parallax camera at x 10 turn an aimed x of 52 into 12.
		thunder.transform.position = new Vector3(UnityEngine.Random.Range(camLeft,camLeft + camWidth) - camToCamDistanceX,camTop + 2 - camToCamDistanceY, 0);
		thunder.SetActive(true);
		StartCoroutine(stormLightning.CoroutineShowLightning(0.2f));
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
		thunder.SetActive(false);
		if(UnityEngine.Random.Range(0f, 1f) > 0.5f)
		{
			// The int overload yields 1 or 2, choosing between two bolt sound names.
			int randomSound = UnityEngine.Random.Range(1, 3);
			string soundName = "SFX_Weather_LightningBolt_" + randomSound;
			MasterAudio.PlaySound3DAtVector3 ("GroupWeatherSFX", Camera.main.transform.position, 1.0f, null, 0, soundName);
			MasterAudio.PlaySound3DAtVector3 ("GroupWeatherSFX", Camera.main.transform.position, 1.0f, null, 2, "SFX_Weather_Thunder");
		}
		// Independently of the sound, about half of the bolts flash a second time after a short
		// gap.
		if(UnityEngine.Random.Range(0f, 1f) >= 0.5f)
		{
			yield return new WaitForSeconds (UnityEngine.Random.Range(0.05f, 0.1f));
			thunder.SetActive(true);
			yield return new WaitForSeconds (UnityEngine.Random.Range(0.1f, 0.3f));
			thunder.SetActive(false);
		}
	}
	
	void Update()
	{
		delayTimer += Time.deltaTime;
		// A burst begins once the long delay has elapsed. Bolts are then spaced by sub-delays
		// until currentAmountMax have fired, after which timers and counts reset and a new delay
		// and burst size are drawn.
		if(delayTimer >= currentDelay)
		{
			if(currentAmount < currentAmountMax)
			{
				subDelayTimer += Time.deltaTime;
				if(subDelayTimer >= currentSubDelay)
				{
					
					StartCoroutine(ShowThunderbolt());
					currentAmount++;
					subDelayTimer = 0;
					currentSubDelay = UnityEngine.Random.Range(0, SUB_DELAY_MAX);
				}
			}
			else
			{
				delayTimer = 0;
				currentDelay = UnityEngine.Random.Range(delayMin, delayMax);
				subDelayTimer = 0;
				// With the sub-delay reset to 0, the first bolt of each later burst fires as soon
				// as the long delay ends.
				currentSubDelay = 0;
				currentAmountMax = UnityEngine.Random.Range(1, amountMax);
				currentAmount = 0;
			}
		}
	}
}
