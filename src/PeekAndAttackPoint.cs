using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

/// <summary>
/// Sits under an ObstacleFromTopController and, when the boat enters its trigger, runs one
/// peek-then-attack sequence; the collider is disabled afterwards, so it fires once.
/// </summary>
public class PeekAndAttackPoint : MonoBehaviour {

	//COMPONENTS
	private ObstacleFromTopController obstacleController;
	private GameObject parallaxCameraFront;
	private Animator anim;

	//REFERENCES
	private GameObject obstacleObject;
	private GameObject weaponObject;
	private GameObject particleObject;
	private ParticleSystem fxParticleSystem;

	public float fxParticlesOffsetX = 0f; //offset for truncated FX particles on the bow fx

	//properties
	private Vector3 fxStartPos = Vector3.zero;
	private float fxStartPosCameraDistance = 0f;
	private bool fxStarted = false;
	private Vector3 attackPointPos; 
	private bool fxEnd = false; 
	private bool obstacleAnimationActive = false;
	private bool weaponTriggered = false;

	[SerializeField]
	[Tooltip("First obstacle peek position")]
	private bool firstPeek = false;


	private bool peekFinished = false;

	GameObject obstaclePoint;
	private ParallaxCamera parallaxCameras;
	private Transform weaponStartPoint;
	private LevelBuilderWatersurface levelBuilder;


	public bool GetObstacleAnimationActive(){
		return obstacleAnimationActive;
	}

