/*
 * Triggers its parent BossZone once: when the camera collider enters, it fixes the camera, shows
 * the boss tutorial popup if it is unfinished, and spawns the boss half a second later.
 */
using UnityEngine;
using System.Collections;

public class BossZoneSpot : MonoBehaviour 
{
    private GameObject spawnObject;
    private GameObject bf;
    private Transform spawnAnchor;
    private FishController fsc;
    private FishMovement fm;
    private BossZone bz;

	void Awake ()
	{
        // Must be a direct child of the object carrying BossZone.
        bz = this.transform.parent.GetComponent<BossZone>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.name == "CamCollider")
		{
			LevelController.instance.SetFixedCam(true, false, true);

			if (!TutorialHint.GetIsFinished(TutorialHint.HintID.POPUP_BOSSFISH))
				Singleton<PopupManager>.SharedInstance().FadeInPopup(TutorialPopup.Create(TutorialHint.HintID.POPUP_BOSSFISH), false);

            StartCoroutine("SpawnBoss");
            // Removing the collider makes the trigger fire only once.
            Destroy(GetComponent<Collider2D>());
        }
	}

    IEnumerator SpawnBoss()
    {
        yield return new WaitForSeconds(0.5f);
        bz.SpawnBossFish();
    }
}
