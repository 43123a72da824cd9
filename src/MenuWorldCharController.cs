/*
 * Moves a menu character back and forth near its start position and shrinks it the higher it sits.
 * Start caches the transforms and launches two loops. One loop, every 0.03–0.04 seconds, steers
 * toward a random target and rescales; the other, every 0.3–0.6 seconds, rewrites z from the
 * current y.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuWorldCharController : MonoBehaviour
{
	private float timer;

	private Vector3 startPos;

	private Vector3 target;

	private bool targetSet;

	private Transform myTransform;

	private Transform camTransorm;

	[SerializeField]
	private float moveSpeed = 0.8f;

	private Vector3 zPositionVector = Vector3.zero;

	private float characterAreaTopY = 20f;

	private float characterAreaBottomY = 15f;

	private Vector2 boat2DPos = Vector2.zero;

	private Vector2 target2DPos = Vector3.zero;

	private void Start()
	{
		this.myTransform = base.transform;
		this.camTransorm = Camera.main.transform;
		this.startPos = this.myTransform.position;
		this.target = this.startPos;
		base.StartCoroutine("CoroutineSetZValue");
		base.StartCoroutine(this.CoroutineUpdateWorldCharacter());
	}

	private IEnumerator CoroutineUpdateWorldCharacter()
	{
		while (true)
		{
			this.Moving();
			this.HandleScale();
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.03f, 0.04f));
		}
	}

	private void Floating()
	{
		this.timer += Time.deltaTime;
		float num = Mathf.Sin(this.timer);
		this.myTransform.position += Vector3.up * num * 0.0001f;
	}

	private void Moving()
	{
		this.boat2DPos = new Vector2(this.myTransform.position.x, this.myTransform.position.y);
		this.target2DPos = new Vector2(this.target.x, this.target.y);
		// A new target is picked when none is set, or when the character is within 0.25 units of
		// the old one in the XY plane.
		if (this.targetSet && Vector2.Distance(this.boat2DPos, this.target2DPos) < 0.25f)
		{
			this.targetSet = false;
		}
		if (!this.targetSet)
		{
			// The target x is drawn between one unit inward from the start and four units inside
			// the camera edge on the start's side. The target y stays within 0.35 of the start.
			if (this.startPos.x < this.camTransorm.position.x)
			{
				this.target.x = UnityEngine.Random.Range(this.startPos.x + 1f, ScreenInfo.cameraLeft + 4f);
			}
			else
			{
				this.target.x = UnityEngine.Random.Range(this.startPos.x - 1f, ScreenInfo.cameraRight - 4f);
			}
			this.target.y = this.startPos.y + UnityEngine.Random.Range(-0.35f, 0.35f);
			this.target.z = this.target.y * 0.25f;
			this.targetSet = true;
		}
		if (this.targetSet)
		{
			// The Lerp factor grows with the x scale, so characters shrunk by HandleScale approach
			// their target more slowly.
			this.myTransform.position = Vector3.Lerp(this.myTransform.position, this.target, Time.deltaTime * this.moveSpeed * this.myTransform.localScale.x);
		}
	}

	private void HandleScale()
	{
		// Local y is clamped below at 15 and mapped so that 15 gives 0.9, 17.5 gives 0.7 and 20
		// gives 0.5. Values above 20 are not clamped, so 25 gives 0.1.
		float num = 0.9f - (Mathf.Max(this.characterAreaBottomY, this.myTransform.localPosition.y) - this.characterAreaBottomY) / (this.characterAreaTopY - this.characterAreaBottomY) * 0.4f;
		this.myTransform.localScale = new Vector3(num, num, 1f);
	}

	public void SetSpeed(float speedValue)
	{
		this.moveSpeed = speedValue;
	}

	private IEnumerator CoroutineSetZValue()
	{
		while (true)
		{
			if (this.targetSet)
			{
				// While a target is set, z is periodically replaced by y times 0.2, overriding the
				// z that Moving lerps toward.
				this.zPositionVector = new Vector3(this.myTransform.position.x, this.myTransform.position.y, this.myTransform.position.y * 0.2f);
				this.myTransform.position = this.zPositionVector;
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));
		}
	}
}
