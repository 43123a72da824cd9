/*
 * Drives the level overview bar, a horizontal track with one marker per fishing zone plus a finish
 * position. A coroutine moves the opponent marker leg by leg using the level's opponent timings,
 * and tells each zone manager when the opponent arrives and leaves. FixedUpdate moves the player
 * marker from the boat's world x between zone targets, which UpdatePlayerDistanceArrow advances.
 * Coroutines are started by name so that AllowOpponentActions can stop them.
 */
using UnityEngine;
using System.Collections;

public class HUDLevelOverviewController : MonoBehaviour
{	
	[SerializeField] private GameObject zoneMarkerPrefab;
	[SerializeField] private float borderOffset;
	
	private TweenAlpha levelOverviewTweenAlpha;
	
	private float[] navXPositions;
	private Transform oppMarker; // NGUI position
	private Transform myMarker; // NGUI position
	private Transform barContainer; // NGUI position
	private int nextIndex;
	private Vector3 lastPos;
	private bool playerIsMoving;
	private float playerStartPosX;
	private float playerTargetPosX;
	private Vector3 playerCurrentPos;
	private Transform playerTransform;
	private float myMarkerStartPosX;
	private float myMarkerInitialStartPosX;
	private Vector3 leveloverviewStartPos;
	
	private GameObject warningObject;
	private UIWidget warningWidget;
	private bool warningIsActive;
	
	private GameObject opponentThumbnailObject;
	private UISprite opponentThumbnailSprite;
	
	private UISprite playerThumbnailSprite;
	
	/// <summary>
	/// True until the first FadeInOverview, which is when the player's start x is captured.
	/// </summary>
	private bool levelHasStarted = true;
	private bool opponentActionsAllowed = true;
	
	private bool barIsMovingToFinalPosition = false;
	private Vector3 barTargetPosition;

	void Awake()
	{
		int numZones = LevelController.instance.GetZoneManagerCount();
		
		// create checkpoint positions		
		navXPositions = new float[ numZones + 1 ];
		
		levelOverviewTweenAlpha = gameObject.GetComponent<TweenAlpha>();
		
		barContainer = transform.Find( "BarContainer" );
		myMarker = barContainer.Find( "NavMarker" );
		oppMarker = barContainer.Find( "OpponentMarker" ).transform;
		
		UIWidget tmpWidget = levelOverviewTweenAlpha.GetComponent<UIWidget>();
		// Starts fully transparent; the disabled TweenAlpha only plays when FadeInOverview or
		// FadeOutOverview calls it.
		tmpWidget.alpha = 0;
		
		UIWidget barWidget = barContainer.Find( "NavigationBar" ).GetComponent<UIWidget>();
		
		Transform markersContainer = barContainer.Find( "ZoneMarkerContainer" );
		
		float navDistSize = barWidget.width + borderOffset;
		
		for( int i = 0; i < numZones; i++ )
		{
			GameObject zoneMarker = (GameObject)Instantiate( zoneMarkerPrefab );
			zoneMarker.transform.parent = markersContainer;
			zoneMarker.transform.localScale = Vector3.one;
		
			// Spreads the zones evenly around zero. Example: 3 zones and a navDistSize of 400 give
			// a step of 100 and positions -100, 0 and 100.
			navXPositions[i] = (i+1 - ((numZones+1) / 2.0f))*(navDistSize / (numZones+1));

			zoneMarker.transform.localPosition = new Vector3( navXPositions[i], 0, 0 );
		}
		
		// The finish is the mirror of the opponent marker's start x, so a marker starting at -180
		// ends its last leg at 180.
		navXPositions[ navXPositions.Length -1 ] = oppMarker.localPosition.x * -1;
		
		levelOverviewTweenAlpha.enabled = false;

        lastPos = oppMarker.localPosition;

		playerTransform = LevelController.instance.boatController.transform;
		myMarkerInitialStartPosX = myMarker.localPosition.x;
		myMarkerStartPosX = myMarkerInitialStartPosX;
		leveloverviewStartPos = barContainer.localPosition;
		
		warningObject = CalriVel.GetChildByName( oppMarker.gameObject,"WarningObject");
		warningWidget = warningObject.GetComponent<UIWidget>();
		warningObject.SetActive(false);
	
		opponentThumbnailObject = CalriVel.GetChildByName( gameObject,"OpponentWonDisplay");
	}
	
