/*
 * Runs an air strike: an aircraft shadow crosses the screen along the water surface and releases
 * pooled bombs as it passes target X positions planned in advance. Start builds the shadow sprite
 * and a pool of impacts bombs, all under one parent object. OnSuperPowerStarted calls
 * StartSuperPower, after an optional delay, and StartSuperPower launches UpdateAirStrikeCoroutine
 * and plans a pass with StartAirStrike. Each frame UpdateAirStrike moves the aircraft and drops at
 * most one bomb. Once every bomb is out and the aircraft is past its end point, ResetAttack fades
 * it out and then starts a new pass in the opposite direction. The fade coroutines coordinate
 * through isAircraftFadeIn and isAircraftFadeOut, and each saves the scale and alpha it ends on so
 * the next fade starts from there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class SuperPowerAirStrike : SuperPower 
{
	[SerializeField] private Sprite[] bombSprites;
	[SerializeField] private Sprite aircraftShadowSprite;
	[SerializeField]private float aircraftTransitTime = 5.0f;
	
	/// <summary>
	/// Holds the single aircraft shadow object, its transform and its renderer; Start creates it
	/// and every pass reuses it.
	/// </summary>
	public class AircraftData
	{
		public GameObject go;
		public Transform shadownTransform;
		public SpriteRenderer shadowSprite;
	}
	
	private AircraftData aircraft;
	private List<AirStrikeController> weaponList = new List<AirStrikeController>();
	private Transform parentAircraftTransform;
	/// <summary>
	/// Pending bomb target X for each slot, filled by StartAirStrike; -1 marks a slot that has
	/// already dropped or has no target planned.
	/// </summary>
	private List<float> targetPosXList = new List<float>();
	private float aircraftWidth;
	[SerializeField]private float aircraftSpeed;
	
	private bool isAircraftFadeIn;
	private bool isAircraftFadeOut;
	private float aircraftAlpha;
	private Vector3 aircraftScale;
	private float aircraftRotate;
	/// <summary>
	/// Direction of the current pass. StartAirStrike flips it on each call, so passes alternate
	/// left-to-right and right-to-left.
	/// </summary>
	private bool aircraftStartedFromLeft;
	private float fadeTime = 1.0f;
	private float aircraftTargetPosX;
	[SerializeField]private Color planeColor = Color.gray;

	[SerializeField]private float aircraftStartDelay = 1.0f;
	
	protected override void Start ()
	{
		base.Start();
		
		weaponID = WeaponID._SUPER_POWER_AIR_STRIKE;
		
		aircraft = new AircraftData();
		
		// Create parent for Aircraft and weapons --->
		GameObject parentAircraft = new GameObject();
		parentAircraft.name = WeaponID._SUPER_POWER_AIR_STRIKE.ToString();
		parentAircraftTransform = parentAircraft.transform;
		// Create Aircraft
		aircraft.go = new GameObject();
		aircraft.go.name = "Aircraft";
		aircraft.shadownTransform = aircraft.go.transform;
		
		aircraft.shadowSprite = aircraft.go.AddComponent<SpriteRenderer>();
		aircraft.shadowSprite.sortingLayerName = "Water";
		aircraft.shadowSprite.sortingOrder = 20;
		aircraft.shadowSprite.sprite = aircraftShadowSprite;
		aircraft.shadowSprite.color = planeColor;
		
		// Measured while the scale is still 1, before the shrink below, so this is the full sprite
		// width used to place the aircraft off screen.
		aircraftWidth = aircraft.shadowSprite.bounds.size.x;
		
		aircraft.go.SetActive(false);
		
		aircraft.shadownTransform.parent = parentAircraftTransform;
		
		// aircraftAlpha still holds its default of 0 here, so the shadow starts invisible and
		// FadeInAircraft raises the alpha from there.
		Color auxColor = aircraft.shadowSprite.color;
		auxColor.a = aircraftAlpha;
		aircraft.shadowSprite.color = auxColor;
		
		// This near-zero scale is the starting point that FadeInAircraft grows the shadow from.
		aircraftScale = Vector3.one * 0.001f;
		aircraft.shadownTransform.localScale = aircraftScale;
		
		aircraftRotate = 0;
		// <--- Create parent for Aircraft and weapons
		
		// Create weapons pool
		for(int i = 0; i < impacts; i++ )
		{
			GameObject go = (GameObject)Instantiate(fxSuperPowerObject);
			AirStrikeController bombController = go.GetComponent<AirStrikeController>();
			if(bombSprites.Length > 0){
				// Sprites are handed out in turn: with 3 sprites, bombs 0 to 5 get sprites 0, 1,
				// 2, 0, 1, 2.
				int index = i % bombSprites.Length;
				bombController.SetMainSprite(bombSprites[index]);
			}else{
				Debug.LogError("bombSprites empty");
			}
			
			bombController.SetExplosionPrefab(explosionObject);
			bombController.controller = this;
			
			go.SetActive(false);
			
			weaponList.Add(bombController);
			// -1 is the empty-slot marker that UpdateAirStrike skips.
			targetPosXList.Add(-1);
			
			go.transform.parent = parentAircraftTransform;
		}
	}


	public override void OnSuperPowerStarted()
	{
		// Assigns the count instead of adding to it.
		impactCounter = (impacts);
		
		
		// Don't call the start of the airstrike directly.
		// The animation looks nicer when it waits for it's delay
		if(aircraftStartDelay > 0.0f)
		{
			StartCoroutine(SuperPowerStartDelay());	
		}
		else
		{
			StartSuperPower();
		}

		MasterAudio.PlaySound3DAtVector3(
			"GroupSuperpowerSFX",
			transform.position,
			1f,
			null,
			0.5f,
			"SFX_Redneck_Superpower_Whistle"
		);

		MasterAudio.PlaySound3DAtVector3(
			"GroupSuperpowerSFX",
			transform.position,
			1f,
			null,
			1f,
			"SFX_Redneck_Superpower_Goose"
		);
	}
	
	private IEnumerator SuperPowerStartDelay()
	{
		yield return new WaitForSeconds(aircraftStartDelay);
		
		StartSuperPower();
	}
	
	/// <summary>
	/// Activation and the per-frame coroutine happen only on a start while idle with bombs left,
	/// but a pass is planned on every call.
	/// </summary>
	private void StartSuperPower()
	{
		if(!isActive && impactCounter > 0)
		{
			isActive = true;
			StartCoroutine(UpdateAirStrikeCoroutine());
			base.OnSuperPowerStarted();
		}
		
		StartAirStrike(false);
	}
	
	private void StartAirStrike(bool updateCount)
	{
		if(updateCount)
		{
			impactCounter = (impacts);	
		}
		
		// The flag starts false, so the first pass enters from the left, a quarter of the aircraft
		// width beyond the camera edge. The end point starts at the extreme opposite value so the
		// loop below can only move it toward real targets.
		if(!aircraftStartedFromLeft)
		{
			aircraftStartedFromLeft = true;
			
			aircraft.shadownTransform.position = new Vector3(ScreenInfo.cameraLeft - aircraftWidth * 0.25f, ScreenInfo.cameraTop);
			aircraftTargetPosX = float.MinValue;

		}
		else
		{
			aircraftStartedFromLeft = false;
			
			aircraft.shadownTransform.position = new Vector3(ScreenInfo.cameraRight + aircraftWidth * 0.25f, ScreenInfo.cameraTop);
			aircraftTargetPosX = float.MaxValue;
		}

		// The camera X cancels out again on the next line, so newImpactTime equals
		// aircraftTransitTime up to float rounding.
		float startTime = Camera.main.transform.position.x + aircraftTransitTime;
		float newImpactTime = startTime - Camera.main.transform.position.x;

		for(int i = 0; i < impactCounter; i++ )
		{	
			float target = CalculateTargetPoint(false);
			
			// Every target gets the same offset: a transit time of 5 with 10 impacts adds 0.5 to
			// each random point.
			target += (newImpactTime) / impacts;
			
			// Reuses the slots of the pool-sized list and grows the list only when impactCounter
			// exceeds its length.
			if(i < targetPosXList.Count)
			{
				targetPosXList[i] = target;
			}
			else
			{
				targetPosXList.Add(target);
			}
			
			
			if(aircraftStartedFromLeft)
			{
				if(target > aircraftTargetPosX)
				{
					aircraftTargetPosX = target;
				}
			}
			else
			{
				if(target < aircraftTargetPosX)
				{
					aircraftTargetPosX = target;
				}
			}
		}
		
		// aircraftTargetPosX now holds the farthest target in the travel direction; the pass
		// counts as finished a full screen width beyond it.
		if(aircraftStartedFromLeft)
		{
			aircraftTargetPosX += ScreenInfo.screenWidth;
		}
		else
		{
			aircraftTargetPosX -= ScreenInfo.screenWidth;
		}
		
		aircraft.shadownTransform.gameObject.SetActive(true);
		
		float remainingMovementFactor = Mathf.Abs(aircraft.shadownTransform.position.x - aircraftTargetPosX);
		float delayFactor = 0;
		
		if(isActive)
		{
			delayFactor = fadeTime * 0.5f;
		}
		
		
		// The speed makes the pass take aircraftTransitTime: a start at x -10 and an end point at
		// 20 over 5 seconds gives 6 units per second.
		aircraftSpeed = remainingMovementFactor / aircraftTransitTime;
		
		if(!isAircraftFadeIn)
		{
			StartCoroutine(FadeInAircraft());
		}
		
		// Cleared so that a fade-out still running from the previous pass stops at its next step.
		isAircraftFadeOut = false;
	}

	/// <summary>
	/// Grows the shadow to full size, mirrored on X for right-to-left passes, and raises its alpha
	/// to 0.3 over fadeTime. It stops early if UpdateAirStrike clears isAircraftFadeIn when the
	/// power ends.
	/// </summary>
	IEnumerator FadeInAircraft ()
	{
		isAircraftFadeIn = true;
		
		aircraftScale = aircraft.shadownTransform.localScale;
		aircraftAlpha = aircraft.shadowSprite.color.a;
		
		Vector3 targetScale = Vector3.one;
		
		if(!aircraftStartedFromLeft)
		{
			targetScale.x = -1;
		}
		
		MasterAudio.PlaySound3DFollowTransform(
			"GroupSuperpowerSFX",
			aircraft.shadownTransform,
			1f,
			null,
			1f,
			"SFX_Redneck_Superpower_Plane"
		);
		
		float percentage = 0;
		
		while (percentage < 1 && isAircraftFadeIn)
		{
			yield return null;
			
			percentage += Time.deltaTime * (1.0f / fadeTime);
			percentage = Mathf.Clamp01(percentage);
			
			Color color = aircraft.shadowSprite.color;
			color.a = Mathf.Lerp(aircraftAlpha,0.3f, percentage);
			aircraft.shadowSprite.color = color;
			
			Vector3 scale = aircraft.shadownTransform.localScale;
			scale = Vector3.Lerp(aircraftScale, targetScale, percentage);
			aircraft.shadownTransform.localScale = scale;

		}
		
		// Saved so a following fade-out interpolates from wherever this fade stopped.
		aircraftScale = aircraft.shadownTransform.localScale;
		aircraftAlpha = aircraft.shadowSprite.color.a;
		
		isAircraftFadeIn = false;
	}
	

	
	
	/// <summary>
	/// canReset and waterY are refs to locals of UpdateAirStrikeCoroutine, so their values persist
	/// from frame to frame.
	/// </summary>
	private void UpdateAirStrike (ref bool canReset, ref float waterY)
	{						
		UpdateAirCraftMovement();
				
		// Each frame the water height at the shadow's X replaces its Y, so the shadow rides the
		// waves whatever cameraTop Y the pass started at.
		waterY = WaterManager.GetGlobalCurrentWaterY(aircraft.shadownTransform.position.x);
		
		aircraft.shadownTransform.position = new Vector3(aircraft.shadownTransform.position.x, waterY);
		
		bool newBombDropped = false;
		
		// This look only creates the bombs
		for(int i = 0; i < targetPosXList.Count; i++ )
		{
			// Only the first passed target is handled each frame, so at most one bomb leaves per
			// frame. If no pooled bomb is inactive, the target keeps its value and is retried on
			// the next frame.
			if(targetPosXList[i] != -1)
			{
				if(aircraftStartedFromLeft)
				{
					if(targetPosXList[i] < aircraft.shadownTransform.position.x && !newBombDropped)
					{
						for(int j = 0; j < weaponList.Count; j++)
						{
							if(!weaponList[j].gameObject.activeSelf)
							{
								weaponList[j].gameObject.SetActive(true);
								// Bombs aim at a point 100 units below the camera bottom, at the
								// target X.
								weaponList[j].SetTargetPosition(targetPosXList[i],ScreenInfo.cameraBottom - 100);
								weaponList[j].transform.parent = null;
								
								// The slot is cleared and the counter decremented only when a bomb
								// was actually launched.
								targetPosXList[i] = -1;
								impactCounter--;
								break;
							}
						}
						newBombDropped = true;
						break;
					}
				}
				else
				{
					if(targetPosXList[i] > aircraft.shadownTransform.position.x && !newBombDropped)
					{
						for(int j = 0; j < weaponList.Count; j++)
						{
							if(!weaponList[j].gameObject.activeSelf)
							{
								weaponList[j].gameObject.SetActive(true);
								weaponList[j].SetTargetPosition(targetPosXList[i],ScreenInfo.cameraBottom - 100);
								targetPosXList[i] = -1;
								impactCounter--;
								break;
							}
						}
						newBombDropped = true;
						break;
					}
				}
			}
		}
		
		
		
		// While the power is active, a pass ends only after all of its bombs have dropped and the
		// aircraft has crossed the end point. Once the power is inactive, the aircraft fades out
		// and any fade-in still running is cut short.
		if(isActive)
		{
			if(impactCounter == 0)
			{
				if(aircraftStartedFromLeft)
				{
					if(aircraftTargetPosX < aircraft.shadownTransform.position.x)
					{
						ResetAttack(ref canReset);
					}
				}
				else
				{
					if(aircraftTargetPosX > aircraft.shadownTransform.position.x)
					{
						ResetAttack(ref canReset);
					}
				}
			}
		}
		else
		{
			if(!isAircraftFadeOut)
			{
				StartCoroutine(FadeOutAircraft());	
			}
			
			isAircraftFadeIn = false;
		}
	}
	
	
	
	/// <summary>
	/// Moves the aircraft in the pass direction at the speed set by StartAirStrike, scaled by frame
	/// time.
	/// </summary>
	void UpdateAirCraftMovement ()
	{
		if(aircraftStartedFromLeft)
		{
			aircraft.shadownTransform.Translate(Vector3.right * aircraftSpeed * Time.deltaTime);	
		}
		else
		{
			aircraft.shadownTransform.Translate(Vector3.left * aircraftSpeed * Time.deltaTime);	
		}
	}
	
	/// <summary>
	/// Shrinks the shadow back to 0.001 and fades its alpha to 0. The fade takes half of fadeTime
	/// when it is only a pause between passes while the power is still active.
	/// </summary>
	IEnumerator FadeOutAircraft ()
	{
		isAircraftFadeOut = true;		
		
		aircraftScale = aircraft.shadownTransform.localScale;
		aircraftAlpha = aircraft.shadowSprite.color.a;
		
		Vector3 targetScale = Vector3.one * 0.001f;
		float waterY = 0;
		bool canReset = false;
		float currentFade = fadeTime;
	
		if(isActive)
		{
			currentFade *= 0.5f;
		}
		
		float percentage = 0;
		
		while (percentage < 1 && isAircraftFadeOut)
		{
			yield return null;

			percentage += Time.deltaTime * (1.0f / currentFade);
			percentage = Mathf.Clamp01(percentage);
			
			Color color = aircraft.shadowSprite.color;
			color.a = Mathf.Lerp(aircraftAlpha,0,percentage);
			aircraft.shadowSprite.color = color;
			
			Vector3 scale = aircraft.shadownTransform.localScale;
			scale = Vector3.Lerp(aircraftScale, targetScale, percentage);
			aircraft.shadownTransform.localScale = scale;
			
			// After the power ends with no bombs pending, UpdateAirStrikeCoroutine has exited its
			// loop, so this loop keeps the aircraft moving while it fades.
			if(!isActive && impactCounter == 0)
			{
				// The aircraft fades out and flies away at the same time
				UpdateAirCraftMovement();	
			}
		}
		
		aircraftScale = aircraft.shadownTransform.localScale;
		aircraftAlpha = aircraft.shadowSprite.color.a;
		
		isAircraftFadeOut = false;
	}
	
	/// <summary>
	/// Calls UpdateAirStrike once per frame until the power is inactive and no bombs are left to
	/// drop.
	/// </summary>
	IEnumerator UpdateAirStrikeCoroutine ()
	{
		float waterY = 0;
		bool canReset = false;
		
		while(isActive || impactCounter > 0)
		{
			yield return null;
			
			UpdateAirStrike(ref canReset, ref waterY);
		}
	}
	
	/// <summary>
	/// A two-step reset that waits out each fade. The first call starts a fade-out and sets
	/// canReset, and calls made during the fade do nothing. The first call after the fade ends
	/// plans a new pass with a fresh bomb count and clears canReset.
	/// </summary>
	void ResetAttack (ref bool canReset)
	{
		if(!isAircraftFadeOut)
		{
			if(!canReset)
			{
				canReset = true;
				
				StartCoroutine(FadeOutAircraft());	
			}
			else
			{
				StartAirStrike(true);
				
				canReset = false;
			}		
		}
	}
	
	protected override void OnSuperPowerFinished ()
	{
		base.OnSuperPowerFinished ();
	}
}
