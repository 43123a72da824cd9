/*
 * Switches a sibling FrameAnimator between its in-air and underwater sprite sets whenever the
 * sibling WaterSplashObject's IsUnderWater flag changes.
 */
using UnityEngine;

public class ChangeSprites : MonoBehaviour
{
	[SerializeField]
	private Sprite[] spritesInAir;

	[SerializeField]
	private Sprite[] spritesUnderWater;

	/// <summary>
	/// Records which set is applied, so SetSprites is called only on a transition and not every
	/// frame.
	/// </summary>
	private bool changedSprites;

	private WaterSplashObject splash;

	private FrameAnimator frameAnimator;

	private void Start()
	{
		// Both components must sit on the same GameObject; Start and Update dereference them
		// without checks.
		splash = GetComponent<WaterSplashObject>();
		frameAnimator = GetComponent<FrameAnimator>();
		frameAnimator.SetSprites(spritesInAir);
	}

	private void Update()
	{
		if (splash.IsUnderWater && !changedSprites)
		{
			frameAnimator.SetSprites(spritesUnderWater);
			changedSprites = true;
		}
		else if (!splash.IsUnderWater && changedSprites)
		{
			frameAnimator.SetSprites(spritesInAir);
			changedSprites = false;
		}
	}
}
