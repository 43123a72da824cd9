/*
 * Sweeps a rainbow texture across its renderer in two passes and then hides the object. A left
 * rainbow scrolls the X offset of materialLeft from -0.5 to 0.5, swaps to materialRight and
 * scrolls that the same way. A right rainbow runs the mirror sequence, from 0.5 down to -0.5 with
 * materialRight first. Each enable resets this state and waits startDelay before anything moves.
 */
using UnityEngine;

public class RainbowAnimation : MonoBehaviour
{
	[SerializeField]
	private Material materialLeft;

	[SerializeField]
	private Material materialRight;

	[SerializeField]
	private float startDelay;

	[SerializeField]
	private float animationTime = 1f;

	private float tileValueX = -0.5f;

	private bool rightToLeft = true;

	private float delay;

	private float increaseTileValueX;

	private bool leftToRight;

	public bool startAnimation = true;

	public bool isLeftRainbow = true;

	private void Start()
	{
		InitRainbow();
		startAnimation = true;
	}

	private void OnEnable()
	{
		InitRainbow();
		delay = startDelay;
		startAnimation = true;
	}

	private void Update()
	{
		delay -= Time.deltaTime;
		if (delay <= 0f)
		{
			if (isLeftRainbow && startAnimation)
			{
				if (rightToLeft)
				{
					if (tileValueX < 0.5f)
					{
						// Each pass covers 1.0 of offset in animationTime seconds, so with
						// animationTime 1 the whole sweep takes about 2 s after the delay.
						tileValueX += Time.deltaTime / animationTime;
						GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
					}
					else
					{
						rightToLeft = false;
						GetComponent<Renderer>().material = materialRight;
						tileValueX = -0.5f;
						GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
					}
				}
				else if (tileValueX < 0.5f)
				{
					tileValueX += Time.deltaTime / animationTime;
					GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
				}
				else
				{
					startAnimation = false;
					// Restores the first-pass material and offset before deactivating, so a later
					// enable starts from the beginning.
					InitRainbow();
					base.gameObject.SetActive(false);
				}
			}
			if (!isLeftRainbow && startAnimation)
			{
				if (leftToRight)
				{
					if (tileValueX > -0.5f)
					{
						tileValueX -= Time.deltaTime / animationTime;
						GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
					}
					else
					{
						leftToRight = false;
						GetComponent<Renderer>().material = materialLeft;
						tileValueX = 0.5f;
						GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
					}
				}
				else if (tileValueX > -0.5f)
				{
					tileValueX -= Time.deltaTime / animationTime;
					GetComponent<Renderer>().material.mainTextureOffset = new Vector2(tileValueX, 0f);
				}
				else
				{
					startAnimation = false;
					InitRainbow();
					base.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// rightToLeft or leftToRight marks the first pass for its side, and the second pass is the
	/// state where both flags are false.
	/// </summary>
	private void InitRainbow()
	{
		if (isLeftRainbow)
		{
			GetComponent<Renderer>().material = materialLeft;
			rightToLeft = true;
			leftToRight = false;
			tileValueX = -0.5f;
		}
		else
		{
			GetComponent<Renderer>().material = materialRight;
			leftToRight = true;
			rightToLeft = false;
			tileValueX = 0.5f;
		}
	}
}
