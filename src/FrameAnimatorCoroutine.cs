/*
 * Cycles a SpriteRenderer through a sprite array from a coroutine, stepping forward, backward or
 * at random, and can randomly mirror or rotate the object on each frame change. OnEnable starts
 * the loop once and keeps its handle. OnDisable clears the handle only when the GameObject itself
 * is inactive, which is when Unity stops its coroutines. Toggling just this component from the
 * visibility callbacks therefore neither stops nor duplicates the loop.
 */
using UnityEngine;
using System.Collections;

public class FrameAnimatorCoroutine : MonoBehaviour
{
	public Sprite[] animatedSprites;
	public float animationFPS = 1;
	
	public bool reverseLoop;
	public bool randomFrames;
	public bool randomFlipX;
	public bool randomRotation;
	
	public bool isPaused = false;
	
	private float framesPerSecond;
	private SpriteRenderer spriteRenderer;

	private int index;
	private float currentTimer;
	
	private float currentScaleX;
	private float currentScaleY;
	private float currentScaleZ;
	private Transform myTransform;

	private Coroutine coroutine;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		currentScaleX = transform.localScale.x;
		currentScaleY = transform.localScale.y;
		currentScaleZ = transform.localScale.z;
		
		myTransform = this.transform;
	}

	//Starts coroutine
	void OnEnable()
	{
		if(coroutine == null)
			coroutine = StartCoroutine (UpdateSpriteRoutine());		
	}

	//Stops coroutine
	void OnDisable()
	{
		if(coroutine != null && gameObject.activeInHierarchy == false)
		{
			StopCoroutine(coroutine);
			coroutine = null;
		}
	}
	
	void OnBecameVisible ()
	{
		this.enabled = true;
	}
	
	void OnBecameInvisible ()
	{
		this.enabled = false;
	}

	IEnumerator UpdateSpriteRoutine()
	{
		while(true)
		{
			// animationFPS is used as seconds between frames, so 0.25 gives four frames per second
			// and larger values slow the animation.
			yield return new WaitForSeconds(this.animationFPS);
			
			if(this.isPaused == false)
			{
				if(this.animatedSprites.Length == 0)
				{
					yield return null;
					continue;
				}
	
				int oldIndex = this.index;
				if(!this.randomFrames)
				{
					if(this.reverseLoop)
					{
						// C# keeps the sign of the dividend, so stepping back from 0 gives -1 %
						// Length = -1, which the check below turns into the last index. With 4
						// sprites the order is 0, 3, 2, 1, 0.
						this.index = --this.index % this.animatedSprites.Length;
					}
					else
					{
						this.index = ++this.index % this.animatedSprites.Length;
					}
					
					if(this.reverseLoop && this.index < 0)
					{
						this.index = this.animatedSprites.Length - 1;
					}
				}
				else
				{
					// The upper bound is excluded. A repeat of the previous index is bumped to the
					// next one, so the frame changes whenever there are at least two sprites.
					index = Random.Range(0, this.animatedSprites.Length);
					if(this.index == oldIndex)
					{
						this.index = ++this.index % this.animatedSprites.Length;
					}
				}
				
				this.UpdateSprite(oldIndex);
			}
		}
	}
	
	private void UpdateSprite(int oldIndex)
	{
		this.spriteRenderer.sprite = this.animatedSprites[this.index];
		
		if (this.randomFlipX && this.index != oldIndex && Random.Range(0, 2) == 0)
		{
			this.myTransform.localScale = new Vector3(this.currentScaleX * -1.0f, this.currentScaleY, this.currentScaleZ);
		}

		if (this.randomRotation && this.index != oldIndex && Random.Range(0, 2) == 0)
		{
			this.myTransform.localRotation = Quaternion.Euler(0, 0, Random.Range(0.0f, 360.0f));
		}
	}

	public void SetSprites (Sprite[] newSprites)
	{
		animatedSprites = newSprites;
	}
}