	/// <summary>
	/// The obstacle is created hidden up front so the drop sequence only has to activate it; the
	/// controller must exist in a parent or this throws.
	/// </summary>
	void Awake(){

		levelBuilder = FindObjectOfType<LevelBuilderWatersurface>();
		obstacleController = GetComponentInParent<ObstacleFromTopController>();
		obstaclePoint = obstacleController.obstacleAnchor;

		parallaxCameraFront = GameObject.FindGameObjectWithTag ("CameraLandscapeFront");
		parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();


		CreateObstacle ();
		obstacleObject.SetActive (false);


		//spawn fx particles to indicate next attack
		//particles will be deleted, once the attack for this obstacle will be fired
		
		if (obstacleController.fxParticles != null) {
			// Hint particles are parented to the obstacle anchor so they move with it, shifted by
			// fxParticlesOffsetX along local X.
			particleObject = Instantiate (obstacleController.fxParticles, obstaclePoint.transform.position, obstacleController.fxParticles.transform.localRotation) as GameObject;
			fxParticleSystem = particleObject.GetComponent<ParticleSystem>();
			particleObject.transform.parent = obstaclePoint.transform;
			particleObject.transform.localPosition = new Vector3(fxParticlesOffsetX, 0f, 0f);

			if(obstacleController.useParallaxOffsets){
				particleObject.layer = LayerMask.NameToLayer("ParallaxLandscapeFront");
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){

		if(other.CompareTag("Boat")){

			//get current parallax position to spawn obstacle in the right place
			float obstacleOffsetX = parallaxCameraFront.transform.localPosition.x;
			float obstacleOffsetY = parallaxCameraFront.transform.localPosition.y;

			// Ignored while an animation is still running, so a second entry cannot restart the
			// sequence.
			if(!obstacleAnimationActive){

				obstacleController.obstacleActive = true;
				if(obstacleController.useParallaxOffsets){
					// Adds the front parallax camera's X to the anchor and resets its local Y and
					// Z to zero, so the obstacle appears where the scrolled layer currently shows
					// it.
					obstaclePoint.transform.localPosition = new Vector3(obstaclePoint.transform.localPosition.x + obstacleOffsetX, 0f, 0f);
				}

				StartCoroutine("ObstacleDropSequence");
				GetComponent<Collider2D>().enabled = false;
			}

		}

	}




	/// <summary>
	/// Waits for the peek (or timeUntilDrop), then shows the obstacle, drops a weapon if
	/// configured, plays the attack sound and triggers the attack animation.
	/// </summary>
	IEnumerator ObstacleDropSequence(){

		float timeBetweenStates = obstacleController.timeUntilDrop;
		
		//Start the particle FX if particle fx set and not yet emitting
		if(particleObject != null){
			if(!fxParticleSystem.isPlaying){
				fxParticleSystem.Play();
				fxStarted = true;
				fxStartPos = particleObject.transform.position;
				// Only the camera X is kept here.
				fxStartPosCameraDistance = Camera.main.transform.position.x;
			}
		}

		//trigger obstacle sound
		if (obstacleController.peekSound != string.Empty) {
			MasterAudio.PlaySound3DAtVector3 (obstacleController.soundGroup, Camera.main.transform.position, 1f, obstacleController.pitchValue, 0f, obstacleController.peekSound); 
		}

		//activate peek animation
		if (obstacleController.hasPeekAnimation) {
			obstacleObject.SetActive (true);
			obstacleAnimationActive = true;
			anim.SetTrigger (Singleton<AnimationHashIDs>.SharedInstance ().obstaclePeekTrigger);
			//Delay next action by some time
			yield return new WaitForSeconds (0.1F);
			timeBetweenStates = anim.GetCurrentAnimatorStateInfo (0).length;
		}

		// The drop waits at least timeUntilDrop even if the peek clip is shorter, e.g. a 0.6 s
		// clip with timeUntilDrop 1 waits 1 s.
		yield return new WaitForSeconds (Mathf.Max(timeBetweenStates, obstacleController.timeUntilDrop));

		obstacleObject.SetActive (true);

		obstacleAnimationActive = true;

		//If peeking animation has finished, start attack move animation
		if (obstacleController.hasOnlyDropWeapon) {
			CreateWeapon();
		}

		//trigger obstacle attack sound
		if (obstacleController.attackSound != string.Empty) {
			MasterAudio.PlaySound3DAtVector3 (obstacleController.soundGroup, Camera.main.transform.position, 1f, obstacleController.pitchValue, 0f, obstacleController.attackSound); 
		}

		//activate attack animation
		if (obstacleController.hasAnimator) {
				anim.SetTrigger (Singleton<AnimationHashIDs>.SharedInstance ().obstacleAttackTrigger);
		}



	}
	
	/// <summary>
	/// Without a prefab an empty container stands in, so later SetActive calls still have an object
	/// to act on.
	/// </summary>
	private void CreateObstacle(){

		if (obstacleController.obstaclePrefab == null) {
			obstacleObject = new GameObject ();
			obstacleObject.name = "ObstacleObjectContainer";

			if(obstacleController.useParallaxOffsets){
				obstacleObject.layer = LayerMask.NameToLayer("ParallaxLandscapeFront");
			}


		} else {
			obstacleObject = Instantiate(obstacleController.obstaclePrefab, obstaclePoint.transform.position, Quaternion.identity) as GameObject;
		}

		obstacleObject.transform.parent = obstaclePoint.transform;
		obstacleObject.transform.localPosition = Vector3.zero;

		//set variables on obstacle

		if (obstacleController.hasAnimator) {
			// anim stays null when hasAnimator is false, so hasPeekAnimation needs hasAnimator too
			// or the trigger call throws.
			anim = obstacleObject.GetComponentInChildren<Animator> ();
		} 
	}


	/// <summary>
	/// Spawns the weapon prefab at the obstacle, or at its child tagged ObstacleWeapon, minus the
	/// parallax offset when parallax is used.
	/// </summary>
	private void CreateWeapon(){

		//Trigger attack in TAPO once
		obstacleController.SetAttackTrigger (true);

		float xOffset = parallaxCameraFront.transform.localPosition.x;
		float yOffset = parallaxCameraFront.transform.localPosition.y;

		if (!obstacleController.useParallaxOffsets) {
			xOffset = 0;
			yOffset = 0;
		}


		if(obstacleController.weaponPrefab != null){
			
			//create new hockeystick object at obstacleObject position
			if (obstacleController.hasOnlyDropWeapon) {
				weaponStartPoint = obstacleObject.transform;
			} else {
				weaponStartPoint = CalriVel.GetChildByTag(obstacleObject, "ObstacleWeapon").transform;
			}
		}

		// Subtracting the front camera offset moves the weapon from parallax-layer coordinates
		// into world space, e.g. start x 12 with offset 3 gives x 9.
		Vector3 weaponDrop = new Vector3 (weaponStartPoint.position.x - xOffset, weaponStartPoint.position.y - yOffset, 0f);
		
		if (obstaclePoint != null) {
			weaponObject = Instantiate (obstacleController.weaponPrefab, weaponDrop, Quaternion.identity) as GameObject;
		} else {
			weaponDrop = weaponStartPoint.position;
			weaponObject = Instantiate (obstacleController.weaponPrefab, weaponDrop, Quaternion.identity) as GameObject;
		}
		
	}
	

	/// <summary>
	/// Called at the end of each obstacle clip: with a peek, the first call only marks the peek
	/// done and the second hides the obstacle and frees the controller for the next attack.
	/// </summary>
	public void OnFinishObstacleAnimation(){


		//IF INIT PEEK IS TRUE, ISSUE NEXT ATTACK
		//IF PEEK COMPLETED SET PEEK FINISHED TRUE
		//WAIT UNTIL NEXT ATTACK
		//IF PEEK COMPLETED, SET ANIMATION ACTIVE FALSE
		if (obstacleController.hasPeekAnimation && !peekFinished) {
			peekFinished = true;
		} else {
			obstacleAnimationActive = false;
			obstacleObject.SetActive (false);
			obstacleController.obstacleActive = false;
		}


		//check next attack
		if (!obstacleController.obstacleActive) {
			obstacleController.CheckActiveAnimations();

		}




	}
	
	
	/// <summary>
	/// Guarded by the null check so an animation event fires only one thrown weapon per point,
	/// pushed up and right and set spinning.
	/// </summary>
	public void OnCreateWeaponObject(){
		//Create enemy weapon, if not yet defined
		if(weaponObject == null){
			
			CreateWeapon ();
			
			weaponObject.GetComponent<Rigidbody2D>().AddForce (new Vector2(100, 200));
			weaponObject.GetComponent<Rigidbody2D>().AddTorque (40f);
			
		}
	}
	
	void Update(){

		//do the particle fx walk, depending on the camera
		if (particleObject != null) {
			if (fxStarted && obstacleController.fxActiveUntilDrop) {
				if (particleObject.transform.position.x < attackPointPos.x) {
					// Keeps the particles pinned at their start X just below the camera top while
					// they are left of attackPointPos.
					particleObject.transform.position = new Vector3(fxStartPos.x, ScreenInfo.cameraTop - 0.5f, 1f);
				}
			}
		}

		if (obstacleController.GetAttackTriggered () && obstacleController.fxActiveUntilDrop && (particleObject != null) && !fxEnd) {

			//stop emitting particles
			fxParticleSystem.emissionRate = 0f;
			//wait the particle's lifetime, then erase
			Destroy (particleObject, fxParticleSystem.startLifetime);
			fxEnd = true;

		}


	}
	
}
