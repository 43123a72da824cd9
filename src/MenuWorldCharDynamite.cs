/*
 * An animated menu character that periodically throws one reused dynamite object and turns left or
 * right at random intervals. Start resolves its references, defaulting the boat to the grandparent
 * and the water level to the boat's y, and instantiates the dynamite. Update, only outside a
 * level, counts toward a throw trigger on the animator and flips lookDir on a timer. LateUpdate
 * then mirrors lookDir onto the body's x scale. CreateDynamite places and launches the dynamite;
 * it is public and nothing in this file calls it.
 */
using System;
using UnityEngine;

public class MenuWorldCharDynamite : MonoBehaviour
{
	public enum LookDirection
	{
		LEFT = -1,
		RIGHT = 1
	}

	[SerializeField]
	private SpriteRenderer dynamiteSprite;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private GameObject dynamite;

	[SerializeField]
	private GameObject baseObject;

	[SerializeField]
	[Header("Dynamit Throw")]
	private float throwInterval;

	[SerializeField]
	private GameObject container;

	[SerializeField]
	private GameObject dynamiteHand;

	[SerializeField]
	private GameObject boat;

	[SerializeField]
	private float waterSurface;

	private Transform charBody;

	private GameObject dynObject;

	private PreviewDynamite prevDyn;

	private float dynamiteTimer;

	private bool throwDynamite;

	[SerializeField]
	private MenuWorldCharDynamite.LookDirection lookDir = MenuWorldCharDynamite.LookDirection.RIGHT;

	public float direction = 1f;

	public bool handleDirection = true;

	private float turnTimer = 1f;

	public bool isDynamiteActive
	{
		get;
		private set;
	}

	private void Start()
	{
		if (this.boat == null)
		{
			this.boat = base.transform.parent.parent.gameObject;
			this.waterSurface = this.boat.transform.position.y;
		}
		this.container = GameObject.Find("ObjectContainer");
		// Integer Random.Range excludes its upper bound, so the first throw waits 2 to 7 seconds
		// and the first turn 1 to 3 seconds.
		this.throwInterval = (float)UnityEngine.Random.Range(2, 8);
		this.turnTimer = (float)UnityEngine.Random.Range(1, 4);
		this.animator = base.GetComponentInChildren<Animator>();
		this.baseObject = base.transform.parent.transform.parent.gameObject;
		this.dynamiteHand = CalriVel.GetChildByName(base.gameObject, "Dynamite");
		this.charBody = CalriVel.GetChildByName(this.baseObject.gameObject, "Body").transform;
		// This single instance, tilted 105 degrees about z, is repositioned and reused for every
		// throw.
		this.dynObject = (UnityEngine.Object.Instantiate(this.dynamite, this.dynamiteHand.transform.position, Quaternion.Euler(Vector3.forward * 105f)) as GameObject);
		this.prevDyn = this.dynObject.GetComponent<PreviewDynamite>();
	}

	private void Update()
	{
		if (!Singleton<LevelManager>.SharedInstance().isInLevel)
		{
			this.ThrowDynamiteHelper();
			if (this.throwDynamite)
			{
				this.ThrowDynamite();
				this.throwDynamite = false;
			}
		}
		if (this.handleDirection)
		{
			this.turnTimer -= Time.deltaTime;
			if (this.turnTimer <= 0f)
			{
				if (this.lookDir == MenuWorldCharDynamite.LookDirection.LEFT)
				{
					this.lookDir = MenuWorldCharDynamite.LookDirection.RIGHT;
				}
				else if (this.lookDir == MenuWorldCharDynamite.LookDirection.RIGHT)
				{
					this.lookDir = MenuWorldCharDynamite.LookDirection.LEFT;
				}
				// Later turns come every 3 to 5 seconds.
				this.turnTimer = (float)UnityEngine.Random.Range(3, 6);
			}
		}
		// isDynamiteActive is refreshed after the throw check, so ThrowDynamiteHelper sees the
		// value from the previous frame.
		this.isDynamiteActive = this.prevDyn.isActive;
	}

	private void LateUpdate()
	{
		// direction records the facing last applied, so the body scale is written only when
		// lookDir differs from it.
		if (this.lookDir == MenuWorldCharDynamite.LookDirection.LEFT && this.direction == 1f)
		{
			this.charBody.localScale = new Vector3(-1f, 1f, 1f);
			this.direction = -1f;
		}
		else if (this.lookDir == MenuWorldCharDynamite.LookDirection.RIGHT && this.direction == -1f)
		{
			this.charBody.localScale = new Vector3(1f, 1f, 1f);
			this.direction = 1f;
		}
	}

	private void ThrowDynamiteHelper()
	{
		this.dynamiteTimer += Time.deltaTime;
		this.throwDynamite = false;
		// No throw is triggered while the previous dynamite is still active. Later intervals are 2
		// or 3 seconds.
		if (this.dynamiteTimer > this.throwInterval && !this.isDynamiteActive)
		{
			this.throwDynamite = true;
			this.throwInterval = (float)UnityEngine.Random.Range(2, 4);
			this.dynamiteTimer = 0f;
		}
	}

	private void ThrowDynamite()
	{
		if (this.animator != null)
		{
			this.animator.SetTrigger("t_throwFar");
		}
	}

	public void CreateDynamite()
	{
		this.dynObject.transform.position = new Vector3(this.dynamiteHand.transform.position.x, this.dynamiteHand.transform.position.y, this.dynamiteHand.transform.position.z - 0.04f);
		this.dynObject.transform.rotation = Quaternion.Euler(Vector3.forward * 105f);
		if (this.baseObject != null)
		{
			// The throw value is 250 scaled by the base object's x scale and signed by direction,
			// so a character at scale 0.5 facing left throws with -125.
			this.prevDyn.Throw(250f * this.baseObject.transform.localScale.x * this.direction);
			this.dynObject.transform.localScale = this.baseObject.transform.localScale * this.dynObject.transform.localScale.x;
		}
		else
		{
			this.prevDyn.Throw(250f);
			this.dynObject.transform.localScale = Vector3.one * this.dynObject.transform.localScale.x;
		}
		// The dynamite is given the boat's water level as its start height.
		this.prevDyn.startY = this.waterSurface;
	}

	public void SetLookDirection(MenuWorldCharDynamite.LookDirection look)
	{
		// With handleDirection on, the turn timer may override this value when it next expires.
		this.lookDir = look;
	}
}
