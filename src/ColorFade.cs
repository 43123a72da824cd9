/*
 * Fades a SpriteRenderer's colour between colorFrom and colorTo by moving lerpPosition 1/fadeTime
 * per second in lerpDirection. fadeType decides what happens at the ends: ONCE holds at colorTo,
 * LOOP jumps back to colorFrom, PINGPONG bounces forever, and PINGPONGONCE bounces once and then
 * rests at colorFrom.
 */
using UnityEngine;

public class ColorFade : MonoBehaviour
{
	public enum FadeType
	{
		ONCE,
		LOOP,
		PINGPONG,
		PINGPONGONCE
	}

	[SerializeField]
	private SpriteRenderer sr;

	[SerializeField]
	public Color colorFrom;

	[SerializeField]
	public Color colorTo;

	[SerializeField]
	public FadeType fadeType;

	[SerializeField]
	public float fadeTime;

	[SerializeField]
	[Tooltip("False: Use DeltaTime, True: use RealTime calculation")]
	private bool useRealTime;

	private float lastTime;

	private float deltaTime;

	private float lerpPosition;

	private float lerpMultiplier = 1f;

	public int lerpDirection = 1;

	private void Start()
	{
		if (sr == null)
		{
			sr = GetComponent<SpriteRenderer>();
		}
		if (sr != null)
		{
			sr.color = colorFrom;
		}
		lastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		// Real time ignores timeScale, so the fade keeps running while the game is paused.
		if (useRealTime)
		{
			deltaTime = Time.realtimeSinceStartup - lastTime;
		}
		else
		{
			deltaTime = Time.deltaTime;
		}
		if (sr != null)
		{
			// The colour is applied before the position advances, so the displayed colour is one
			// step behind.
			sr.color = Color.Lerp(colorFrom, colorTo, lerpPosition);
		}
		// fadeTime must be positive; with fadeTime 2 and a 0.5 s frame, the position moves 0.25.
		lerpPosition += deltaTime * (1f / fadeTime) * (float)lerpDirection;
		switch (fadeType)
		{
		case FadeType.ONCE:
			if (lerpPosition >= 1f)
			{
				lerpPosition = 1f;
			}
			break;
		case FadeType.LOOP:
			if (lerpPosition >= 1f)
			{
				lerpPosition = 0f;
			}
			break;
		case FadeType.PINGPONG:
			if (lerpPosition > 1f)
			{
				lerpPosition = 1f;
				lerpDirection *= -1;
			}
			else if (lerpPosition < 0f)
			{
				lerpPosition = 0f;
				lerpDirection *= -1;
			}
			break;
		case FadeType.PINGPONGONCE:
			if (lerpPosition > 1f)
			{
				lerpPosition = 1f;
				lerpDirection *= -1;
			}
			else if (lerpPosition < 0f)
			{
				// The direction stays -1 here, so each later frame is clamped back to 0 and the
				// colour holds at colorFrom.
				lerpPosition = 0f;
			}
			break;
		}
		lastTime = Time.realtimeSinceStartup;
	}
}
