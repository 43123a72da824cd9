/*
 * Holds settings and state for an obstacle that peeks and attacks from above, and forwards calls
 * to the one PeekAndAttackPoint found among its children. GetAnimationID picks the peek or attack
 * trigger hash from the shared AnimationHashIDs, and CheckActiveAnimations destroys the whole
 * object once it is neither active nor animating. In the editor, OnDrawGizmos places the peek
 * point and the obstacle anchor from obstacleZoneWidth and draws the zone as a translucent yellow
 * cube. Setting resetGizmo makes the next draw re-fetch and re-place the peek point instead.
 */
using UnityEngine;

public class ObstacleFromTopController : MonoBehaviour {

	public GameObject obstaclePrefab;
	public GameObject weaponPrefab;
	public GameObject fxParticles;
	public bool hasPeekAnimation;
	public bool hasOnlyDropWeapon;
	public bool fxActiveUntilDrop;
	public bool fxLoop;
	[HideInInspector]
	public bool obstacleActive = false;

	[Header ("GIZMO ADJUSTMENTS")]
	[Tooltip ("Reset start and end peek point collider and get all peek points")]
	[SerializeField]
	public bool resetGizmo;

	public GameObject obstacleAnchor;

	public float timeUntilDrop = 1.0f;
	public bool hasAnimator = true;
	public bool useParallaxOffsets = true;

	private bool attackTriggered;
	public string soundGroup = "GroupIngameSFX";
	public string peekSound = string.Empty;
	public string attackSound = string.Empty;
	public float pitchValue = 1f;

	/// <summary>
	/// Only the first PeekAndAttackPoint that GetComponentInChildren finds is used by every method
	/// here.
	/// </summary>
	private PeekAndAttackPoint firstPeekPoint;

	[SerializeField]
	private float obstacleOffsetY;
	[Tooltip ("How often will he peek before attacking")]
	[SerializeField]
	private float obstacleZoneWidth = 4f;

	private AnimationHashIDs animHash;

	void Awake () {
		animHash = AnimationHashIDs.SharedInstance();
	}

	void Start () {
		firstPeekPoint = GetComponentInChildren<PeekAndAttackPoint>();
		// Removing the anchor's SpriteRenderer when play starts leaves it visible only while
		// editing.
		Destroy(obstacleAnchor.GetComponent<SpriteRenderer>());
	}

	public int GetAnimationID(bool peek) {
		if (peek) {
			return animHash.obstaclePeekTrigger;
		} else {
			return animHash.obstacleAttackTrigger;
		}
	}

	public void DeactivateAllCollider() {
		// Only the collider of the single held peek point is disabled.
		firstPeekPoint.GetComponent<Collider2D>().enabled = false;
	}

	public void CheckActiveAnimations() {
		bool activeAnim = false;
		if (firstPeekPoint.GetObstacleAnimationActive()) {
			activeAnim = true;
		}

		// Destroys only when the flag is cleared and the peek point also reports no running
		// animation.
		if (!obstacleActive && !activeAnim) {
			Destroy (gameObject);
		}
	}

	void UpdatePeekPoints () {
		firstPeekPoint = GetComponentInChildren<PeekAndAttackPoint>();
		if (firstPeekPoint != null) {
			Vector3 newPos = Vector3.zero;
			newPos.y = -1f;
			Vector3 tempColSize = firstPeekPoint.GetComponent<Collider2D>().bounds.size;
			// Puts the peek point at local (0, -1, 0).
			firstPeekPoint.transform.localPosition = newPos;

			newPos.x = obstacleZoneWidth - (tempColSize.x * 0.5f);
		} 
		// Clearing the flag lets the next OnDrawGizmos call draw the zone again.
		resetGizmo = false;
	}

	// Gizmo edition
	void OnDrawGizmos () {
		if (firstPeekPoint != null && !resetGizmo) {
			Color myColor = Color.yellow;
			myColor.a = 0.2f;
			Gizmos.color = myColor;
			Vector3 tempColSize = firstPeekPoint.GetComponent<Collider2D>().bounds.size;

			Vector3 tempPos = Vector3.zero;
			tempPos.y = firstPeekPoint.transform.localPosition.y;
			// Keeps the peek point's y but zeroes its local x and z on every gizmo draw.
			firstPeekPoint.transform.localPosition = tempPos;
			tempPos.x = obstacleZoneWidth;
			tempColSize.x = obstacleZoneWidth;

			// Example: position x 0, peek collider width 1 and zone width 4 put the cube centre at
			// 1.5, so the cube spans -0.5 to 3.5.
			tempPos.x = transform.position.x - (firstPeekPoint.GetComponent<Collider2D>().bounds.size.x * 0.5f) + (obstacleZoneWidth * 0.5f);
			tempPos.y = transform.position.y - (tempColSize.y * 0.5f) - 1f;

			if (obstacleAnchor != null) {
				Vector3 newPos = Vector3.zero;
				// With the same numbers the anchor sits at local x 3.5, the right end of the zone,
				// raised by obstacleOffsetY.
				newPos.x = obstacleZoneWidth - (firstPeekPoint.GetComponent<Collider2D>().bounds.size.x * 0.5f);
				newPos.y = obstacleOffsetY;
				obstacleAnchor.transform.localPosition = newPos;
			}

			Gizmos.DrawCube(tempPos, tempColSize);
		} else {
			UpdatePeekPoints();
		}
	}

	public void SetAttackTrigger (bool triggered) {
		attackTriggered = triggered;
	}

	public bool GetAttackTriggered () {
		return attackTriggered;
	}

	public void FinishAnimation () {
		firstPeekPoint.OnFinishObstacleAnimation();
	}

	public void CreateObject () {
		firstPeekPoint.OnCreateWeaponObject();
	}

}
