/*
 * Animates an NGUI UISprite by building its sprite name from a base name plus a numeric index. The
 * index stays within animatedSpriteFirstIndex up to, but excluding, animatedSpriteFirstIndex plus
 * animatedSpriteAmount. Each step waits animationFPS seconds, picks the next index forward,
 * backward or at random, and applies it with optional random mirroring and rotation. OnEnable and
 * OnDisable start and stop the loop together with the component.
 */
using UnityEngine;
using System.Collections;

public class FrameAnimatorNGUICoroutine : MonoBehaviour
{
	public string animatedSpriteName;
	public int animatedSpriteFirstIndex;
	public int animatedSpriteAmount = 2;
	public float animationFPS = 1;
	
	public bool reverseLoop;
	public bool randomFrames;
	public bool randomFlipX;
	public bool randomRotation;
	
	public bool isPaused = false;
	
	private float framesPerSecond;
	private UISprite spriteRenderer;

	private int index;
	private float currentTimer;
	
	private float currentScaleX;
	private float currentScaleY;
	private float currentScaleZ;
	private Transform myTransform;
	
	private Coroutine coroutine;

	void Awake()
	{
		spriteRenderer = GetComponent<UISprite>();
		currentScaleX = transform.localScale.x;
		currentScaleY = transform.localScale.y;
		currentScaleZ = transform.localScale.z;
		
		myTransform = this.transform;
		// Starting at the first index keeps the first step inside the named range.
		index = animatedSpriteFirstIndex;
	}
	
	void OnEnable()
	{
		if(coroutine == null)
			coroutine = StartCoroutine (UpdateSpriteRoutine());
	}
	
	//Stops coroutine
	void OnDisable()
	{
		if(coroutine != null)
		{
			StopCoroutine(coroutine);
			coroutine = null;
		}
	}
	
	IEnumerator UpdateSpriteRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(this.animationFPS);
			
			if(this.isPaused == false)
			{
				if(this.animatedSpriteName == string.Empty)
					yield return null;
	
				int oldIndex = this.index;
				if(!this.randomFrames)
				{
					if (this.reverseLoop)
					{
						this.index = --this.index % (this.animatedSpriteAmount + this.animatedSpriteFirstIndex);
					}
					else
					{
						// Taking the modulus by the range end wraps to 0, which the clamp further
						// down raises to the first index. With first 3 and amount 3, index 5 steps
						// to 6 % 6 = 0 and then to 3.
						this.index = ++this.index % (this.animatedSpriteAmount + this.animatedSpriteFirstIndex);
					}

					// Stepping below the first index wraps to the last one: with first 3 and
					// amount 3, index 3 becomes 2 and then 5.
					if (this.reverseLoop && this.index < this.animatedSpriteFirstIndex)
					{
						this.index = this.animatedSpriteAmount + this.animatedSpriteFirstIndex - 1;
					}
				}
				else
				{
					index = Random.Range(this.animatedSpriteFirstIndex, this.animatedSpriteAmount + this.animatedSpriteFirstIndex);
					if(this.index == oldIndex)
					{
						this.index = ++this.index % (this.animatedSpriteAmount + this.animatedSpriteFirstIndex);
					}
				}
				if(this.index < this.animatedSpriteFirstIndex)
				{
					this.index = this.animatedSpriteFirstIndex;
				}
				this.UpdateSprite(oldIndex);
			}
		}
	}
	
	private void UpdateSprite(int oldIndex)
	{
		// The name is the base name followed by the index in decimal, so a base of "wave" with
		// index 4 gives "wave4".
		this.spriteRenderer.spriteName = this.animatedSpriteName + this.index.ToString();

		if (this.randomFlipX && this.index != oldIndex && Random.Range(0, 2) == 0)
		{
			this.myTransform.localScale = new Vector3(this.currentScaleX * -1.0f, this.currentScaleY, this.currentScaleZ);
		}

		if (this.randomRotation && this.index != oldIndex && Random.Range(0, 2) == 0)
		{
			this.myTransform.localRotation = Quaternion.Euler(0, 0, Random.Range(0.0f, 360.0f));
		}
	}
}
