/*
 * Moves a strike projectile toward a target point that drifts with the camera, either by stepping
 * its transform or, when usePhysicsForMovement is set, by skipping that step. Each Update samples
 * the water height while the projectile is above water and marks it underwater once it sinks below
 * the surface margin, playing a splash on that change. Underwater it switches to water speed and
 * calls the OnDiveIn hook once per dive. Rotation comes from RecalculateDirection, which chains
 * CalculateAngle, CalculateLookDirection and SetRotation over moveAngle and lookAngle.
 * CreateExplosion spawns the prefab given to SetExplosionPrefab and has the SuperPower controller
 * deal damage.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using Random = UnityEngine.Random;

public class AirStrikeControllerBase : MonoBehaviour
{
	private GameObject explosion;

	public bool usePhysicsForMovement;

	/// <summary>
	/// One-shot flag: Update re-aims once and clears it, and SetTargetPosition sets it again.
	/// </summary>
	public bool calculateDirection = true;

	/// <summary>
	/// When true, direction and rotation are recomputed every frame as the target drifts.
	/// </summary>
	public bool updateRotation = true;

	public float moveAngle;

	public float moveSpeedInAir;

	public float moveSpeedInWater;

	private float moveSpeed;

	public Vector3 target;

	private Vector2 speed;

	private float lookAngle;

	protected float maxLifeTime = 5f;

	/// <summary>
	/// Arms OnDiveIn: Update calls the hook on the first underwater frame and clears this flag, and
	/// subclasses set it again to re-arm it.
	/// </summary>
	protected bool dive = true;

	public bool isUnderWater;

	public float waterSurface;

	public SuperPower controller;

	protected bool countLifetime;

	private float scaleValue = 1f;

	private float randomExplosionOffset;

	private bool destroyed;

	public string[] flightSounds;

	public string[] splashSounds;

	public string[] explosionSounds;

	[SerializeField]
	private float angleOffset;

	public void SetExplosionPrefab(GameObject prefab)
	{
		explosion = prefab;
	}

	protected virtual void Start()
	{
		randomExplosionOffset = Random.Range(0, 2);
		if (flightSounds != null && flightSounds.Length > 0)
		{
			string text = flightSounds[Random.Range(0, flightSounds.Length)];
			if (text != string.Empty)
			{
				MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", base.transform.position, 1f, null, 0f, text);
			}
		}
	}

	private void Update()
	{
		if (!isUnderWater)
		{
			// The surface is sampled at target.x and only while above water, so it stays frozen
			// once the object is submerged.
			waterSurface = WaterManager.GetGlobalCurrentWaterY(target.x);
		}
		if (calculateDirection)
		{
			RecalculateDirection();
			calculateDirection = false;
		}
		if (updateRotation)
		{
			RecalculateDirection();
		}
		// Submersion needs a 0.25 margin, so a surface at 2 requires y below 1.75.
		if (base.transform.position.y < waterSurface - 0.25f)
		{
			// The splash plays only on the frame the state flips from air to water.
			if (!isUnderWater && splashSounds != null && splashSounds.Length > 0)
			{
				string text = splashSounds[Random.Range(0, splashSounds.Length)];
				if (text != string.Empty)
				{
					MasterAudio.PlaySound3DAtVector3("GroupCharacterSchoolgirlSFX", base.transform.position, 1f, null, 0f, text);
				}
			}
			isUnderWater = true;
		}
		else
		{
			isUnderWater = false;
		}
		if (!usePhysicsForMovement)
		{
			// This step uses moveSpeed from the previous frame, because the speed is only updated
			// below.
			base.transform.position = Vector3.MoveTowards(base.transform.position, target, moveSpeed * Time.deltaTime);
		}
		if (isUnderWater)
		{
			if (!destroyed)
			{
				// Eases toward water speed at rate deltaTime*8 instead of snapping; at 60 fps each
				// frame closes about 13% of the gap.
				moveSpeed = Mathf.Lerp(moveSpeed, moveSpeedInWater, Time.deltaTime * 8f);
			}
			else
			{
				moveSpeed = Mathf.Lerp(moveSpeed, 0f, Time.deltaTime * 8f);
			}
			if (dive)
			{
				dive = false;
				OnDiveIn();
			}
		}
		else
		{
			moveSpeed = moveSpeedInAir;
		}
		// The target shifts by the raw camera speed every frame, with no deltaTime scaling.
		UpdateTargetPosition(ScreenInfo.cameraSpeed);
		if (countLifetime)
		{
			maxLifeTime -= Time.deltaTime;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(target, 0.2f);
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(new Vector3(base.transform.position.x - 10f, waterSurface), new Vector3(base.transform.position.x + 10f, waterSurface));
	}

	/// <summary>
	/// Explodes only underwater, and the prefab root must carry a ParticleSystem, because its
	/// duration plus start lifetime decides when the instance is destroyed. The start sizes of
	/// direct children are multiplied by scaleValue.
	/// </summary>
	protected virtual void CreateExplosion()
	{
		if (!destroyed && isUnderWater)
		{
			GameObject gameObject = Instantiate(explosion, base.transform.position, explosion.transform.localRotation) as GameObject;
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				if (gameObject.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
				{
					gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().startSize = gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().startSize * scaleValue;
				}
			}
			if ((bool)controller)
			{
				controller.DealDamage(base.transform.position);
			}
			UnityEngine.Object.Destroy(gameObject.gameObject, gameObject.GetComponent<ParticleSystem>().duration + gameObject.GetComponent<ParticleSystem>().startLifetime);
			if (explosionSounds != null && explosionSounds.Length > 0)
			{
				string text = explosionSounds[Random.Range(0, explosionSounds.Length)];
				if (text != string.Empty)
				{
					MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", base.transform.position, 1f, null, 0f, text);
				}
			}
		}
	}

	private void SetRotation()
	{
		// Flips around X when lookAngle is 180, and the sign of the Z tilt flips with it.
		base.transform.rotation = Quaternion.Euler(new Vector3(lookAngle, 0f, (lookAngle > 0f) ? moveAngle : (0f - moveAngle)));
	}

	private void CalculateAngle()
	{
		// Angle of the target-to-object vector measured from +Y, in degrees. An object 5 units
		// right of the target gives (5,0) and 90, and one directly above gives 0. angleOffset is
		// then subtracted.
		moveAngle = Mathf.Atan2((base.transform.position - target).x, (base.transform.position - target).y) * 57.29578f - angleOffset;
	}

	private void CalculateLookDirection()
	{
		// Wraps the angle into [0,360), so -30 becomes 330; any angle strictly between 90 and 270
		// gets lookAngle 180.
		moveAngle %= 360f;
		if (moveAngle < 0f)
		{
			moveAngle += 360f;
		}
		if (moveAngle > 90f && moveAngle < 270f)
		{
			lookAngle = 180f;
		}
		else
		{
			lookAngle = 0f;
		}
	}

	private void UpdateTargetPosition(Vector3 speed)
	{
		Vector3 vector = target;
		// The rebuilt vector sets target.z to 0.
		target = new Vector3(vector.x + speed.x, vector.y + speed.y);
	}

	public void RecalculateDirection()
	{
		CalculateAngle();
		CalculateLookDirection();
		SetRotation();
	}

	public virtual void SetTargetPosition(float x, float y)
	{
		// Makes the next Update re-aim once, even if updateRotation is off.
		target = new Vector3(x, y, 0f);
		calculateDirection = true;
	}

	public void SetScaleValue(float scale)
	{
		scaleValue = scale;
	}

	protected virtual void OnDiveIn()
	{
	}
}
