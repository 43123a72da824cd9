using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grows a heap from bottom, stacked middle parts and top sprites while objects fall onto it, up to
/// a share of the height between this object and the screen top.
/// </summary>
public class LevelResultsHeapController : MonoBehaviour
{
	[SerializeField]
	private float heapBaseScaleX = 0.8f;
	[SerializeField]
	private float heapSlope = 0.6f;

	private float middlePartBaseScale = 1.4f;
	private const float middlePartsMax = 5f;

	public string sound;
	private DarkTonic.MasterAudio.PlaySoundResult soundResult;


	private float camHeight;
	private UISprite sprBottom;
	private List<UISprite> sprMiddleList;
	private UISprite sprTop;
	private Vector3 heapStartScale = new Vector3(1f, 0f, 0f);

	private int heapCounter;
	private float heapTimer;
	private float heapStartDelay;

	private bool runGrowProgress;
	private float growDuration;
	private float scaleDuration;

	private float heapTopMax;			//max top height (after correction + displayOffset) of the heap top UISprite	
	private float heapAbsoluteTopMax;	//the heapTopMax if a heightPercentage of 1f would be chosen
	private float growSpeed;
	private float currentPosY;			//curren pos of heapTop in y
	private bool bottomSpriteScalingStarted;

	#region Falling Objects
	private bool runFallingObjects;
	[SerializeField]
	private int fallingObjectsMax = 60;
	[SerializeField]
	private float fallingObjectsScale = 1f;
	private List<UISprite> fallingObjects;

	private int foCount;
	private float foDelay;
	private float foDiffXMax = 130f;
	private float foTimer;
	private float fallingSpeed = 700f;
	private bool foRandomValuesSet = false;
	#endregion


	public float percentage { get; private set; }	//the percentage of the heapHeightMax


	// Use this for initialization
	void Start ()
	{
		// Falling speed is given in parent units; dividing by our own y scale keeps the on-screen
		// speed the same whatever this object's scale.
		fallingSpeed *= (1f / transform.localScale.y);
		heapStartScale.x = heapBaseScaleX;
		middlePartBaseScale *= heapBaseScaleX;
		foDiffXMax *= heapBaseScaleX;

		UIRoot uiRoot = GameObject.Find("NGUI_UI_Root").GetComponent<UIRoot>();
		camHeight = CalriVel.GetNGUICamSize(uiRoot).y;
		sprBottom = CalriVel.GetChildByName(gameObject, "HeapPartBottom").GetComponent<UISprite>();
		sprBottom.gameObject.SetActive(false);

		GameObject originalMiddlePart = CalriVel.GetChildByName(gameObject, "HeapPartMiddle");
		originalMiddlePart.gameObject.SetActive(false);
		sprMiddleList = new List<UISprite>();
		sprMiddleList.Add(originalMiddlePart.GetComponent<UISprite>());

		// The original middle part counts as one, so middlePartsMax - 1 copies make five in total.
		for (int i = 0; i < middlePartsMax - 1; i++)
		{
			GameObject copy = (GameObject)Instantiate(originalMiddlePart);
			copy.transform.parent = transform;
			copy.transform.position = originalMiddlePart.transform.position;
			copy.transform.rotation = originalMiddlePart.transform.rotation;
			copy.transform.localScale = new Vector3(middlePartBaseScale, 1, 1f);
			copy.SetActive(false);
			sprMiddleList.Add(copy.GetComponent<UISprite>());
		}

		sprTop = CalriVel.GetChildByName(gameObject, "HeapPartTop").GetComponent<UISprite>();
		sprTop.gameObject.SetActive(false);

		currentPosY = sprTop.gameObject.transform.localPosition.y;

		CreateFallingObjects();
	}


	private void CreateFallingObjects()
	{
		GameObject parentFallingObjects = CalriVel.GetChildByName(gameObject, "FallingObjects");

		UISprite[] fallingObjectsArray = parentFallingObjects.GetComponentsInChildren<UISprite>();
		if(fallingObjectsArray.Length <= 0)
		{
			return;
		}

		fallingObjects = new List<UISprite>();

		foreach(UISprite sprite in fallingObjectsArray)
		{
			sprite.gameObject.SetActive(false);
			sprite.gameObject.transform.localScale = new Vector3(fallingObjectsScale, fallingObjectsScale, 1f);
			fallingObjects.Add(sprite);
		}

		// Adds random copies of the template sprites until the pool holds fallingObjectsMax, e.g.
		// 3 templates plus 57 copies gives 60. If there are more templates than the maximum, no
		// copies are made.
		for (int i = 0; i < fallingObjectsMax - fallingObjectsArray.Length; i++)
		{
			GameObject randomPrefab = fallingObjectsArray[Random.Range(0, fallingObjectsArray.Length)].gameObject;

			GameObject copy = (GameObject)Instantiate(randomPrefab);
			copy.transform.parent = parentFallingObjects.transform;
			copy.transform.position = randomPrefab.transform.position;
			copy.transform.rotation = randomPrefab.transform.rotation;
			copy.transform.localScale = randomPrefab.transform.localScale;
			fallingObjects.Add(copy.GetComponent<UISprite>());
			copy.SetActive(false);
		}

		SetFallingObjectsRandomValue();
	}

