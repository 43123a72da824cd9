/*
 * Pulses the alpha of this object's SpriteRenderer or, when it has none, of every child
 * SpriteRenderer, each one independently. Per-renderer state lives in parallel arrays filled in
 * Start. Each renderer holds at its original alpha, fades down to fadeOutMinimum, holds there and
 * fades back up, with random speeds and hold times. A coroutine checks every 0.5–1 s whether each
 * renderer's bounds overlap the screen's horizontal band, and only overlapping renderers animate.
 */
using System.Collections;
using UnityEngine;

public class FadeInAndOut : MonoBehaviour
{
	[SerializeField]
	[Range(0f, 1f)]
	private float fadeOutMinimum;

	[Range(0f, 1f)]
	[SerializeField]
	private float startValueMin;

	[SerializeField]
	[Range(0f, 1f)]
	private float startValueMax;

	public float animationTimeMin = 1f;

	public float animationTimeMax = 1f;

	/// <summary>
	/// Used as a rate, not a duration: the alpha changes by animationTime per second, so 2 sweeps
	/// an alpha range of 1 in 0.5 s.
	/// </summary>
	private float[] animationTime;

	public float showFullTimeMax;

	private float[] showFullTime;

	private float[] showFullTimer;

	public float showFadedTimeMax;

	private float[] showFadedTime;

	private float[] showFadedTimer;

	/// <summary>
	/// Each renderer's upper alpha bound, taken from its colour at Start.
	/// </summary>
	private float[] fadeOutMaximum;

	private float[] startValue;

	private float[] currentValue;

	private int[] fadeDir;

	private SpriteRenderer objectSpriteRenderer;

	private SpriteRenderer[] objectSpriteRenderers;

	private Color[] objectColors;

	private Rect camRect;

	private Rect[] objectRect;

	private Vector3[] objectPos;

	private bool[] isVisible;

	private float[] visibilityTimer;

	private bool onlyOneRenderer;

	public bool useRandomFullTime = true;

	public bool useRandomFadedTime = true;

	private void Start()
	{
		camRect = default(Rect);
		objectSpriteRenderer = GetComponent<SpriteRenderer>();
		if (objectSpriteRenderer != null)
		{
			objectSpriteRenderers = new SpriteRenderer[1];
			objectSpriteRenderers[0] = objectSpriteRenderer;
			onlyOneRenderer = true;
		}
		else
		{
			objectSpriteRenderers = base.gameObject.GetComponentsInChildren<SpriteRenderer>();
		}
		startValue = new float[objectSpriteRenderers.Length];
		currentValue = new float[objectSpriteRenderers.Length];
		objectColors = new Color[objectSpriteRenderers.Length];
		fadeOutMaximum = new float[objectSpriteRenderers.Length];
		fadeDir = new int[objectSpriteRenderers.Length];
		objectPos = new Vector3[objectSpriteRenderers.Length];
		objectRect = new Rect[objectSpriteRenderers.Length];
		isVisible = new bool[objectSpriteRenderers.Length];
		visibilityTimer = new float[objectSpriteRenderers.Length];
		showFullTime = new float[objectSpriteRenderers.Length];
		showFullTimer = new float[objectSpriteRenderers.Length];
		showFadedTime = new float[objectSpriteRenderers.Length];
		showFadedTimer = new float[objectSpriteRenderers.Length];
		animationTime = new float[objectSpriteRenderers.Length];
		for (int i = 0; i < objectSpriteRenderers.Length; i++)
		{
			objectColors[i] = objectSpriteRenderers[i].color;
			fadeOutMaximum[i] = objectColors[i].a;
			startValue[i] = UnityEngine.Random.Range(startValueMin, startValueMax) * (fadeOutMaximum[i] - fadeOutMinimum) + fadeOutMinimum;
			startValue[i] = objectColors[i].a;
			// Each renderer starts at its original alpha with fadeDir 1, so its first phase is a
			// hold at full.
			currentValue[i] = startValue[i];
			objectColors[i].a = currentValue[i];
			fadeDir[i] = 1;
			isVisible[i] = false;
			if (useRandomFullTime)
			{
				showFullTime[i] = UnityEngine.Random.Range(0f, showFullTimeMax);
			}
			else
			{
				showFullTime[i] = showFullTimeMax;
			}
			showFullTimer[i] = 0f;
			if (useRandomFadedTime)
			{
				showFadedTime[i] = UnityEngine.Random.Range(0f, showFadedTimeMax);
			}
			else
			{
				showFadedTime[i] = showFadedTimeMax;
			}
			showFadedTimer[i] = 0f;
			animationTime[i] = UnityEngine.Random.Range(animationTimeMin, animationTimeMax);
		}
	}