	void Start()
	{
		playerTargetPosX = LevelController.instance.GetNextZoneTargetX( 0 );
		
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance(); 
		PlayerConfig opponentConfig = leagueManager.GetCurrentNPCOpponent( leagueManager.GetSelectedCup() ) ;
		opponentThumbnailSprite = opponentThumbnailObject.GetComponentInChildren<UISprite>();
		opponentThumbnailSprite.spriteName = opponentConfig.GetPlayerIcon();
		// A zero duration shrinks the won-display to nothing at once, so OpponentThumbnailScale
		// can later pop it up from zero.
		TweenScale.Begin(opponentThumbnailObject, 0, Vector3.zero);
		
		playerThumbnailSprite = CalriVel.GetChildByName( gameObject, "PlayerThumbnail" ).GetComponent<UISprite>();
		UserProfile user = Singleton<UserProfile>.SharedInstance();
		PlayerConfig playerLeagueSaveData = user.GetSaveData().playerSaveData.leaguePlayerConfig;
		playerThumbnailSprite.spriteName = playerLeagueSaveData.GetPlayerIcon();
		
		opponentThumbnailObject.SetActive(false);
	}
	
	public void TriggerOpponentMovement()
	{
		StartCoroutine("MoveOpponentArrow");
	}
	
	public void FadeInOverview()
	{
		levelOverviewTweenAlpha.delay = 0.0f;
		levelOverviewTweenAlpha.PlayForward();
		
		if(levelHasStarted) {
			playerStartPosX = playerTransform.position.x;
			levelHasStarted = false;
			playerIsMoving = true;
		}
	}
	
	private IEnumerator MoveOpponentArrow()
	{
		if(opponentActionsAllowed)
		{		
			float currentTime = 0;
			
			bool isMoving = true;
			
			// There are numZones + 1 legs: one for each zone, then one for the finish.
			for(int i = 0; i < LevelController.instance.GetZoneManagerCount() + 1; i++)
			{
				
				float distanceTime = LevelController.instance.GetOpponentTimeToNextZone(i);
				
				currentTime = 0;
				isMoving = true;
				
				while(isMoving) {
	                currentTime += Time.deltaTime;
	                // Vector3.Lerp clamps its fraction to 1, so the last frame of a leg lands
	                // exactly on the zone position even when currentTime overshoots distanceTime.
	                oppMarker.localPosition = Vector3.Lerp(lastPos, new Vector3(navXPositions[i], 5, 0), currentTime / distanceTime);

	                if(currentTime >= distanceTime) {
						isMoving = false;
		            } else {
						yield return null;
					}		
				}
				
				if(oppMarker.localPosition.x >= navXPositions[i]) {
					oppMarker.localPosition = new Vector3(navXPositions[i], 5, 0);
				}

				lastPos = oppMarker.localPosition;
				
				// On zone legs the opponent stays in the zone for its fishing time, with an
				// arrival call and a departure call to that zone's manager.
				if( i < LevelController.instance.GetZoneManagerCount() ) {
					LevelController.instance.GetFishingZoneManager( i ).OpponentArrivedInZone();
					float fishingTime = LevelController.instance.GetFishingZoneTime( i );
					yield return new WaitForSeconds( fishingTime );
					LevelController.instance.GetFishingZoneManager( i ).OpponentLeavesZone();
				
					LevelController.instance.SetRandomLevelTime();
				}
				else 
				{
					// On the final leg the player marker is pinned and opponent actions end, which
					// also stops this coroutine.
					UpdatePlayerDistanceArrow(false);
					AllowOpponentActions(false);
				}
			}
		}
		yield return null;
	}
	
	public void FadeOutOverview()
	{
		levelOverviewTweenAlpha.PlayReverse();
	}
	
	public void CancelLevelOverview()
	{
		AllowOpponentActions(false);
		FadeOutOverview();
	}
	
