/*
 * A falling hazard that shakes for a set time and then drops under gravity. Shaking starts when
 * the boat comes within triggerDistance on x (if activateByPlayer is set) or when either
 * ReleaseObject overload accepts the call. When the timer runs out, gravity is turned on and the
 * StalagtitScript debris stops. A child particle system emits while more than 0.2 s of shaking
 * remain. The object is destroyed on touching the boat or after falling 5 units below the camera
 * bottom, and it takes its particle child with it.
 */
using System;
using UnityEngine;

public class DroppingObstacle : MonoBehaviour
{
	[SerializeField]
	private bool activateByPlayer;

	[SerializeField]
	private float triggerDistance = 1f;

	[SerializeField]
	private float shakeTime = 1f;

	private bool shaking;

	private bool falling;

	private float shakeTimer;

	private Rigidbody2D body;

	private Transform boatTransform;

	private StalagtitScript stalagtit;

	private ParticleSystem particles;

	private void Start()
	{
		this.body = base.GetComponent<Rigidbody2D>();
		this.boatTransform = GameObject.FindGameObjectWithTag("Boat").transform;
		this.stalagtit = base.GetComponent<StalagtitScript>();
		// The first child must carry the ParticleSystem. Its emission stays at zero until shaking
		// begins.
		this.particles = base.transform.GetChild(0).GetComponent<ParticleSystem>();
		this.particles.emissionRate = 0f;
	}

	private void Update()
	{
		if (!this.shaking && this.activateByPlayer && Mathf.Abs(this.boatTransform.position.x - base.transform.position.x) < this.triggerDistance)
		{
			this.shakeTimer = this.shakeTime;
			this.shaking = true;
		}
		if (this.shaking && !this.falling)
		{
			this.stalagtit.SetActive();
			// Each frame adds sin(50·t)·0.01 to x, which is at most 0.01 units, giving a fast
			// sideways jitter.
			float num = Mathf.Sin(Time.timeSinceLevelLoad * 50f) * 0.01f;
			base.transform.position += new Vector3(num, 0f, 0f);
			this.shakeTimer -= Time.deltaTime;
			if (this.shakeTimer <= 0f)
			{
				this.body.gravityScale = 1f;
				this.falling = true;
				this.stalagtit.StopDebris();
			}
		}
		if (this.shaking && this.particles != null)
		{
			// For example, with a shake time of 1, particles emit at 8 per second for the first
			// 0.8 s, then stop for the last 0.2 s and for the whole fall.
			if (this.shakeTimer > 0.2f)
			{
				this.particles.emissionRate = 8f;
			}
			else
			{
				this.particles.emissionRate = 0f;
			}
		}
		if (base.transform.position.y < ScreenInfo.cameraBottom - 5f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Only responds if x is within 4 units outside the camera's left or right edge. Any object
	/// farther away ignores the call.
	/// </summary>
	public void ReleaseObject(float timer)
	{
		float num = 4f;
		if (base.transform.position.x > ScreenInfo.cameraLeft - num && base.transform.position.x < ScreenInfo.cameraRight + num)
		{
			this.shakeTime = timer;
			this.shakeTimer = timer;
			this.shaking = true;
			this.falling = false;
		}
	}

	/// <summary>
	/// Only responds when x lies strictly inside a band range wide centred on position.x. For
	/// example, position 10 with range 4 accepts 8 &lt; x &lt; 12.
	/// </summary>
	public void ReleaseObject(float timer, Vector3 position, float range)
	{
		if (base.transform.position.x > position.x - range / 2f && base.transform.position.x < position.x + range / 2f)
		{
			this.shakeTime = timer;
			this.shakeTimer = timer;
			this.shaking = true;
			this.falling = false;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Boat"))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void OnDestroy()
	{
		if (this.particles)
		{
			UnityEngine.Object.Destroy(this.particles.gameObject);
		}
	}
}