	private void OnEnable()
	{
		StartCoroutine("CoroutineCheckVisibility");
	}

	private void OnDisable()
	{
		StopCoroutine("CoroutineCheckVisibility");
	}

	private void LateUpdate()
	{
		// The array is null until Start has run.
		if (objectSpriteRenderers == null)
		{
			return;
		}
		for (int i = 0; i < objectSpriteRenderers.Length; i++)
		{
			if (isVisible[i])
			{
				currentValue[i] += Time.deltaTime * animationTime[i] * (float)fadeDir[i];
				if (currentValue[i] > fadeOutMaximum[i])
				{
					currentValue[i] = fadeOutMaximum[i];
				}
				if (currentValue[i] < fadeOutMinimum)
				{
					currentValue[i] = fadeOutMinimum;
				}
				// At the minimum, the faded hold counts up; once it expires, the direction turns
				// upward and a new speed and hold time are drawn.
				if (currentValue[i] <= fadeOutMinimum)
				{
					if (showFadedTimer[i] < showFadedTime[i])
					{
						showFadedTimer[i] += Time.deltaTime;
					}
					if (showFadedTimer[i] >= showFadedTime[i])
					{
						if (useRandomFadedTime)
						{
							showFadedTime[i] = UnityEngine.Random.Range(0f, showFadedTimeMax);
						}
						showFadedTimer[i] = 0f;
						fadeDir[i] = 1;
						animationTime[i] = UnityEngine.Random.Range(animationTimeMin, animationTimeMax);
					}
				}
				// The full hold only counts while rising, so after the direction turns to -1 the
				// value can leave the maximum.
				if (currentValue[i] >= fadeOutMaximum[i] && fadeDir[i] == 1)
				{
					if (showFullTimer[i] < showFullTime[i])
					{
						showFullTimer[i] += Time.deltaTime;
					}
					if (showFullTimer[i] >= showFullTime[i])
					{
						if (useRandomFullTime)
						{
							showFullTime[i] = UnityEngine.Random.Range(0f, showFullTimeMax);
						}
						showFullTimer[i] = 0f;
						fadeDir[i] = -1;
						animationTime[i] = UnityEngine.Random.Range(animationTimeMin, animationTimeMax);
					}
				}
				objectColors[i].a = currentValue[i];
				objectSpriteRenderers[i].color = objectColors[i];
			}
			// Grows every frame whether or not the renderer is visible, so the first check does
			// real work after 1 s and renderers stay still until then.
			visibilityTimer[i] += Time.deltaTime;
		}
	}

	private IEnumerator CoroutineCheckVisibility()
	{
		while (true)
		{
			// OnEnable runs before Start, so the coroutine's first pass can come before the arrays
			// exist.
			if (objectSpriteRenderers != null)
			{
				for (int i = 0; i < objectSpriteRenderers.Length; i++)
				{
					CheckVisibility(i);
				}
			}
			float updateDelay = UnityEngine.Random.Range(0.5f, 1f);
			yield return new WaitForSeconds(updateDelay);
		}
	}

	private void CheckVisibility(int i)
	{
		if (!(objectSpriteRenderers == null) && i < objectPos.Length && i < objectRect.Length)
		{
			if (visibilityTimer[i] < 1f)
			{
				return;
			}
			visibilityTimer[i] = 0f;
			// A band starting at ScreenInfo.cameraLeft and ScreenInfo.screenWidth wide, with a
			// large vertical extent so that only x matters.
			camRect.Set(ScreenInfo.cameraLeft, -1000f, ScreenInfo.screenWidth, 2000f);
			if (onlyOneRenderer)
			{
				objectPos[i] = base.transform.position;
			}
			else
			{
				// This expects renderer i to sit on direct child i, in the same order that
				// GetComponentsInChildren returned them.
				objectPos[i] = base.transform.GetChild(i).position;
			}
			// The rect is centred on x using the sprite's bounds, 5 units wider than the sprite.
			objectRect[i].Set(objectPos[i].x - objectSpriteRenderers[i].bounds.size.x / 2f, objectPos[i].y + objectSpriteRenderers[i].bounds.size.y / 2f, objectSpriteRenderers[i].bounds.size.x + 5f, objectSpriteRenderers[i].bounds.size.y);
			if (camRect.Overlaps(objectRect[i]))
			{
				isVisible[i] = true;
			}
			else
			{
				isVisible[i] = false;
			}
		}
	}
}
