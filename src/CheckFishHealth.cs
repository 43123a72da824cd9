/*
 * Shows or hides its own GameObject: OnSpawn activates it and OnDying deactivates it, through the
 * reference cached in Awake.
 */
using UnityEngine;

public class CheckFishHealth : MonoBehaviour
{
    private GameObject myGameObject;

    private void Awake()
    {
        myGameObject = gameObject;
    }

    public void OnSpawn()
    {
        if(myGameObject)
        {
            myGameObject.SetActive(true);
        }
    }

    public void OnDying()
    {
        if(myGameObject)
        {
            myGameObject.SetActive(false);
        }
    }
}