	private void SetFallingObjectsRandomValue()
	{
		// Spawn height adds twice the first sprite's height so objects start fully above the
		// screen edge.
		float foSize = fallingObjects[0].GetComponent<UISprite>().height * 2f;
		
		foreach(UISprite fallingObj in fallingObjects)
		{
			//NOTE: Since the heap grows upwards, the maximum falling position is ngui cam height (depending on resolution)
			//- MY current y position, which is always <= 0f. So I can set the maximum y-posiiton value directly.
			float camY = camHeight/2f - transform.localPosition.y;
			float posMaxY = (camY) * (1f/transform.localScale.y) + foSize;
			// Horizontal scatter is centred on the heap, foDiffXMax wide; it was scaled by
			// heapBaseScaleX in Start.
			float posX = Random.Range(-foDiffXMax/2f, foDiffXMax/2f);
			
			Vector3 pos = new Vector3(posX, posMaxY, 0f);
			fallingObj.transform.localPosition = pos;
		}
	}


	public void StartGrowing(float growDuration, float heapHeightMaxPercentage)
	{
		percentage = 0f;
		// A non-positive percentage leaves the heap hidden, percentage 0 and no updates running.
		if(heapHeightMaxPercentage <= 0f)
		{
			return;
		}

		heapStartDelay = 1.0f;
		// Total time is at least the 1 s start delay; after subtracting it, a quarter goes to the
		// scale-in (at most 1 s) and the rest to growing. For example, 5 s gives 4 s, of which 1 s
		// scales and 3 s grows.
		growDuration = Mathf.Max(heapStartDelay, growDuration);
		heapHeightMaxPercentage = Mathf.Min(1f, heapHeightMaxPercentage);
		percentage = heapHeightMaxPercentage;

		heapTimer = 0f;
		heapCounter = 0;

		runGrowProgress = true;
		if(fallingObjects != null)
		{
			runFallingObjects = true;
		}

		//NOTE: Since the heap grows upwards, the maximum height is cam position - my current y position. So I can set the maximum y-posiiton value directly.
		//and don't need to consider my current y position afterwards.
		heapAbsoluteTopMax = camHeight/2f - transform.localPosition.y - sprTop.height;
		// heapAbsoluteTopMax is the room from this object up to the screen top minus the top
		// sprite; the target is that room times the clamped percentage.
		heapTopMax = heapAbsoluteTopMax * heapHeightMaxPercentage;

		growDuration -= heapStartDelay;
		scaleDuration = Mathf.Min(1f, growDuration * 0.25f);
		this.growDuration = Mathf.Max(growDuration - scaleDuration, 0f);

		foCount = Mathf.RoundToInt(fallingObjectsMax * heapHeightMaxPercentage);
		if(heapHeightMaxPercentage > 0f)
		{
			// At least 15 objects fall for any positive result, e.g. 0.1 of 60 rounds to 6 and is
			// raised to 15.
			foCount = Mathf.Max(15, foCount);
		}
		else
		{
			foCount = 0;
		}
			
		foTimer = 0f;
		// Uses the local growDuration, which already had the start delay removed, not the field
		// set above.
		foDelay = (growDuration - scaleDuration) / foCount;

		//NOTE: the variable heapHeightMaxPercentage here is the height percentage based on the score compared to the amount of light levels, not the current progress bar % !
		growSpeed = (heapTopMax - transform.localPosition.y) / (this.growDuration - heapHeightMaxPercentage * heapStartDelay);
	}

	public void SetVisible(bool visible)
	{
		GetComponent<UIWidget>().alpha = visible ? 255 : 0;
	}

	#region Updates
	private void UpdateFallingObjects()
	{
		if(!runFallingObjects)
		{
			return;
		}

		foTimer += Time.deltaTime;

		bool hasNoFallingObject = true;
		// Only the first foCount pooled objects are used; the pool is fixed, so foCount must not
		// exceed fallingObjectsMax.
		for (int i = 0; i < foCount; i++)
		{
			hasNoFallingObject = true;

			UISprite fo = fallingObjects[i];

			// Activates at most one new object per expiry of foDelay: the reset stops later ones
			// in the same frame.
			if(foTimer >= foDelay)
			{
				if(!fo.gameObject.activeSelf)
				{
					foTimer = 0f;

					fo.gameObject.SetActive(true);
				}
			}
				
			if(fo.gameObject.activeSelf)
			{
				float posY = fo.transform.localPosition.y - fallingSpeed * Time.deltaTime;
				fo.transform.localPosition = new Vector3(fo.transform.localPosition.x, posY, fo.transform.localPosition.z);

				if(posY < sprBottom.transform.position.y + 250f)
				{
					// Triggers the fade only once per object, while its alpha is still full; once
					// the fade starts, alpha drops below 1.
					if(fo.alpha == 1f)
					{
						hasNoFallingObject = false;
						TweenAlpha.Begin(fo.gameObject, 0.3f, 0f);
					}
				}
			}
		}

		if(!hasNoFallingObject)
		{
			// When an object reaches the heap, the heap sound stops.
			if(soundResult != null)
			{
				soundResult.ActingVariation.Stop(false);
				soundResult = null;
			}
		}
	}

