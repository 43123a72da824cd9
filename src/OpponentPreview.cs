/*
 * Shows a previewed opponent floating at the fishing zone. It spawns a mini character as its
 * child, fades it in, steers it toward a target each frame and fires a dynamite throw animation at
 * random intervals. After LeaveArea it runs the opponent to the right, fades it out and
 * deactivates it. AssignOpponent (or Start in debug mode) builds the character, InitWaypoints
 * fills the waypoint lists that CharacterMovement reads, and setting forceActivate starts the
 * per-frame work. The alpha field is shared by AssignOpponent and both fade coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class OpponentPreview : MonoBehaviour {

	public enum PreviewCharacter
	{
		NONE,
		METALER,
		SCHOOLGIRL,
		REAPER,
		REDNECK,
		HIPHOPPER,
		MAX
	}

    [SerializeField] private OpponentPreview.PreviewCharacter previewCharacter;

    /// <summary>
    /// InitWaypoints and FindWayPoints overwrite this, turning it off when there is no zone manager
    /// or when fewer than two waypoints are in range.
    /// </summary>
    [SerializeField] private bool useWaypoints = true;
    [Header("Character prefabs")]
    private GameObject characterObject;
    [SerializeField] private GameObject waterSplash;

	[HideInInspector] public FishingZoneManager fzm;
	/// <summary>
	/// Array copy of wpList taken before SortList runs, so it keeps scene scan order, while wpList
	/// itself ends up sorted by x.
	/// </summary>
	private GameObject[] wayPoints;

    private int nextWaypoint;
    private float posX;
    List<GameObject> wpList = new List<GameObject>();

    private float timer = 1.0f;

    [Header("Movement")]
    [SerializeField] private float moveSpeed = 0.5f;
    /// <summary>
    /// True wanders between targets; false, which LeaveArea sets, chases a point five units ahead
    /// to the right.
    /// </summary>
    [SerializeField] private bool setRandomTarget = true;

    [Header("Floating")]
    [SerializeField] private float rockingSpeed = 2f;
    [SerializeField] private float rockingHeight = 1f;

    public float previewTime = 20.0f;
    private Animator animator;

    [SerializeField] private SpriteRenderer dynamiteSprite;
    
    private bool leaveArea = false;

    private bool playSplash = false;
    private bool showScore = false;
    public bool leaveFishingSpot = false;
    [SerializeField] private bool debug = false;

    private Transform myTransform;
    /// <summary>
    /// Position captured at the start of each update and read by both WaterMovement and
    /// CharacterMovement.
    /// </summary>
    private Vector3 myPosition;

    private float dt;
    
    [Header("Target")]
	[SerializeField] private Vector2 targetPosition;
	/// <summary>
	/// Seconds still to wait at a reached waypoint; it counts down only while the opponent is
	/// within 0.5 units of its target x.
	/// </summary>
	private float waypointWaitTime = 0.0f;

    [Header("Dynamit Throw")]
    [SerializeField] private float throwInterval;
    private int throwTriggerId;
    private float dynamiteTimer;

    private HUDCheckpointOpponentScore checkpoint = null;

    private OpponentWaypoint[] waypPointArray;

	/// <summary>
	/// Set from outside; on the first frame it is true, Update starts movement and the fade-in.
	/// </summary>
	public bool forceActivate = false;

	private bool activate = false;
	private bool deactivate = false;

	private Vector3 myHelperPosition;
	private bool runOpponentUpdate = false;

	private bool hasSpawned = false;

	private MenuWorldCharDynamite menuWorldCharDynamite;
	private SpriteRenderer[] opponentRenderers;
	/// <summary>
	/// Starts at 0, so a character built by AssignOpponent stays invisible until FadeInOpponent
	/// raises it.
	/// </summary>
	private float alpha = 0;


	public void SetOpponentSpawned(bool spawned){
		hasSpawned = spawned;
	}
	public bool GetOpponentSpawned(){
		return hasSpawned;
	}

    /// <summary>
    /// Scene lookups happen only here, so waypoints or a score checkpoint created later are not
    /// seen; LeaveArea allows checkpoint to be null.
    /// </summary>
    void Awake(){
        myTransform = transform;

		checkpoint = FindObjectOfType<HUDCheckpointOpponentScore>() as HUDCheckpointOpponentScore;
		waypPointArray = FindObjectsOfType<OpponentWaypoint>() as OpponentWaypoint[];

        throwTriggerId = Animator.StringToHash("t_throwFar");

		runOpponentUpdate = false;
    }

	void Start () {

		// Initial target is one unit right at the current height; any target set before Start is
		// overwritten here.
		SetTarget(new Vector2(myTransform.position.x + 1, myTransform.position.y));

		if(debug) {

			CreateCharacter(previewCharacter);
			SetCharacter(previewCharacter);
		}

		opponentRenderers = GetComponentsInChildren<SpriteRenderer>();
	}

	void Update () {

		myHelperPosition = myTransform.position;

		if (!activate && forceActivate){

			runOpponentUpdate = true;
			activate = true;

			if (gameObject.activeSelf){
				
				StartCoroutine ("FadeInOpponent");
			}
		}

		// Deactivates after leaving once the opponent is more than 3 units past
		// ScreenInfo.cameraRight and right of the camera centre; with cameraRight 10 and x 13.5
		// the gap is 3.5, so the object is disabled.
		if (activate && leaveFishingSpot && !deactivate)
		{
			if (myHelperPosition.x - ScreenInfo.cameraRight > 3)
			{
				if (myHelperPosition.x > Camera.main.transform.position.x)
				{
					deactivate = true;
					SetOpponentSpawned(false);
					gameObject.SetActive(false);
				}
			}
		}


		if (runOpponentUpdate){

			dt = Time.deltaTime;
			timer += dt;

			myPosition = myTransform.position;

			WaterMovement();
			CharacterMovement();

	        if (!leaveFishingSpot)
	        {
	            HandleThrowDynamite();
	        }
		}
	}

    /// <summary>
    /// Loads the prefab for pc from Resources, parents the instance here at local zero with the
    /// level's preview scale, then caches the animator and dynamite components from the new
    /// hierarchy.
    /// </summary>
    private void CreateCharacter(PreviewCharacter pc)
    {
        switch (pc)
        {
            case PreviewCharacter.SCHOOLGIRL:
                GameObject schoolgirlPrefab = Resources.Load("Prefabs/Player/MiniCharacters/CHAR_Schoolgirl_Mini") as GameObject;
                characterObject = GameObject.Instantiate(schoolgirlPrefab) as GameObject;
                break;
            case PreviewCharacter.METALER:
                GameObject metalerPrefab = Resources.Load("Prefabs/Player/MiniCharacters/CHAR_Metaler_Mini") as GameObject;
                characterObject = GameObject.Instantiate(metalerPrefab) as GameObject;
                break;
            case PreviewCharacter.REAPER:
                GameObject reaperPrefab = Resources.Load("Prefabs/Player/MiniCharacters/CHAR_Reaper_Mini") as GameObject;
                characterObject = GameObject.Instantiate(reaperPrefab) as GameObject;
                break;
            case PreviewCharacter.REDNECK:
                GameObject rednekPrefab = Resources.Load("Prefabs/Player/MiniCharacters/CHAR_Redneck_Mini") as GameObject;
                characterObject = GameObject.Instantiate(rednekPrefab) as GameObject;
                break;
            case PreviewCharacter.HIPHOPPER:
                GameObject hiphopperPrefab = Resources.Load("Prefabs/Player/MiniCharacters/CHAR_HipHopper_Mini") as GameObject;
                characterObject = GameObject.Instantiate(hiphopperPrefab) as GameObject;
                break;
        }

        characterObject.transform.parent = transform;
        characterObject.transform.localScale = LevelController.instance.opponentPreviewScale;
        characterObject.transform.localPosition = Vector3.zero;

        // Takes the Animator on a child named CharSprites; if several match the last one wins, and
        // if none match animator keeps its previous value.
        Animator[] animators = characterObject.transform.GetComponentsInChildren<Animator>();

        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i].gameObject.name == "CharSprites")
            {
                animator = animators[i];
            }
        }

        dynamiteSprite = CalriVel.GetChildByName(gameObject, "Dynamite").GetComponent<SpriteRenderer>();
		menuWorldCharDynamite = this.GetComponentInChildren<MenuWorldCharDynamite>();
    }

	public void SetTarget(Vector2 tg){
		targetPosition = tg;
	}

    private void CharacterMovement(){

        if (!useWaypoints)
        {
            if (setRandomTarget)
            {
                if (Mathf.Abs(myPosition.x - targetPosition.x) < 0.5f)
                {
                    // Random.Range with int arguments excludes the upper bound, so the offset is
                    // -1, 0 or 1; from x 3.2 the new target x is 2.2, 3.2 or 4.2, and a 0 is
                    // re-rolled next frame because the opponent is still within 0.5.
                    SetTarget(new Vector2(myPosition.x + UnityEngine.Random.Range(-1, 2), 0.0f));
                }
            }
            else
            {
                SetTarget(new Vector2(myPosition.x + 5, 0.0f));
            }
        }
        else
        {
            if (setRandomTarget)
            {
                if (Mathf.Abs(myPosition.x - targetPosition.x) < 0.5f)
                {
                    waypointWaitTime -= dt;

                    // After the random 0 to 4 second pause runs out, targets the next waypoint
                    // 0.25 below its position and advances the index with wrap-around.
                    if (waypointWaitTime <= 0.0f && wayPoints.Length > 0)
                    {
                        GameObject currentWaypoint = wayPoints[nextWaypoint];
                        Vector3 wpPosition = currentWaypoint.transform.position;
                        SetTarget(new Vector2(wpPosition.x, wpPosition.y - 0.25f));

                        nextWaypoint++;

                        if (nextWaypoint >= wayPoints.Length)
                        {
                            nextWaypoint = 0;
                        }

                        waypointWaitTime = UnityEngine.Random.Range(0.0f, 4.0f);
                    }
                }

            }
            else
            {
                DeletePasedByWayPoints();
                SetTarget(new Vector2(myPosition.x + 5, wpList[0].transform.position.y - 0.25f));
            }
        }

        // The raw distance is clamped to moveSpeed, so speed is the smaller of distance and
        // moveSpeed per second: with moveSpeed 0.5, a target 5 away gives 0.5 units per second and
        // one 0.2 away gives 0.2.
        float deltaX = -(myPosition.x - targetPosition.x);
        deltaX = Mathf.Clamp(deltaX, -moveSpeed, moveSpeed);

        float deltaY = -(myPosition.y - targetPosition.y);
        deltaY = Mathf.Clamp(deltaY, -moveSpeed, moveSpeed);

        // Built from myPosition, the snapshot taken before WaterMovement, so this assignment
        // replaces the position WaterMovement wrote this frame.
        transform.position = new Vector3(myPosition.x + deltaX * dt, myPosition.y + deltaY * dt, myPosition.z);
    }

    /// <summary>
    /// Adds sin(timer * rockingSpeed) * rockingHeight * Time.timeScale to the snapshot y without
    /// accumulating; with timer 1, speed 2 and height 1 the offset is about 0.91.
    /// </summary>
    private void WaterMovement(){

        float newYPos = myPosition.y + Mathf.Sin(timer * rockingSpeed) * rockingHeight * Time.timeScale;
        transform.position = new Vector3(myPosition.x, newYPos, myPosition.z);
        
    }

    private void CreateWaterSplash()
    {
        if (waterSplash != null)
        {
            GameObject splash = GameObject.Instantiate(waterSplash, transform.position + Vector3.down * 0.25f, Quaternion.Euler(-90, 0, 0)) as GameObject;
            splash.transform.parent = transform;
            Destroy(splash, 4.0f);
        }
    }

    /// <summary>
    /// The timer keeps growing while dynamite is active, so the next throw fires on the first frame
    /// it is no longer active.
    /// </summary>
    private void HandleThrowDynamite()
    {
        dynamiteTimer += dt;

        if (dynamiteTimer > throwInterval)
        {
			if(this.menuWorldCharDynamite.isDynamiteActive == false)
			{
				if(animator != null)
				{
					animator.SetTrigger(throwTriggerId);
				}
				throwInterval = UnityEngine.Random.Range(0.8f, 4.0f);
				dynamiteTimer = 0.0f;
			}

        }
    }


    /// <summary>
    /// Acts only once because of the leaveFishingSpot check: switches to the rightward run, doubles
    /// speed, shows the score unless results have started, faces right and starts the fade-out.
    /// </summary>
    public void LeaveArea()
    {
        if (leaveFishingSpot == false)
        {
            setRandomTarget = false;

            leaveFishingSpot = true;

            if(checkpoint != null && LevelController.instance.levelresultsStarted == false)
            {
                checkpoint.ShowOpponentScore();
            }

            moveSpeed *= 2.0f;

			if(this != null)
			{
				menuWorldCharDynamite.SetLookDirection(MenuWorldCharDynamite.LookDirection.RIGHT);
				menuWorldCharDynamite.handleDirection = false;
			}

			if (gameObject.activeSelf){
				StartCoroutine(FadeOutOpponent());
			}
        }
    }

    public void SetCharacter(PreviewCharacter pc)
    {
        previewCharacter = pc;

    }

    /// <summary>
    /// Builds the character for the opponent's ID, falling back to the schoolgirl for any other ID,
    /// then applies the current alpha to every renderer, including the new ones.
    /// </summary>
    public void AssignOpponent(PlayerConfig opp)
    {
        switch (opp.charID)
        {
            case CharacterConfig.CharacterID.METALER:
                CreateCharacter(PreviewCharacter.METALER);
                SetCharacter(PreviewCharacter.METALER);
                break;
            case CharacterConfig.CharacterID.SCHOOLGIRL:
                CreateCharacter(PreviewCharacter.SCHOOLGIRL);
                SetCharacter(PreviewCharacter.SCHOOLGIRL);
                break;
            case CharacterConfig.CharacterID.REAPER:
                CreateCharacter(PreviewCharacter.REAPER);
                SetCharacter(PreviewCharacter.REAPER);
                break;
            case CharacterConfig.CharacterID.REDNECK:
                CreateCharacter(PreviewCharacter.REDNECK);
                SetCharacter(PreviewCharacter.REDNECK);
                break;
            case CharacterConfig.CharacterID.HIPHOPPER:
                CreateCharacter(PreviewCharacter.HIPHOPPER);
                SetCharacter(PreviewCharacter.HIPHOPPER);
                break;
            default:
                CreateCharacter(PreviewCharacter.SCHOOLGIRL);
                SetCharacter(PreviewCharacter.SCHOOLGIRL);
                break;
        }

		opponentRenderers = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < opponentRenderers.Length; i++){
			var c = opponentRenderers[i].color;
			c.a = this.alpha;
			opponentRenderers[i].color = c;

		}
    }

    /// <summary>
    /// Searches around the zone centre using the full zone width as the radius; a zone from 10 to
    /// 30 gives centre 20 and radius 20, so waypoints with x strictly between 0 and 40 qualify.
    /// </summary>
    public void InitWaypoints()
    {
        if (fzm != null)
        {
            float fishZoneWidth = Mathf.Abs(fzm.fishingZonePosEnd - fzm.fishingZonePosStart);

            FindWayPoints(fzm.fishingZonePosStart + fishZoneWidth * 0.5f, fishZoneWidth);
        }
        else
        {
            useWaypoints = false;
        }

    }

    void FindWayPoints(float center, float radius)
    {
        wpList.Clear();

        for (int i = 0; i < waypPointArray.Length; i++)
        {
            float dist = Mathf.Abs(center - waypPointArray[i].transform.position.x);

            if (dist < radius)
            {
                wpList.Add(waypPointArray[i].gameObject);
            }
        }

        wayPoints = wpList.ToArray();

        if (wayPoints.Length > 1)
        {
            useWaypoints = true;
			SetTarget (new Vector2 (wayPoints [0].transform.position.x, wayPoints [0].transform.position.y));
        }
        else
        {
            useWaypoints = false;
        }

        SortList();
    }

    /// <summary>
    /// Removes waypoints left of the opponent, but only when more than one remained on entry.
    /// </summary>
    void DeletePasedByWayPoints()
    {
        if (wpList.Count > 1)
        {
            for (int i = 0; i < wpList.Count; i++)
            {
                Transform currentWP = wpList[i].transform;

                if (currentWP.position.x < transform.position.x)
                {
                    wpList.Remove(currentWP.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Bubble sort of wpList by ascending x, making Count passes over adjacent pairs.
    /// </summary>
    void SortList()
    {
        for (int i = 0; i < wpList.Count; i++)
        {
            for (int j = 0; j < wpList.Count - 1; j++)
            {
                if (wpList[j].transform.position.x > wpList[j + 1].transform.position.x && wpList[j] != null)
                {
                    GameObject tempGo = wpList[j + 1];
                    wpList[j + 1] = wpList[j];
                    wpList[j] = tempGo;
                }
            }
        }
    }

	/// <summary>
	/// Waits 2 seconds, lowers alpha at 2.5 per second (1 to 0 takes 0.4 seconds), waits 1 more
	/// second, then deactivates; Update's off-screen check may deactivate first, which stops this
	/// coroutine.
	/// </summary>
	IEnumerator FadeOutOpponent(){

		yield return new WaitForSeconds(2f);

		while (alpha > 0){
			alpha -= Time.deltaTime * 2.5f;
			if (alpha < 0){
				alpha = 0;
			}
			for (int i = 0; i < opponentRenderers.Length; i++){

				var c = opponentRenderers[i].color;
				c.a = this.alpha;
				opponentRenderers[i].color = c;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1f);

		deactivate = true;
		SetOpponentSpawned(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises alpha at 2.5 per second, clamped at 1, updating every cached renderer each frame.
	/// </summary>
	IEnumerator FadeInOpponent(){
		while (alpha < 1){
			alpha += Time.deltaTime * 2.5f;
			if (alpha > 1){
				alpha = 1;
			}
			for (int i = 0; i < opponentRenderers.Length; i++){

				var c = opponentRenderers[i].color;
				c.a = this.alpha;
				opponentRenderers[i].color = c;
			}
			yield return null;
		}

		yield return null;
	}


	public void ActivateOpponentPreview(bool active){
	}
    
}
