/*
 * Holds up to stickedFishArray.Length fish as children of this object, each in its own slot with
 * that slot's rotation. OnStick puts a fish into the first free slot at a random local position.
 * OnUnstickFish asks stuck fish to come loose with a given force, and a slot is freed only when
 * FishStickyBehaviour.TryToUnstickFish succeeds. stickCount tracks occupied slots for IsEmpty and
 * HasFreePoint.
 */
using UnityEngine;

public class CharacterFishStickPoint : MonoBehaviour
{
	[System.Serializable]
	private class StickData
	{
		[HideInInspector]
		public FishStickyBehaviour stickedFish;

		[HideInInspector]
		public bool free = true;

		public Vector3 offsetAngle = Vector3.zero;

		public Vector3 fishOriginalScale = Vector3.one;
	}

	[SerializeField]
	private StickData[] stickedFishArray;
	private int stickCount;

	public Vector3 offsetPositionMin = Vector3.zero;
	public Vector3 offsetPositionMax = Vector3.zero;
	/// <summary>
	/// Slot whose fish last failed to come loose. While it is set, OnUnstickFish retries only that
	/// slot; -1 means none.
	/// </summary>
	private int lastUnstickIndex = -1;


	// Public Class Methods

	public void OnStick( FishStickyBehaviour fsb )
	{
		if ( HasFreePoint() ) {
			for ( int i = 0; i < stickedFishArray.Length; i++ ) {
				if ( stickedFishArray [i].free ) {
					stickedFishArray [i].free = false;
					stickedFishArray [i].stickedFish = fsb;

					// The original local scale is kept so it can be restored on unstick. After
					// reparenting, the fish's local scale is set to its previous world scale.
					stickedFishArray [i].fishOriginalScale = fsb.transform.localScale;
					Vector3 fishLossyScale = fsb.transform.lossyScale;

					fsb.transform.parent = this.transform;
					fsb.transform.localScale = fishLossyScale;
					// A random point inside the min–max box in x and y, with z fixed at 0.
					fsb.transform.localPosition = new Vector3( Random.Range( offsetPositionMin.x, offsetPositionMax.x), Random.Range( offsetPositionMin.y, offsetPositionMax.y ), 0f );
					fsb.transform.localRotation = Quaternion.Euler( stickedFishArray [i].offsetAngle );

					stickCount++;
					break;
				}
			}
		}
	}

	public void OnUnstickFish( float force, bool unstickAll = false )
	{
		// A pending failed slot takes priority, and unstickAll is ignored while retrying it.
		if ( lastUnstickIndex > -1 ) {
			UnstickFish( force, lastUnstickIndex );
		} else {
			for ( int i = 0; i < stickedFishArray.Length; i++ ) {
				if ( !stickedFishArray [i].free ) {
					UnstickFish( force, i );
					if ( !unstickAll ) {
						break;
					}
				}
			}
		}
	}

	private void UnstickFish( float force, int index )
	{
		// On success, rotation and scale are restored and the slot is freed; the fish's parent is
		// not changed here.
		if ( stickedFishArray [index].stickedFish.TryToUnstickFish( force ) ) {
			stickedFishArray [index].stickedFish.transform.localRotation = Quaternion.identity;
			stickedFishArray [index].stickedFish.transform.localScale = stickedFishArray [index].fishOriginalScale;
			stickedFishArray [index].stickedFish = null;
			stickedFishArray [index].free = true;
			lastUnstickIndex = -1;
			stickCount--;
		} else {
			lastUnstickIndex = index;
		}
	}

	public bool IsEmpty()
	{
		return stickCount == 0;
	}

	public bool HasFreePoint()
	{
		return stickCount < stickedFishArray.Length;
	}
}
