/*
 * Drifts pooled cloud sprites leftward from startPosition, fading each one in after it spawns and
 * out as it nears endPosition. One coroutine spawns or recycles a cloud every
 * spawnIntervalInSeconds while not paused. The other moves and fades every cloud each frame and
 * frees those that pass endPosition for reuse. Cloud sorting order is kept two above the parent
 * SpriteRenderer's order, and while paused it is refreshed only when the parent's order changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuCloudAnimtor : MonoBehaviour
{
	/// <summary>
	/// One pool entry per cloud: fadeIn picks the fade direction, isFading says whether alpha is
	/// still changing, and isActive keeps SpawnSprite from reusing the slot.
	/// </summary>
	[System.Serializable]
	public class CloudAnimationData
	{
		public SpriteRenderer spRenderer = null;
		public Transform spTransform = null;
		public bool fadeIn = false;
		public bool isFading = false;
		public bool isActive = false;
	}

	public bool isPaused = false;
	public Sprite sprite;
	public float spawnIntervalInSeconds;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float speed;

	private SpriteRenderer parentSpriteRenderer;
	private List<CloudAnimationData> animationDataList;
	private int layerUI;
	/// <summary>
	/// Shared by all clouds and overwritten each time any cloud finishes fading in. It stays 0
	/// until the first fade-in completes, so no cloud starts fading out before then.
	/// </summary>
	private float fadeOutDist = 0;

	private int prespawnCount = 5;
	public float offsetY = 1;
	public float dt;
		
	void Awake()
	{
		animationDataList = new List<CloudAnimationData>();
		parentSpriteRenderer = GetComponentInParent<SpriteRenderer>();
		layerUI = LayerMask.NameToLayer("UI");
	}
	
	void OnEnable()
	{
		StartCoroutine(SpriteSpawnerCoroutine());
		StartCoroutine(UpdateMotion());
	}

	private IEnumerator SpriteSpawnerCoroutine()
	{
		yield return null;
		while (true)
		{
			if (isPaused == false)
				SpawnSprite();

			yield return new WaitForSeconds(spawnIntervalInSeconds);
		}
	}

	private void SpawnSprite(bool prespawn = false)
	{
		CloudAnimationData lData = null;
		for (int i = 0; i < animationDataList.Count; ++i)
		{
			if (!animationDataList[i].isActive)
			{
				lData = animationDataList[i];
				animationDataList[i].spRenderer.enabled = true;
				break;
			}
		}
		if (lData == null)
		{
			GameObject lGo = new GameObject();
			lGo.transform.parent = this.transform;
			lGo.transform.localScale = Vector3.one;
			lGo.name = "Cloud";
			lGo.gameObject.layer = layerUI;
			SpriteRenderer lSr = lGo.AddComponent<SpriteRenderer>();
			lSr.sprite = sprite;
			lSr.sortingOrder = parentSpriteRenderer.sortingOrder + 2;

			lData = new CloudAnimationData();
			lData.spTransform = lGo.transform;
			lData.spRenderer = lSr;
			// New clouds start fully transparent so the fade-in raises them from alpha 0.
			Color lColor = lSr.color;
			lColor.a = 0;
			lSr.color = lColor;
			animationDataList.Add(lData);
		}
		lData.fadeIn = true;
		lData.isFading = true;
		lData.isActive = true;

		if (prespawn == true)
			lData.spTransform.localPosition = startPosition + new Vector3(Random.Range(endPosition.x, 0), Random.Range(-offsetY, offsetY), Random.Range(-0.5f, 0.5f));
		else
			lData.spTransform.localPosition = startPosition + new Vector3(0, Random.Range(-offsetY, offsetY), Random.Range(-0.5f, 0.5f));
	}
		
	private IEnumerator UpdateMotion()
	{
		int parentSortingOrder = parentSpriteRenderer.sortingOrder;
		yield return null;
					
		while (true)
		{
			dt = Time.deltaTime;
			if (animationDataList != null)
			{
				if (isPaused == false)
				{
					for (int i = 0; i < animationDataList.Count; ++i)
					{
						SpriteRenderer sr = animationDataList[i].spRenderer;
						Transform cloudTransform = animationDataList[i].spTransform;
						float dist = Mathf.Abs (endPosition.x - cloudTransform.localPosition.x);
						sr.sortingOrder = parentSpriteRenderer.sortingOrder + 2;
						cloudTransform.Translate(Vector3.left * speed * dt);

						if (animationDataList[i].isFading)
						{
							Color color = sr.color;
							float alpha = color.a;

							if(animationDataList[i].fadeIn)
							{
								// Alpha rises by elapsed seconds, so a fade-in takes about one
								// second whatever the speed.
								alpha += dt;
								if (alpha > 1.0F)
								{
									alpha = 1;
									// The distance covered during fade-in becomes the fade-out
									// distance. At speed 2, about 2 units pass in that second, so
									// fading out begins once a cloud is within 2 units of
									// endPosition.
									fadeOutDist = startPosition.x - animationDataList[i].spTransform.localPosition.x;
									animationDataList[i].isFading = false;
								}
							}
							else
							{
								alpha -= dt;
								if (alpha < 0.0F)
								{
									alpha = 0;
								}
							}

							color.a = alpha;
							sr.color = color;
						}

						if (dist < fadeOutDist)
						{	
							animationDataList[i].fadeIn = false;
							animationDataList[i].isFading = true;
						}

						// Once past endPosition, the cloud is hidden and its slot is freed for the
						// next SpawnSprite call.
						if (animationDataList[i].spTransform.localPosition.x < endPosition.x)
						{
							animationDataList[i].isActive = false;
							sr.enabled = false;
						}
					}
				}
				else if (parentSortingOrder != parentSpriteRenderer.sortingOrder)
				{
					for (int i = 0; i < animationDataList.Count; ++i)
					{
						if (animationDataList[i].isActive == true)
						{
							SpriteRenderer sr = animationDataList[i].spRenderer;
							sr.sortingOrder = parentSpriteRenderer.sortingOrder + 2;
						}
					}
				}
			}

			parentSortingOrder = parentSpriteRenderer.sortingOrder;
			yield return null;
		}
	}
}
