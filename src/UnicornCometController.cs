/*
 * Flies a single comet from the unicorn power toward a target one screen height below where it
 * started. The target moves each frame by the camera speed. The comet turns to face its target,
 * moves along its local left axis, and switches speed, sorting and effects when it passes below
 * the water line. It explodes only while underwater, either when it hits a fish or the ground, or
 * when its lifetime runs out or it gets near the bottom of the screen. It then reports damage to
 * its SuperPowerUnicorn controller and destroys itself.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class UnicornCometController : MonoBehaviour
{
	public Sprite underwaterSprite;

	[SerializeField]
	private GameObject smoke;

	[SerializeField]
	private SpriteFadeInOrOut fire;

	[SerializeField]
	private SpriteFadeInOrOut airWave;

	[SerializeField]
	private GameObject bubbles;

	[SerializeField]
	private GameObject splash;

	[SerializeField]
	private GameObject explosion;

	public bool calculateDirection = true;
	public bool updateRotation = true;
	public float moveAngle;
	public float moveSpeedInAir;
	public float moveSpeedInWater;
	private float moveSpeed;

	/// <summary>
	/// This counts down in seconds in Update. A lifetime of 5 gives the comet five seconds before
	/// it tries to explode.
	/// </summary>
	private float maxLifeTime = 5;

	public Vector3 target;
	private Vector2 speed;
	private float lookAngle;

	private bool dive = true;

	public bool isUnderWater;
	public float waterSurface;

	public SuperPowerUnicorn controller;
	private SpriteRenderer[] spriteRenderer;
	private SpriteRenderer coreSprite;

	private float randomExplosionOffset;
	private float unicornScaleValue = 1.0f;

	private bool destroyed;

	private FrameAnimator frameAnimationComponent;

	public string[] flightSounds;
	public string[] splashSounds;
	public string[] explosionSounds;

	private void Start()
	{
		calculateDirection = true;
		// The target is fixed before the comet is moved to the side, so it keeps aiming at the
		// point below where it started.
		SetTargetPosition(transform.position.x, transform.position.y - ScreenInfo.screenHeight);

		//offset the comet from the screen target so that the comets fly spread out
		transform.Translate(Vector3.left * Random.Range (4, 8) + Vector3.up * 4);

		spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
		coreSprite = GetComponent<SpriteRenderer>();
		frameAnimationComponent = GetComponent<FrameAnimator>();

		// Random.Range with whole numbers gives 0 or 1, so comets explode at either 2 or 3 units
		// above the bottom of the camera.
		randomExplosionOffset = Random.Range(0, 2);
		if (flightSounds != null && flightSounds.Length > 0) {
			string flightSound = flightSounds [Random.Range (0, flightSounds.Length)];

			MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, (float?)null, 0f, flightSound);
		}
		var splashParticles = splash.GetComponent<ParticleSystem>();
		splashParticles.startColor = LevelManager.SharedInstance().GetCurrentPreset(LevelManager.SharedInstance().GetRunningLevel()).waterSplashColor;
	}

	private void Update()
	{
		//track water height while above water
		if (!isUnderWater) {
			// Once the comet is underwater, the surface height stays fixed, so small waves cannot
			// push it back into the air state.
			waterSurface = WaterManager.GetGlobalCurrentWaterY(target.x);
		}

		// This is a one-shot aim that SetTargetPosition asks for. updateRotation below aims again
		// on every frame.
		if (calculateDirection) {
			RecalculateDirection ();
			calculateDirection = false;
		}

		if (updateRotation) {
			RecalculateDirection ();
		}

		// The comet must be 0.25 units below the surface to count as underwater. The splash sound
		// plays only on the frame it crosses from air into water.
		if (transform.position.y < waterSurface-0.25f) {
			if (!isUnderWater && splashSounds != null && splashSounds.Length > 0) {
				string splashSound = splashSounds [Random.Range (0, splashSounds.Length)];

				MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, (float?)null, 0f, splashSound);
			}
			isUnderWater = true;
		} else {
			isUnderWater = false;
		}

		// The comet moves along its local left axis, which SetRotation points at the target.
		transform.Translate (Vector3.left * moveSpeed * Time.deltaTime, Space.Self);

		if (isUnderWater) {
			if (!destroyed) {
				// Eases toward the water speed. At 60 frames per second the factor is about 0.13,
				// so about 13 percent of the gap closes each frame. After the explosion it slows
				// toward 0 instead.
				moveSpeed = Mathf.Lerp(moveSpeed, moveSpeedInWater, Time.deltaTime * 8);
			} else {
				moveSpeed = Mathf.Lerp(moveSpeed, 0, Time.deltaTime * 8);
			}

			// dive lets the switch to the water look happen once per entry. Going back into the
			// air sets it to true again.
			if(dive){
				if(underwaterSprite)
				{
					frameAnimationComponent.enabled = false;

					coreSprite.sprite = underwaterSprite;
				}

				smoke.GetComponent<ParticleSystem>().emissionRate = 0;
				fire.fadeIn = false;
				airWave.fadeIn = false;
				bubbles.SetActive(true);

				for(int i = 0; i < spriteRenderer.Length; i++)
				{
					spriteRenderer[i].sortingLayerName = "Water";
					spriteRenderer[i].sortingOrder = 110;

					splash.SetActive(true);
					splash.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
					dive = false;
				}
			}
		} else {
			fire.fadeIn = true;
			airWave.fadeIn = true;
			bubbles.SetActive(false);
			// In the air the speed jumps straight to the air speed, with no easing.
			moveSpeed = moveSpeedInAir;
			dive = true;
			splash.SetActive(false);
		}

		//move the target a step down since the screen is scrolling
		UpdateTargetPosition(ScreenInfo.cameraSpeed);

		// When time runs out in the air, CreateExplosion does nothing, so the comet keeps flying
		// and tries again every frame until it is underwater.
		maxLifeTime -= Time.deltaTime;
		if (maxLifeTime <= 0 || transform.position.y - ScreenInfo.cameraBottom < 2 + randomExplosionOffset) { //lifetime has expired or it gets close to the player
			CreateExplosion();
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		// Hits in the air are ignored as well, because CreateExplosion acts only underwater.
		if (coll.CompareTag("Fish") || coll.CompareTag("Ground")) {
			CreateExplosion();
		}
	}
		
	void OnDrawGizmos()
	{
		//visualize target
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(target, 0.2f);

		//Draw a horizontal line where the water plane is to verify height of water
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(new Vector3(transform.position.x - 10.0f, waterSurface, 0), new Vector3(transform.position.x + 10.0f, waterSurface, 0));
	}
	
	private void CreateExplosion()
	{
		if (!destroyed) {
			// destroyed makes the comet explode only once, even though this is called every frame
			// and on every trigger.
			if (isUnderWater) {
				GameObject explosionObject = Instantiate(explosion, transform.position, new Quaternion (0, 0, 0, 0)) as GameObject;

				// Only the particle systems on direct children are resized by the unicorn scale.
				// The root is used only for the destroy delay.
				for (int i = 0; i<explosionObject.transform.childCount; i++)
				{
					if (explosionObject.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
					{
						explosionObject.transform.GetChild(i).GetComponent<ParticleSystem>().startSize
							= explosionObject.transform.GetChild(i).GetComponent<ParticleSystem>().startSize * unicornScaleValue;
					}
				}


				if (controller) {
					controller.DealDamage (transform.position);
					controller.UnicornDestroyed ();
				}
				Destroy (explosionObject.gameObject, explosionObject.GetComponent<ParticleSystem> ().duration);

                // The bubbles are detached so they outlive the comet, which is destroyed 0.225
                // seconds later, and they fade out over their particle lifetime.
                bubbles.transform.parent = null;
                Destroy (bubbles.gameObject, bubbles.GetComponent<ParticleSystem> ().startLifetime);

				Destroy(gameObject, 0.225f);
				destroyed = true;

				if (explosionSounds != null && explosionSounds.Length > 0) {
					string explosionSound = explosionSounds [Random.Range (0, explosionSounds.Length)];

					MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", transform.position, 1f, (float?)null, 0f, explosionSound);
				}
			}
		}
	}

	private void SetRotation()
	{
		//set sprite rotation
		transform.rotation = Quaternion.Euler(new Vector3 (lookAngle, 0, (lookAngle > 0 ? moveAngle : -moveAngle)));
	}

	/// <summary>
	/// Atan2 takes x first, so the angle is measured from the +y axis. For a target straight below,
	/// the offset is (0, h), which gives 0 minus 90, or -90. CalculateLookDirection turns that into
	/// 270, and SetRotation applies a z rotation of -270, which points local left downward.
	/// </summary>
	private void CalculateAngle()
	{
		//returns the angle to target in degrees - 90
		moveAngle = Mathf.Atan2((transform.position - target).x, (transform.position - target).y) * Mathf.Rad2Deg - 90;
	}

	private void CalculateLookDirection()
	{
		//normalize move angle to positive angles only
		moveAngle = moveAngle % 360;
		// C# % keeps the sign, so negative results are lifted into the range from 0 to 360.
		if (moveAngle < 0) {
			moveAngle += 360;
		}

		// A target on the right side, between 90 and 270 degrees, flips the sprite 180 degrees
		// around x. SetRotation then uses the positive angle.
		if (moveAngle > 90 && moveAngle < 270) {
			lookAngle = 180;
		} else {
			lookAngle = 0;
		}
	}

	private void UpdateTargetPosition(Vector3 speed)
	{
		// ScreenInfo.cameraSpeed is added once per frame as given, with no deltaTime scaling.
		Vector3 tempPos = target;
		target = new Vector3 (tempPos.x + speed.x, tempPos.y + speed.y, 0);
	}

    /// <summary>
    /// The order matters: the angle is computed first, then normalized into a look direction, then
    /// applied.
    /// </summary>
    public void RecalculateDirection()
    {
        CalculateAngle();
        CalculateLookDirection();
        SetRotation();
    }

    public void SetTargetPosition(float x, float y)
	{
		target = new Vector3(x, y, 0);
		// Asks Update to aim at the new target once on its next frame.
		calculateDirection = true;
	}

	public void SetScaleValue(float scale)
	{
		unicornScaleValue = scale;
	}
}
