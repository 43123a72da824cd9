using UnityEngine;


/**
 * This class is to enable throw by dynamite button in the first tutorial level 
 */ 
public class ShowTutorialPopup : MonoBehaviour
{
    public GameObject tutorialPopupPrefab;
    /** if true enable throw dynamite and show  dynamite message */ 
    public bool isDynamitePopup;

    /// <summary>
    /// Fires only for an object named exactly "Boat".
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "Boat")
        {
            if(tutorialPopupPrefab != null)
            {
                TutorialPopup popup = TutorialPopup.Create(tutorialPopupPrefab);
                Singleton<PopupManager>.SharedInstance().FadeInPopup(popup, false);

                if(isDynamitePopup)
                {
                    FindObjectOfType<PlayerInputController>().handleThrowWeapon = true;
                    LevelController.instance.GetHUDController().FadeInDynamiteButton(0.5f);
                    LevelController.instance.GetHUDController().SetPositionJumpButton(new Vector3 (-86.0f, 268.0f, 0.0f));
                }
                
                // Destroys itself so the popup appears only once; with no prefab set, the trigger
                // stays and does nothing.
                Destroy(gameObject);
            }
        }     
    }
}
