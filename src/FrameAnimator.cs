/*
 * Cycles a SpriteRenderer through AnimatedSprites in one of three modes: a forward loop, a
 * back-and-forth loop, or random frames at a fixed interval. On a frame change it can also mirror
 * or rotate the sprite at random. Both looping modes derive the frame from
 * Time.timeSinceLevelLoad, so instances with the same FPS stay in step. The component disables
 * itself while its renderer is off-screen.
 */
using UnityEngine;

public class FrameAnimator : MonoBehaviour
{
	public float AnimationFPS = 1f;

	public Sprite[] AnimatedSprites;

	public bool ReverseLoop;

	public bool RandomFrames;

	public bool RandomFlipX;

	public bool RandomRotation;

	private float secondsPerFrame;

	private SpriteRenderer spriteRenderer;

	private int index;

	private float currentTimer;

	private float currentScaleX;

	private float currentScaleY;

	private float currentScaleZ;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Frame = time ÷ seconds per frame. In random mode it is used as the interval instead.
		// Changing AnimationFPS after Awake has no effect.
		secondsPerFrame = 1f / AnimationFPS;
		currentScaleX = myTransform.localScale.x;
		currentScaleY = myTransform.localScale.y;
		currentScaleZ = myTransform.localScale.z;
	}

	private void OnBecameVisible()
	{
		// These callbacks come from a renderer on this GameObject; toggling enabled stops and
		// resumes Update.
		if (base.gameObject.activeSelf)
		{
			base.enabled = true;
		}
	}

	private void OnBecameInvisible()
	{
		if (base.gameObject.activeSelf)
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		// Keeps the previous frame so that the flip and rotation fire only when the frame actually
		// changes.
		int num = index;
		if (!RandomFrames)
		{
			if (ReverseLoop)
			{
				// The back-and-forth cycle is 2n−2 frames long, so n = 4 gives 0,1,2,3,2,1. This
				// mode needs at least two sprites, because n = 1 makes the modulus zero.
				index = (int)(Time.timeSinceLevelLoad / secondsPerFrame) % (AnimatedSprites.Length * 2 - 2);
			}
			else
			{
				index = (int)(Time.timeSinceLevelLoad / secondsPerFrame) % AnimatedSprites.Length;
			}
			if (index >= AnimatedSprites.Length && ReverseLoop)
			{
				// Folds indices past the end back down: with n = 4, index 4 becomes 2 and index 5
				// becomes 1.
				index = AnimatedSprites.Length * 2 - index - 2;
			}
		}
		else
		{
			currentTimer += Time.deltaTime;
			if (currentTimer >= secondsPerFrame)
			{
				currentTimer -= secondsPerFrame;
				index = UnityEngine.Random.Range(0, AnimatedSprites.Length);
				// Avoids showing the same frame twice in a row; with a single sprite the index
				// stays 0.
				if (index == num)
				{
					index = (index += 1) % AnimatedSprites.Length;
				}
			}
		}
		spriteRenderer.sprite = AnimatedSprites[index];
		if (RandomFlipX && index != num && UnityEngine.Random.Range(0, 2) == 0)
		{
			// A coin flip mirrors x relative to the scale captured in Awake.
			myTransform.localScale = new Vector3(currentScaleX * -1f, currentScaleY, currentScaleZ);
		}
		if (RandomRotation && index != num && UnityEngine.Random.Range(0, 2) == 0)
		{
			myTransform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
		}
	}

	public void SetSprites(Sprite[] newSprites)
	{
		// Takes effect on the next Update; index is not reset.
		AnimatedSprites = newSprites;
	}
}
