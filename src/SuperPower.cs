/*
 * Base for timed super powers on a character. Starting one shows the SuperPowerFX child, starts
 * its animators, scale-ins and particles, and fades the sky camera background toward activeColor.
 * Update counts up to superPowerTime and then calls OnSuperPowerFinished, which winds the effects
 * down and fades the color back. Subclasses pick strike x positions with CalculateTargetPoint,
 * which spreads hits across maxTargetAreas horizontal slices of the camera view. DealDamage, also
 * called by strike objects through their controller field, hits objects, obstacles and fish around
 * an x position, with damage falling off by horizontal distance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SuperPower : BaseWeapon
{
	private const string SUPER_POWER_PATH = "Prefabs/SuperPowers/";

	protected GameObject fxSuperPowerObject;

	[SerializeField]
	protected bool characterFXFollowsCharacter = true;

	[SerializeField]
	private string fxSuperPowerPrefabName = "FX_SuperPower_";

	[SerializeField]
	protected float superPowerTime = 5f;

	[SerializeField]
	private Color activeColor = Color.black;

	[SerializeField]
	private float colorFadeTime = 1f;

	private float currentColorTime = 1f;

	[SerializeField]
	protected float superPowerDelayMin = 0.03f;

	[SerializeField]
	protected float superPowerDelayMax = 0.03f;

	[SerializeField]
	protected int maxTargetAreas = 4;

	[SerializeField]
	protected int impacts = 8;

	public bool isActive;

	protected CharController charController;

	protected Camera mainCam;

	private Color originalColor;

	private Camera skyboxCamera;

	protected int lastPosIndex;

	protected float targetArea;

	protected int impactCounter;

	protected float superPowerTimer;

	protected bool superPowerIsActive;

	[SerializeField]
	protected GameObject explosionObject;

	protected GameObject superPowerFx;

	protected Transform[] superPowerChildren;

	protected Animator[] superPowerAnimators;

	protected ScaleInOut[] superPowerScales;

	protected ParticleSystem[] superPowerParticles;

	protected WeaponID weaponID = WeaponID._SUPER_POWER;

	protected bool GetSuperPowerIsActive
	{
		get
		{
			return superPowerIsActive;
		}
	}

	protected override void Awake()
	{
		charController = GetComponent<CharController>();
		// The children of SuperPowerFX and the animators, ScaleInOut components and particle
		// systems beneath it are cached once here. The FX is then hidden until a power starts.
		Transform superPowerFxTransform = base.transform.Find("SuperPowerFX");
		superPowerFx = (superPowerFxTransform != null) ? superPowerFxTransform.gameObject : null;
		if ((bool)superPowerFx)
		{
			if ((bool)superPowerFx)
			{
				List<Transform> list = new List<Transform>();
				for (int i = 0; i < superPowerFx.transform.childCount; i++)
				{
					list.Add(superPowerFx.transform.GetChild(i));
				}
				superPowerChildren = list.ToArray();
				superPowerAnimators = superPowerFx.GetComponentsInChildren<Animator>();
				superPowerScales = superPowerFx.GetComponentsInChildren<ScaleInOut>();
				superPowerParticles = superPowerFx.GetComponentsInChildren<ParticleSystem>();
			}
			superPowerFx.SetActive(false);
		}
		// Outside a level, or with no object tagged CameraSky, the component disables itself and
		// skips base.Awake. Start reads skyboxCamera, which Awake assigns only on the path that
		// keeps the component enabled.
		if (Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("CameraSky");
			if (gameObject == null)
			{
				base.enabled = false;
				return;
			}
			skyboxCamera = gameObject.GetComponent<Camera>();
			originalColor = skyboxCamera.backgroundColor;
			base.Awake();
		}
		else
		{
			base.enabled = false;
		}
	}

	protected virtual void Start()
	{
		if (Singleton<LevelManager>.SharedInstance().isInLevel && charController.playerCharacter && !fxSuperPowerPrefabName.Equals(string.Empty))
		{
			fxSuperPowerObject = Resources.Load<GameObject>("Prefabs/SuperPowers/" + fxSuperPowerPrefabName);
		}
		lastPosIndex = -1;
		mainCam = Camera.main;
		// Splits the camera width into equal slices, so a width of 20 with maxTargetAreas 4 gives
		// 5 per slice. maxTargetAreas must be positive, because it also feeds Random.Range and a
		// modulo.
		targetArea = (ScreenInfo.cameraRight - ScreenInfo.cameraLeft) / (float)maxTargetAreas;
		originalColor = skyboxCamera.backgroundColor;
	}

	protected virtual void Update()
	{
		if (superPowerIsActive)
		{
			superPowerTimer += Time.deltaTime;
			// The timer runs only while the power is active and resets to 0 when it finishes, so
			// each activation lasts superPowerTime.
			if (superPowerTimer >= superPowerTime)
			{
				superPowerIsActive = false;
				superPowerTimer = 0f;
				OnSuperPowerFinished();
			}
		}
	}

	protected virtual void LateUpdate()
	{
		// Runs after the Update movement and clears any rotation the child FX inherits from the
		// character when the FX should not follow it.
		if (superPowerIsActive && !characterFXFollowsCharacter && superPowerFx != null)
		{
			superPowerFx.transform.rotation = Quaternion.Euler(Vector3.zero);
		}
	}

	public virtual void OnSuperPowerStarted()
	{
		superPowerIsActive = true;
		if ((bool)superPowerFx)
		{
			superPowerFx.SetActive(true);
			for (int i = 0; i < superPowerChildren.Length; i++)
			{
				superPowerChildren[i].gameObject.SetActive(true);
			}
			if (superPowerAnimators != null)
			{
				for (int j = 0; j < superPowerAnimators.Length; j++)
				{
					superPowerAnimators[j].enabled = true;
				}
			}
			if (superPowerScales != null)
			{
				for (int k = 0; k < superPowerScales.Length; k++)
				{
					superPowerScales[k].ScaleIn();
				}
			}
			if (superPowerParticles != null)
			{
				for (int l = 0; l < superPowerParticles.Length; l++)
				{
					superPowerParticles[l].enableEmission = true;
					superPowerParticles[l].Play();
				}
			}
		}
		// A fraction below 1 means a fade may still be running, so StopColoring is stopped and two
		// coroutines do not both write the background color.
		if (currentColorTime / colorFadeTime < 1f)
		{
			StopCoroutine("StopColoring");
		}
		currentColorTime = 0f;
		StartCoroutine("StartColoring");
	}

	private IEnumerator StartColoring()
	{
		// Advances 0.02 per 0.02 s wait, so colorFadeTime 1 takes roughly 50 steps. Color.Lerp
		// clamps its fraction at 1, which lets the color reach activeColor and end the loop.
		while (skyboxCamera.backgroundColor != activeColor)
		{
			currentColorTime += 0.02f;
			skyboxCamera.backgroundColor = Color.Lerp(originalColor, activeColor, currentColorTime / colorFadeTime);
			yield return new WaitForSeconds(0.02f);
		}
	}

	private IEnumerator StopColoring()
	{
		// Keeps stepping until the full colorFadeTime has elapsed, even when the color already
		// matches. Only then does it stop the particles and hide the FX.
		while (skyboxCamera.backgroundColor != originalColor || currentColorTime < colorFadeTime)
		{
			currentColorTime += 0.02f;
			skyboxCamera.backgroundColor = Color.Lerp(activeColor, originalColor, currentColorTime / colorFadeTime);
			yield return new WaitForSeconds(0.02f);
		}
		if (superPowerParticles != null)
		{
			for (int i = 0; i < superPowerParticles.Length; i++)
			{
				superPowerParticles[i].Stop();
			}
		}
		if ((bool)superPowerFx)
		{
			superPowerFx.SetActive(false);
		}
	}

	protected virtual void OnSuperPowerFinished()
	{
		isActive = false;
		lastPosIndex = -1;
		// Stops a fade-in that is still running so it cannot overwrite the fade-out.
		if (currentColorTime / colorFadeTime < 1f)
		{
			StopCoroutine("StartColoring");
		}
		currentColorTime = 0f;
		StartCoroutine("StopColoring");
		if ((bool)superPowerFx)
		{
			if (superPowerAnimators != null)
			{
				for (int i = 0; i < superPowerAnimators.Length; i++)
				{
					superPowerAnimators[i].enabled = false;
				}
			}
			if (superPowerScales != null)
			{
				for (int j = 0; j < superPowerScales.Length; j++)
				{
					superPowerScales[j].ScaleOut();
				}
			}
			// Turning emission off lets live particles finish, and StopColoring stops the systems
			// and hides the FX once the fade ends.
			if (superPowerParticles != null)
			{
				for (int k = 0; k < superPowerParticles.Length; k++)
				{
					superPowerParticles[k].enableEmission = false;
				}
			}
			for (int l = 0; l < superPowerFx.transform.childCount; l++)
			{
				Animator componentInChildren = superPowerFx.transform.GetChild(l).GetComponentInChildren<Animator>();
				if ((bool)componentInChildren)
				{
					componentInChildren.enabled = false;
				}
				ScaleInOut component = superPowerFx.transform.GetChild(l).GetComponent<ScaleInOut>();
				if ((bool)component)
				{
					component.ScaleOut();
				}
			}
		}
	}

	protected float CalculateTargetPoint(bool useRandom = true)
	{
		// Rolls a random slice, or reuses the last one when useRandom is false, and moves to the
		// next slice on a repeat. With 4 areas and lastPosIndex 3, a roll of 3 gives 0. With
		// useRandom false and lastPosIndex -1, as after Start or a finish, the result is 0.
		int num = UnityEngine.Random.Range(0, maxTargetAreas);
		if (!useRandom)
		{
			num = lastPosIndex;
		}
		if (num == lastPosIndex)
		{
			num = (num = (num + 1) % maxTargetAreas);
		}
		lastPosIndex = num;
		return GetTargetPointInWorldCoordinates(num);
	}

	protected float GetTargetPointInWorldCoordinates(int targetAreaIndex)
	{
		// Returns a random point in the middle half of the slice, so cameraLeft -10, slice width 5
		// and index 2 give a value between 1.25 and 3.75.
		return ScreenInfo.cameraLeft + targetArea * UnityEngine.Random.Range(0.25f, 0.75f) + targetArea * (float)targetAreaIndex;
	}

	public void DealDamage(Vector3 position)
	{
		// The query box spans the full camera height, so only horizontal distance affects hits and
		// falloff.
		Vector2 pointA = new Vector2(position.x - CurrentAreaDamageRadius, ScreenInfo.cameraBottom);
		Vector2 pointB = new Vector2(position.x + CurrentAreaDamageRadius, ScreenInfo.cameraTop);
		if (canDamageObjects)
		{
			Collider2D[] array = Physics2D.OverlapAreaAll(pointA, pointB, layerMaskDamage);
			for (int i = 0; i < array.Length; i++)
			{
				Vector3 vector = array[i].bounds.ClosestPoint(position);
				float num = Mathf.Abs(position.x - vector.x);
				// Linear falloff from the nearest bounds point: radius 4 and distance 1 give a
				// factor of 0.75. With damageValue 100 and areaDamageMin 20, the damage is
				// 0.75*80+20 = 80. At or beyond the radius, no damage is applied.
				float num2 = 1f - num / CurrentAreaDamageRadius;
				if (num2 > 0f)
				{
					float num3 = num2 * (damageValue - areaDamageMin) + areaDamageMin;
					DestroyableByPlayer component = array[i].GetComponent<DestroyableByPlayer>();
					if (component != null)
					{
						component.ReceiveDamage(num3);
					}
					else
					{
						UnityEngine.Debug.LogError("DestroyableObject missing!", array[i].gameObject);
					}
				}
			}
		}
		if (canDamageObstacles)
		{
			Collider2D[] array2 = Physics2D.OverlapAreaAll(pointA, pointB, layerMaskObstacle);
			for (int j = 0; j < array2.Length; j++)
			{
				Vector3 vector2 = array2[j].bounds.ClosestPoint(position);
				float num4 = Mathf.Abs(position.x - vector2.x);
				float num5 = 1f - num4 / CurrentAreaDamageRadius;
				if (num5 > 0f)
				{
					float num6 = num5 * (damageValue - areaDamageMin) + areaDamageMin;
					// Tagged obstacles inside the radius take full damage at any distance, and
					// untagged ones in the mask are left alone.
					if (array2[j].CompareTag("DestroyableObstacle"))
					{
						ObstacleControllerBase component2 = array2[j].GetComponent<ObstacleControllerBase>();
						if (component2 != null)
						{
							component2.ReceiveFullDamage();
						}
						else
						{
							UnityEngine.Debug.LogError("ObstacleControllerBase missing!", array2[j].gameObject);
						}
					}
				}
			}
		}
		if (!canDamageFish)
		{
			return;
		}
		// Fish are searched in a band twice as wide. Those within the radius are damaged and get
		// full fear, and those between one and two radii only get scaled fear.
		pointA.x -= CurrentAreaDamageRadius;
		pointB.x += CurrentAreaDamageRadius;
		Collider2D[] array3 = Physics2D.OverlapAreaAll(pointA, pointB, layerMaskFish);
		float num7 = CurrentAreaDamageRadius * 2f;
		for (int k = 0; k < array3.Length; k++)
		{
			Vector3 p = array3[k].bounds.ClosestPoint(position);
			float num8 = Mathf.Abs(position.x - p.x);
			float num9 = 1f - num8 / CurrentAreaDamageRadius;
			FishController componentInParent = array3[k].GetComponentInParent<FishController>();
			if (num9 > 0f)
			{
				DamageParticleManager damageParticleManager = componentInParent.GetDamageParticleManager();
				if (damageParticleManager != null && damageParticlePlayTime > 0f)
				{
					damageParticleManager.ActivateDamageParticles(damageType, damageParticlePlayTime);
				}
				float num10 = num9 * (damageValue - areaDamageMin) + areaDamageMin;
				componentInParent.ReceiveDamage(num10, damageEffectTime, weaponID);
				componentInParent.UpdateDamageType(damageType);
				componentInParent.AddFear(position.x, 1f);
			}
			else
			{
				// Fear falls from 1 at the radius to 0 at twice the radius, so radius 4 and
				// distance 6 give 1 - 2/4 = 0.5.
				float num11 = 1f - (num8 - CurrentAreaDamageRadius) / (num7 - CurrentAreaDamageRadius);
				if (num11 > 0f)
				{
					componentInParent.AddFear(position.x, num11);
				}
			}
		}
	}

	public void SetSuperPowerTimeModifier(float timeMod)
	{
		// Multiplies the current value, so modifiers compound: 5 s after two calls with 2 becomes
		// 20 s.
		superPowerTime *= timeMod;
	}
}
