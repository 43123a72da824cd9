/*
 * Derives wave timing and strength from the running level's sea motion type, or from the inspector
 * value when flagged as a menu animator, and then starts two endless coroutines in Start. One
 * refreshes a rectangle covering the main camera's world-space width every 0.4 to 0.5 seconds. The
 * other only waits 0.05 to 0.06 seconds per pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class WaveAnimator : MonoBehaviour
{
	private const float OBJECT_WIDTH = 8.0F;
	private const float OBJECT_HEIGHT = 1.0F;
	
	public bool handleOutOfSight = true;
	[SerializeField]
	private bool MenuAnimator;
	public bool automaticSortingOrder = true;
	public bool automaticColor = true;
	public bool automaticAlpha = true;
	public float newMinAlpha = 0.5F;
	public float newMaxAlpha = 0.8F;
	public bool automaticMinHeight = true;
	public float newMinHeight = 0.1F;

	private float framesPerSecond;
	public LevelPreset.SeaMotionBGType smBGType;
	private LevelPreset levelPreset;

	private float animationDelay = 1.0F;
	private float waveStrength = 1.0F;
	private float waveMinHeight = 0.1F;

	private SpriteRenderer[] waveSprites;
	private bool[] waveVisible;

	// colors
	private Color[] waveColor;
	
	// movement
	private Vector3[] waveScale;
	private float[] randomTimeMod;
	private float[] randomScaleMod;
	private float[] waveHeight;
	private Vector3[] wavePosition;
	private float visibilityCheckTimer;
	private Rect camRect;
	private Rect objectRect;

	// Use this for initialization
	void Awake ()
	{
		// Values are chosen in Awake so they are in place before InitWaves adjusts them in Start.
		initSeaMotionBGValues ();	

		this.camRect = new Rect();
		this.objectRect = new Rect();

		this.visibilityCheckTimer = 0.0F;

		levelPreset = LevelManager.SharedInstance().GetCurrentPreset (LevelManager.SharedInstance().GetRunningLevel());
	}

	//For random Sea values, init the SeaMotionBGType here
	public void initSeaMotionBGValues () 
	{
		// Outside menu mode, the inspector's smBGType is overwritten with the running level's
		// type; in menu mode, the inspector value is used as it stands.
		if (MenuAnimator == false){
			LevelManager levelManager = LevelManager.SharedInstance();
			smBGType = levelManager.GetCurrentPreset(levelManager.GetRunningLevel()).seaMotionBGType;
		}

		// A type not listed below keeps the field initialisers: delay 1, strength 1 and minimum
		// height 0.1.
		switch (smBGType) {
		case LevelPreset.SeaMotionBGType.LAKE_STILL:
			animationDelay = 1.5F; 
			waveStrength = 0.5F;
			waveMinHeight = 0.1F;
			break;
		case LevelPreset.SeaMotionBGType.LAKE_MODERATE:
			animationDelay = 1.0F; 
			waveStrength = 0.5F;
			waveMinHeight = 0.1F;
			break;
		case LevelPreset.SeaMotionBGType.LAKE_STORM:
			animationDelay = 0.4F; 
			waveStrength = 0.5F;
			waveMinHeight = 0.1F;
			break;
		case LevelPreset.SeaMotionBGType.RIVER_STILL:
			animationDelay = 0.6F; 
			waveStrength = 0.8F;
			waveMinHeight = 0.1F;
			break;
		case LevelPreset.SeaMotionBGType.RIVER_MODERATE:
			animationDelay = 0.4F; 
			waveStrength = 0.6F;
			waveMinHeight = 0.4F;
			break;
		case LevelPreset.SeaMotionBGType.RIVER_TORRENTIAL:			
			animationDelay = 0.4F; 
			waveStrength = 0.7F;
			waveMinHeight = 0.2F;
			break;
		case LevelPreset.SeaMotionBGType.SEA_STILL:
			animationDelay = 0.6F; 
			waveStrength = 0.7F;
			waveMinHeight = 0.2F;
			break;
		case LevelPreset.SeaMotionBGType.SEA_MODERATE:
			animationDelay = 0.6F; 
			waveStrength = 0.7F;
			waveMinHeight = 0.2F;
			break;
		case LevelPreset.SeaMotionBGType.SEA_STORM:
			animationDelay = 0.3F; 
			waveStrength = 1.2F;
			waveMinHeight = 0.3F;
			break;
		}
	}


	// Use this for initialization
	void Start ()
	{		
		this.InitWaves();
		StartCoroutine (CoroutineUpdateWaves ());
		StartCoroutine (CoroutineCheckWaveVisibility ());
	}

	public void InitWaves()
	{		
		// Strength becomes the span above the minimum height, so SEA_STORM's 1.2 and 0.3 give 0.9.
		// Each further call subtracts the minimum again, so this must run only once per set of
		// values.
		this.waveStrength = this.waveStrength - this.waveMinHeight;
		// The delay is in seconds per frame, so 0.4 gives 2.5 frames per second.
		this.framesPerSecond = 1.0f / this.animationDelay;
	}

	private IEnumerator CoroutineUpdateWaves ()
	{
		while (1 == 1) {
			float updateDelay = Random.Range(0.05F, 0.06F);
			yield return new WaitForSeconds(updateDelay);
		}
	}

	private IEnumerator CoroutineCheckWaveVisibility()
	{
		while (1 == 1) {
			// The rectangle spans the camera's visible world width in x, with y starting at -1000
			// and a height of 2000, so nearly any vertical position falls inside.
			this.camRect.Set(Camera.main.ViewportToWorldPoint(new Vector2(0, 0)).x, -1000,
				Camera.main.ViewportToWorldPoint(new Vector2(1, 0)).x - Camera.main.ViewportToWorldPoint(new Vector2(0, 0)).x, 2000);
			float updateDelay = Random.Range(0.4F, 0.5F);
			yield return new WaitForSeconds(updateDelay);
		}
	}
}
