/*
 * A trigger at one edge of a fishing zone, working with the FishingZoneManager on its parent. When
 * the boat enters or leaves while no boss zone or zone clock is active, a start spot that finds no
 * fishing zone in progress does four things: it registers the zone with LevelController (using the
 * manager's fishing time, or 10 without a manager), starts the zone, and stops being a start spot.
 * On entering, the manager is then told the player is inside. On leaving, it is told the player
 * left, unless the zone is active.
 */
using UnityEngine;

public class FishingSpot : MonoBehaviour
{
	private bool fishingSpotStarted;

	private FishingSpotGizmo fishingSpotGizmo;

	private FishingZoneManager zoneManager;

	private Transform cameraTransform;

	private BoatController boatController;

	public bool fishingStartSpot = true;

	private void Start()
	{
		// Both branches fetch the same parent manager; only a start spot also caches the camera
		// transform.
		this.fishingSpotGizmo = base.transform.parent.GetComponent<FishingSpotGizmo>();
		if (this.fishingStartSpot)
		{
			this.zoneManager = base.transform.parent.GetComponent<FishingZoneManager>();
			this.cameraTransform = UnityEngine.Camera.main.transform;
		}
		else
		{
			this.zoneManager = base.transform.parent.GetComponent<FishingZoneManager>();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Boat") && !LevelController.instance.GetBossZoneActive() && !LevelController.instance.GetZoneTimeClockIsActive())
		{
			if (!LevelController.instance.GetIsInFishingZone() && this.fishingStartSpot)
			{
				if (this.zoneManager)
				{
					LevelController.instance.SetFishingZone(this.zoneManager, true, this.zoneManager.GetFishingTime());
				}
				else
				{
					// zoneManager is null on this branch, so zoneManager.OnZoneStart below is
					// skipped.
					LevelController.instance.SetFishingZone(this.zoneManager, true, 10);
				}
				if (this.zoneManager)
				{
					this.zoneManager.OnZoneStart();
				}
				// Clearing fishingStartSpot makes zone setup happen once per spot, and
				// GetFishingSpotStart reports this flag.
				this.fishingStartSpot = false;
			}
			if (this.zoneManager)
			{
				this.zoneManager.PlayerEntersZone();
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Boat") && !LevelController.instance.GetBossZoneActive() && !LevelController.instance.GetZoneTimeClockIsActive())
		{
			// The exit path repeats the start logic, so a start spot whose entry was blocked by a
			// boss zone or zone clock can still start the zone when the boat leaves.
			if (!LevelController.instance.GetIsInFishingZone() && this.fishingStartSpot)
			{
				if (this.zoneManager)
				{
					LevelController.instance.SetFishingZone(this.zoneManager, true, this.zoneManager.GetFishingTime());
				}
				else
				{
					LevelController.instance.SetFishingZone(this.zoneManager, true, 10);
				}
				if (this.zoneManager)
				{
					this.zoneManager.OnZoneStart();
				}
				this.fishingStartSpot = false;
			}
			// PlayerLeavesZone is skipped while the zone is active.
			if (this.zoneManager && !this.zoneManager.isZoneActive)
			{
				this.zoneManager.PlayerLeavesZone();
			}
		}
	}

	public bool GetFishingSpotStart()
	{
		return this.fishingStartSpot;
	}
}
