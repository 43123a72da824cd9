using UnityEngine;

public class TutorialLootObject : MonoBehaviour
{
    // ------------------------------------------------
    // public vars
    // ------------------------------------------------
    public GameObject tutorialPopupPrefab;


    // ------------------------------------------------
    // ------------------------------------------------
    void OnTriggerEnter2D(Collider2D other)
    {
        // Matches the colliding object by its name, so only an object named exactly "Boat" opens
        // the popup.
        if (other.name == "Boat")
        {
            // Without a prefab nothing happens, and the trigger stays active for later hits.
            if (tutorialPopupPrefab != null)
            {
                // create tutorial popup
                TutorialPopup tPopup = TutorialPopup.Create(tutorialPopupPrefab);

                // show it and dim lake
                Singleton<PopupManager>.SharedInstance().FadeInPopup(tPopup, false);

                // show inventory
                LevelController.instance.GetHUDController().FadeInInventory(0.5f);

                // disable fixed camera in lake area
                LevelController.instance.SetFixedCam(false, false, false);

                // only show once
                Destroy(this);
            }
        }
    }

}