	public void AllowOpponentActions( bool allow )
	{
		if(opponentActionsAllowed && !allow) { // stop movement and warning when set false
			// Stopping by name only affects coroutines that were started by name, which is why
			// StartCoroutine is given strings here.
			StopCoroutine( "MoveOpponentArrow" );
			if(warningIsActive){
				StopCoroutine("WarningActive");
			}
		}
		opponentActionsAllowed = allow;
	}
	
	void FixedUpdate()
	{
		if(playerIsMoving)
		{
			playerCurrentPos = playerTransform.position;
			// Fraction of the current leg covered in world x. Example: start 0, target 100 and
			// boat at 25 give 0.25, so a marker moving from -200 to -100 sits at -175.
			float passed = (playerCurrentPos.x - playerStartPosX) / (playerTargetPosX - playerStartPosX);
			myMarker.localPosition = new Vector3(myMarkerStartPosX + ((navXPositions[nextIndex] - myMarkerStartPosX)*passed), 5,0);
			
			// Only the lower bound is held: the marker is never drawn left of where it started the
			// level.
			if(myMarker.localPosition.x < myMarkerInitialStartPosX) {
				myMarker.localPosition = new Vector3(myMarkerInitialStartPosX, 5, 0);
			}
		}
	}
	
	public void UpdatePlayerDistanceArrow(bool updateArrow)
	{
		if(updateArrow) {
			// Advancing is capped at the finish index, and the next leg starts from wherever the
			// marker currently is.
			if(nextIndex < navXPositions.Length-1) {
				nextIndex ++;
			}
			
			playerStartPosX = playerTransform.position.x;
			playerTargetPosX  = LevelController.instance.GetNextZoneTargetX(nextIndex);
			myMarkerStartPosX = myMarker.localPosition.x;
		}
		else {
			// set on last mile marker / position
			myMarkerStartPosX = navXPositions[nextIndex];
			myMarker.localPosition = new Vector3(myMarkerStartPosX, 5, 0);
		}
		playerIsMoving = updateArrow;
	}
	
	public void MoveOverview(bool opponentWonPosition = false)
	{
		if(barIsMovingToFinalPosition)
		{
			return;
		}

		if(opponentWonPosition)
		{
			// Once this final move starts, every later MoveOverview call returns early, so the bar
			// stays 264 units below its start.
			barTargetPosition = new Vector3(barContainer.localPosition.x, leveloverviewStartPos.y - 264, 0);
			barIsMovingToFinalPosition = true;
		}
		else 
		{
			barTargetPosition = leveloverviewStartPos;
		}
		
		TweenPosition.Begin( barContainer.gameObject, 0.5f, barTargetPosition );
	}
	
	public void TriggerWarningDisplay()
	{
		// don't display during tutorial
		if( Singleton<LevelManager>.SharedInstance().IsRunningLevelTutorialLevel() )
			return;
		
		warningIsActive = true;
		StartCoroutine("WarningActive");
	}
	
	private IEnumerator WarningActive()
	{
		warningObject.SetActive(true);
		// Blinks with a cycle of 0.5 s on and 0.5 s off; warningIsActive is only rechecked after a
		// full cycle, so ShowOpponentWonDisplay ends the blinking within one second.
		while(warningIsActive) {
			// fleeting warning is active
			warningWidget.alpha = 1;
			yield return new WaitForSeconds(0.5f);
			warningWidget.alpha = 0;
			yield return new WaitForSeconds(0.5f);
		}
		yield return null;
	}
	
	public void ShowOpponentWonDisplay()
	{
		warningIsActive = false;
		opponentThumbnailObject.SetActive(true);
		StartCoroutine("OpponentThumbnailScale");
	}
		
	private IEnumerator OpponentThumbnailScale()
	{
		// Pops to 1.1 over 0.4 s, settles back to 1, holds for two seconds, then shrinks to zero.
		TweenScale.Begin(opponentThumbnailObject, 0.4f, new Vector3(1.1f, 1.1f, 1));
		yield return new WaitForSeconds(0.5f);
		TweenScale.Begin(opponentThumbnailObject, 0.1f, Vector3.one);
		yield return new WaitForSeconds(2);
		TweenScale.Begin(opponentThumbnailObject, 0.5f, Vector3.zero);
	}
}
