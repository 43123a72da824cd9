/*
 * Runs one reusable torpedo that a SubmarineWeapon launches. Init attaches it to a parent and
 * prepares its particle systems. StartTorpedo detaches it and starts two coroutines, one for
 * movement and one for the detonation timer. The torpedo first dips along a parabola, then runs
 * straight ahead. It explodes on hitting a fish, a damageable object or a waterfall, or when the
 * timer ends. After the explosion particles finish, EndTorpedo deactivates it and returns it to
 * the parent for reuse.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class TorpedoSubWeapon : MonoBehaviour {
	[SerializeField] GameObject explosionPrefabs;
	[SerializeField] string soundGroup;
	[SerializeField] string soundTorpedoStart;
	[SerializeField] string soundTorpedoExplosion;
	[SerializeField] float detonationDelay = 2f;
	[SerializeField] float maxSpeed = 6.0f;
	[SerializeField] float acceleration = 5.0f;
	
	private int layerDamagableObjects;
	
	private ParticleSystem explosionParticleSystem;
	private ParticleSystem jetStream;
	
	private SubmarineWeapon parentWeapon;
	
	private Renderer torpedoGfx;
	private Rigidbody2D myRigidbody2D;
	private Transform myParent;
	private Transform myTransform;
	
	public bool isTorpedoActive;
	private bool isExplosionActive;
	
	private float speed;
	private float explosionTime = 1f;
	
	private bool rightDirection = true;
	
	#region properyGetter
	
	
	public float GetDetonationDelay() {
		return detonationDelay;
	}
	
	#endregion
	
	
	#region UnityBaseMethod
	/// <summary>
	/// Until StartTorpedo runs, the torpedo is invisible, its component is disabled and its
	/// rigidbody is kinematic and not simulated.
	/// </summary>
	private void Awake() 
	{
		myRigidbody2D = GetComponent<Rigidbody2D>();
		torpedoGfx = GetComponent<Renderer>();
		torpedoGfx.enabled = false;
		
		myTransform = this.transform;
		
		layerDamagableObjects = LayerMask.NameToLayer("DamagableObjects");
		
		this.enabled = false;
		
		myRigidbody2D.isKinematic = true;
		myRigidbody2D.fixedAngle = true;
		myRigidbody2D.simulated = false;
	}
	
	private void OnTriggerEnter2D(Collider2D other){
		// The enabled flag gates hits: the torpedo is disabled before launch and again by Explode,
		// so later triggers cannot explode it twice.
		if (this.enabled){
			if (other.CompareTag("Fish") || other.gameObject.layer == layerDamagableObjects || other.CompareTag("Waterfall")){
				Explode();
			}
		}
	}
	
	#endregion
	
	#region PublicMethod
	
	/// <summary>
	/// Init must run before StartTorpedo. It needs a child named "JetStream" with a ParticleSystem,
	/// and finds the owning SubmarineWeapon among the parents.
	/// </summary>
	public void Init(Transform parent){
		myParent = parent;
		
		myTransform.parent = myParent;
		myTransform.localPosition = Vector3.zero;
		
		this.gameObject.SetActive(false);
		
		parentWeapon = this.GetComponentInParent< SubmarineWeapon>();
		
		if(explosionPrefabs != null) {
			GameObject explosionObj = Instantiate(explosionPrefabs, myTransform.position, Quaternion.identity) as GameObject;
			explosionObj.transform.parent = myTransform;
			
			explosionParticleSystem = explosionObj.GetComponent<ParticleSystem>();
			explosionParticleSystem.Stop();
			explosionParticleSystem.Clear();
			// The wait covers the emission duration plus the particle lifetime, so the last
			// particles can fade before the torpedo is recycled.
			explosionTime = explosionParticleSystem.startLifetime + explosionParticleSystem.duration;
		}
		
		jetStream = this.myTransform.Find("JetStream").GetComponent<ParticleSystem>();
		
		jetStream.Clear();
		jetStream.Stop();
	}
	
	public void StartTorpedo(bool rightDirection) {
		myRigidbody2D.simulated = true;
		this.gameObject.SetActive(true);
		this.enabled = true;
		
		this.rightDirection = rightDirection;
		if(rightDirection) {
			// The graphic is turned 180° about y for a leftward launch, which mirrors it.
			this.torpedoGfx.transform.rotation = Quaternion.Euler(Vector3.zero);
		} else {
			this.torpedoGfx.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));    
		}
		
		// The state is reset on every launch, because the same object is reused.
		isTorpedoActive = true;
		isExplosionActive = false;
		speed = 0f;
		
		if(explosionParticleSystem != null) {
			explosionParticleSystem.Stop();
			explosionParticleSystem.Clear();
		}
		jetStream.Play();
		
		StartWeaponMovement();
		
		if (soundGroup != string.Empty && soundTorpedoStart != string.Empty) {
			MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 0.5f, 1f, 0f, soundTorpedoStart);
		}
	}
	
	#endregion
	
	#region PrivateMethod
	
	/// <summary>
	/// Putting the torpedo back under its parent at local zero sets it up for the next
	/// StartTorpedo.
	/// </summary>
	private void EndTorpedo() {
		this.myRigidbody2D.simulated = false;
		myRigidbody2D.isKinematic = true;
		
		this.gameObject.SetActive(false);
		myTransform.parent = myParent;
		myTransform.localPosition = Vector3.zero;
		isTorpedoActive = false;
	}
	
	/// <summary>
	/// Called from a trigger or from the detonation timer; the timer skips it once the torpedo
	/// has already exploded.
	/// </summary>
	private void Explode() {
		if(jetStream != null) {
			jetStream.Clear();
			jetStream.Stop();
		}
		
		// Setting this flag stops both the movement loop and the pending detonation timer.
		isExplosionActive = true;
		if(parentWeapon != null) {
			parentWeapon.OnTorpedoExplosion(myTransform.position);
		}
		
		if(torpedoGfx != null) {
			torpedoGfx.enabled = false;
			this.enabled = false;
		}
		
		if(explosionParticleSystem != null) {
			// EndTorpedo is only reached through this coroutine after the particles finish.
			StartCoroutine(ExplosionParticleSystemCoroutine());
		}
		if (soundTorpedoExplosion != string.Empty) {
			MasterAudio.PlaySound3DAtVector3("GroupExplosionSFX", myTransform.position, pitch:Random.Range(0.95f, 1.05f), variationName:soundTorpedoExplosion);   
		}
	}
	
	private IEnumerator ExplosionParticleSystemCoroutine() {
		explosionParticleSystem.Play();
		yield return new WaitForSeconds(explosionTime);
		explosionParticleSystem.Stop();
		explosionParticleSystem.Clear();
		
		EndTorpedo();
	}
	
	private void StartWeaponMovement() {
		if (torpedoGfx != null) {
			torpedoGfx.enabled = true;
			// Unparenting lets the torpedo move in world space, apart from the submarine.
			myTransform.parent = null;
			StartCoroutine(MoveTorpedoCoroutine());
			StartCoroutine(WaitForDetonation());
		}
	}
	
	/// <summary>
	/// Side-way scrolling torpedo method
	/// Y = ax2 + bx + c;
	/// </summary>
	/// <returns></returns>
	private IEnumerator MoveTorpedoCoroutine() {
		bool startMovement = true;
		
		float yValue = 0f;
		float xValue = 0f;
		
		float startY = myRigidbody2D.position.y;
		Vector2 position = myRigidbody2D.position;
		float rotationValue = 0f;
		
		// The dip follows y = 0.5x² + bx, with b = -1.5 when going right and +1.5 when going left,
		// so both directions make the same dip. Going right, y is negative until x reaches 3, with
		// its lowest point of -1.125 at x = 1.5.
		float negativeA = 0.5f;
		float negativeB = 1.5f;
		if (rightDirection) {
			negativeB = -negativeB;
		}
		float lastY = float.MaxValue;
		bool restoreAngle = false;
		while(!isExplosionActive) {
			yield return new WaitForFixedUpdate();
			
			// Each physics step adds this amount to both the speed and the curve's x. With a 0.02
			// s step and acceleration 5, that is 0.1 per step, so the curve takes about 30 steps
			// to rise back to the start height.
			float value = Time.fixedDeltaTime * acceleration;
			if(startMovement) {
				speed += value;
				speed = Mathf.Min(speed, maxSpeed);
				
				if(rightDirection) {
					xValue += value;
					position.x += speed * Time.fixedDeltaTime;
				} else {
					xValue -= value;
					position.x -= speed * Time.fixedDeltaTime;
				}
				
				yValue = negativeA * xValue * xValue + negativeB * xValue;
				
				//change angle
				if (restoreAngle) {
					rotationValue -= value * 4;
				} else {
					if(yValue > lastY) {
						restoreAngle = true;
					}
					
					// The nose turns by four times the step amount; the sign is flipped for
					// leftward torpedoes.
					rotationValue += value * 4;
				}
				position.y = startY + yValue;
				
				if(rightDirection) {
					myRigidbody2D.MoveRotation(rotationValue);
				} else {
					myRigidbody2D.MoveRotation(-rotationValue);
				}
				myRigidbody2D.MovePosition(position);
				
				// Once the torpedo climbs back above its launch height, the curve phase ends and
				// it runs straight ahead.
				if(startY < position.y) {
					startMovement = false;
				}
				
			} else {
				// In the straight phase the rotation eases back toward zero by the same step until
				// it is within 0.1 degrees.
				if(Mathf.Abs(rotationValue) > 0.1f) {
					if(rotationValue < 0f) {
						rotationValue += value * 4;
					} else if (rotationValue > 0f) {
						rotationValue -= value * 4;
					}
					
					if(rightDirection) {
						myRigidbody2D.MoveRotation(rotationValue);
					} else {
						myRigidbody2D.MoveRotation(-rotationValue);
					}
				}
				
				// The speed field is reset at each launch, so a reused torpedo starts from zero.
				speed += Time.fixedDeltaTime * acceleration;
				speed = Mathf.Min(speed, maxSpeed);
				
				if(rightDirection) {
					myRigidbody2D.MovePosition(myRigidbody2D.position + Vector2.right * speed * Time.fixedDeltaTime);
				} else {
					myRigidbody2D.MovePosition(myRigidbody2D.position - Vector2.right * speed * Time.fixedDeltaTime);
				}
			}
		}
	}
	
	/// <summary>
	/// This is the fallback detonation, reached only if no trigger exploded the torpedo first.
	/// </summary>
	private IEnumerator WaitForDetonation() {
		yield return new WaitForSeconds(detonationDelay);
		if(!isExplosionActive) {
			Explode();
		}
	}
	#endregion
}
