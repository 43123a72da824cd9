/*
 * Abstract base for weapons that holds shared damage settings: base damage, area radius and what
 * may be damaged. It scales damage and radius by public modifiers and builds layer masks in Awake
 * for subclasses to use in their hit queries.
 */
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour {
	#region MASK CONST


	protected  int layerMaskDamage;
	protected  int layerMaskFish;
	protected  int layerMaskObstacle;

    #endregion

    #region GENERAL DATA
    [SerializeField] protected float damageEffectTime;

	[SerializeField] protected DamageType damageType = 0;

	[SerializeField] protected float damageValue = 2.0f;
	[SerializeField] protected float damageParticlePlayTime = 2f;

	[SerializeField] protected float areaDamageRadius = 5.0f;
	[SerializeField] protected float areaDamageMin = 1f;

	[SerializeField] protected bool canDamageFish = true;
	[SerializeField] protected bool canDamageObjects = true;
	[SerializeField] protected bool canDamageObstacles = true;

	public float damageModifier= 1f;
	public float radiusModifier= 1f;

	/// <summary>
	/// Effective damage is the base value times the modifier, e.g. 2.0 × 1.5 = 3.0; the radius
	/// below is scaled the same way.
	/// </summary>
	public float CurrentDamageValue{ get { return damageValue * damageModifier; } }
	public float CurrentAreaDamageRadius{ get { return areaDamageRadius * radiusModifier; } } 
	#endregion


	public float DamageEffectTime { get { return damageEffectTime; } }
	public DamageType DamageType { get { return damageType; } }
	public bool GetCanDamageObstacles { get { return canDamageObstacles; } }

	#region  INITIALISE

	protected virtual void Awake () {
		// Each mask has one bit, shifted by the named layer's index, so subclasses can combine
		// masks with bitwise OR.
		layerMaskDamage = 1 << LayerMask.NameToLayer ("DamagableObjects");
		layerMaskFish = 1 << LayerMask.NameToLayer ("Fish");
		layerMaskObstacle = 1 << LayerMask.NameToLayer ("Obstacles");
	}

	private void OnDrawGizmos(){
		Gizmos.color = Color.red;
		// The gizmo draws the scaled radius, so it shows the current modifier, not the serialized
		// radius alone.
		Gizmos.DrawWireSphere (transform.position,CurrentAreaDamageRadius);
	}
    #endregion
}
