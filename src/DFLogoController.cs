/*
 * Keeps a child logo animator disabled and hidden from Awake until StartLogoAnimation enables it,
 * plays the LogoIntro state from its start and triggers a logo sound. StopLogoAnimation acts only
 * while the animator is enabled, and SetVisible toggles the logo object that Awake deactivated.
 */
using UnityEngine;
using System.Collections;

public class DFLogoController : MonoBehaviour
{
    private Animator gameLogoAnimator;
    
    private void Awake()
    {
        gameLogoAnimator = GetComponentInChildren<Animator>();
        gameLogoAnimator.enabled = false;
        gameLogoAnimator.gameObject.SetActive(false);
    }
    
    public void StartLogoAnimation() {
        StartCoroutine("LogoAnimationRoutine");
    }
    
    public void StopLogoAnimation() {
        if (gameLogoAnimator.enabled)
        {
            StopCoroutine("LogoAnimationRoutine");
            gameLogoAnimator.enabled = false;
        }
    }
    
    IEnumerator LogoAnimationRoutine()
    {
        gameLogoAnimator.enabled = true;
        gameLogoAnimator.Play("LogoIntro", 0, 0f);
        gameLogoAnimator.Play("LogoIntro");

        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1, null, 0f, "SFX_Logo");

        yield return null;
    }

    public void SetVisible(bool isVisible){
        gameLogoAnimator.gameObject.SetActive(isVisible);
    }
}
