/*
 * Collects dead fish that touch this trigger. Trigger enter and exit both go through
 * CheckCollision. A dead, uncollected fish is collected at once, while a living fish is remembered
 * in fishColliderList as long as it overlaps. A coroutine polls that list every 0.23 seconds, so
 * fish that die while still inside are also collected. OnCollectFish credits the fish in
 * UserProfile, notifies the HUD and may roll a bonus from the parent boat's LEGENDARY_LUCK skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishCollector : MonoBehaviour 
{
	public class FishColliderData
	{
		public Collider2D collider;
		public FishController controller;
	}

	private HUDLevelInfoDisplay hudLevelInfo;
	private Transform myTransfrom;
	private List<FishColliderData> fishColliderList;

	private bool checkActive;

	private BoatConfig boatConfig;

	// Unity Methods

	private void Awake()
	{
		myTransfrom = transform;
		// The list and HUD are only set up while in a level, so fish triggers are expected only
		// then.
		if ( Singleton<LevelManager>.SharedInstance().isInLevel ) {
			fishColliderList = new List<FishColliderData>();
			hudLevelInfo = FindObjectOfType<HUDLevelInfoDisplay>();
		}
		// The parent object must carry a BoatConfig, which OnCollectFish reads.
		boatConfig = transform.parent.GetComponent<BoatConfig>();
	}

	private void OnTriggerEnter2D( Collider2D other )
	{
		CheckCollision( other, false );
	}

	private void OnTriggerExit2D( Collider2D other )
	{
		CheckCollision( other, true );
	}

	private void CheckCollision( Collider2D other, bool exit )
	{
		// Check Fish
		if ( other.CompareTag( "Fish" ) ) {
			FishColliderData colData = null;
			FishController fc = null;
			// A known collider reuses its stored controller; otherwise the controller is searched
			// for on the collider's parents.
			for ( int i = 0; i < fishColliderList.Count; i++ ) {
				if( fishColliderList[i].collider == other ) {
					colData = fishColliderList[i];
					fc = fishColliderList[i].controller;
					break;
				}
			}
			if ( fc == null ) {
				fc = other.gameObject.GetComponentInParent<FishController>();
			}

			if ( fc != null && fc.GetFishState() == FishController.State.DEAD && !fc.isCollected ) {
				OnCollectFish ( fc );
				fc.CollectFish( myTransfrom );
				if ( colData != null ) {
					fishColliderList.Remove( colData );
				}
			} else if ( exit ) {
				if ( colData != null ) {
					fishColliderList.Remove( colData );
				}
			} else if ( fc != null && colData == null ) {
				colData = new FishColliderData();
				colData.collider = other;
				colData.controller = fc;
				fishColliderList.Add( colData );
				if( !checkActive ) StartCoroutine( CheckFishCollectCoroutine() );
			}
		}
	}
	
	private IEnumerator CheckFishCollectCoroutine(){
		checkActive = true;
		// Runs until the list is empty. Each pass removes at most one collected entry before the
		// next wait. Fish that stay alive remain listed until their exit trigger removes them.
		while ( fishColliderList.Count > 0 ) {
			yield return new WaitForSeconds( 0.23f );
			FishController fc = null;
			for ( int i = 0; i < fishColliderList.Count; i++ ) {
				fc = fishColliderList[i].controller;
				if ( fc != null && fc.GetFishState() == FishController.State.DEAD && !fc.isCollected ) {
					OnCollectFish ( fc );
					fc.CollectFish( myTransfrom );
					if ( fishColliderList[i].collider != null ) {
						fishColliderList.Remove( fishColliderList[i] );
						break;
					}
				}
			}
		}
		checkActive = false;
	}

	private void OnCollectFish( FishController fc )
	{
		// Boss fish are recorded under BOSSFISH rather than under their own fishID.
		if ( !fc.CheckBossFish() ) {
			Singleton<UserProfile>.SharedInstance().AddCollectedFish( fc, fc.fishID, 1 );
		} else {
			Singleton<UserProfile>.SharedInstance().AddCollectedFish( fc, FishController.FishID.BOSSFISH, 1 );
		}

		hudLevelInfo.OnFishCollected();

		if ( boatConfig.GetIsSkillAvailable( BoatSkill.SkillID.LEGENDARY_LUCK ) ) {
			// Random.value is compared with the skill value, so a value of 0.2 gives about a 20%
			// chance. A hit adds one bonus score and marks the fish as having bonus weight.
			if ( Random.value < boatConfig.GetCurrentSkillValue( BoatSkill.SkillID.LEGENDARY_LUCK ) ) {
				Singleton<UserProfile>.SharedInstance().AddBonusScore( 1 );
				fc.HasBonusWeight( true );
			} 
		}
	}

	private void OnDestroy()
	{
		if ( fishColliderList != null ) {
			fishColliderList.Clear();
		}
		hudLevelInfo = null;
	}
}