	private void UpdateGrowProgress()
	{
		if(!runGrowProgress)
		{
			return;
		}

		heapTimer += Time.deltaTime;

		// heapCounter sequences the phases: 0 waits for the start delay and then scales in, 1
		// grows the top until it reaches heapTopMax.
		if(heapCounter == 0 && heapTimer >= heapStartDelay)
		{
			bottomSpriteScalingStarted = true;
			ScaleInHeap(scaleDuration);

			if(fallingObjects != null)
			{
				if(sound != string.Empty)
				{
					soundResult = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0f, sound);
				}
				else
				{
					soundResult = null;
				}
			}

			heapCounter++;
		}

		if(heapCounter == 1 && heapTimer >= heapStartDelay + scaleDuration)
		{
			Vector3 topPos = sprTop.gameObject.transform.localPosition;
			currentPosY = topPos.y + growSpeed * Time.deltaTime;
			currentPosY = Mathf.Min(currentPosY, heapTopMax);
			sprTop.transform.localPosition = new Vector3(topPos.x, currentPosY, topPos.z);

			// Exact compare is safe because Mathf.Min clamped currentPosY to heapTopMax itself.
			if(currentPosY == heapTopMax)
			{
				runGrowProgress = false;
			}
			else
			{
				//check middle parts
				for (int i = 0; i < middlePartsMax; i++)
				{
					UISprite middlePart = sprMiddleList[i];

					Vector3 localPos = middlePart.gameObject.transform.localPosition;					
					//find out the y position from the bottom middle part. If the height of the new middle part is bigger
					//than the by the heapTop.y defined height, start the part's scaling. 
					float posToScaleY = (sprBottom.height/2) + (sprBottom.height/2) * i;
					if(currentPosY > posToScaleY)
					{
						float newY = localPos.y + growSpeed * Time.deltaTime;

						middlePart.transform.localPosition = new Vector3(localPos.x, newY, localPos.z);
					}

					// Parts narrow the higher they sit: width falls linearly by heapSlope across
					// the full possible height.
					float scaleXNew = middlePartBaseScale - (localPos.y/heapAbsoluteTopMax) * heapSlope;
					Vector3 sizeNew = new Vector3(scaleXNew, 1f, 1f);
					middlePart.transform.localScale = sizeNew;
					if(i == 0)
					{
						// The top takes the width of the lowest middle part.
						sprTop.transform.localScale = sizeNew;
					}
				}
			}
		}
	}

	void Update()
	{
		UpdateFallingObjects();
		UpdateGrowProgress();
	}
	#endregion

	private void ScaleInHeap(float duration)
	{
		sprBottom.gameObject.SetActive(true);
		sprBottom.gameObject.transform.localScale = heapStartScale;
		TweenScale.Begin(sprBottom.gameObject, duration, new Vector3(heapBaseScaleX, 1, 1f));

		foreach(UISprite middlePart in sprMiddleList)
		{
			middlePart.gameObject.SetActive(true);
			middlePart.gameObject.transform.localScale = heapStartScale;
			TweenScale.Begin(middlePart.gameObject, duration, new Vector3(middlePartBaseScale, 1, 1f));
		}

		sprTop.gameObject.SetActive(true);
		sprTop.gameObject.transform.localScale = heapStartScale;
		TweenScale.Begin(sprTop.gameObject, duration, new Vector3(heapBaseScaleX, 1, 1f));
	}

	public void FadeOutHeap(float duration)
	{
		TweenAlpha.Begin(sprBottom.gameObject, duration, 0f);
		foreach(UISprite middlePart in sprMiddleList)
		{
			TweenAlpha.Begin(middlePart.gameObject, duration, 0f);
		}
		TweenAlpha.Begin(sprTop.gameObject, duration, 0f);
	}
		
	/// <summary>
	/// Returns the heap top in parent units: the top position times our y scale, plus the growth of
	/// the bottom sprite's scale above 0.5 in its pixel height.
	/// </summary>
	public float GetCurrentCorrectedTop()
	{
		float correction = 0.5f;
		float currentBottomScaleYPixels = 0f;	//the scale pixel value from the first bottom sprite from 0.5 (minimum) to now
		if(bottomSpriteScalingStarted)
		{
			if(sprBottom.transform.localScale.y > correction)
			{
				//NOTE: if the sprite gets bigger (like here), the scale from 0.2 to 1 results in 0.8 scale pixels,
				//not 80 scale pixels, since 1 scale is the sprite's width/height.
				currentBottomScaleYPixels = (sprBottom.transform.localScale.y - correction) * sprBottom.height;
			}
		}

		//NOTE: The current top y position when the scaling of the first bottom scaling is finished, is: heapTopPos * localScale.y of my transform.
		float currentPosY = this.currentPosY * transform.localScale.y;

		return currentPosY + currentBottomScaleYPixels;
	}
}
