/*
 * Keeps a stack of popups under NGUI_TopPanel, last entry on top, and cross-fades between them:
 * the outgoing popup fades out while the incoming one waits that popup's fadeOutDuration before
 * fading in. While popups are shown, a darkening layer covers the scene and the enabled scene
 * colliders, button controllers, carousels and scroll boxes that FindObjectsOfType finds are
 * switched off and recorded, then restored once the stack empties. Reset must run before use
 * because it finds the panel and overlay objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : Singleton<PopupManager>
{
    private const float DARKENING_LAYER_ALPHA = 0.7f;

    /// <summary>
    /// True for 0.5s of real time after popups close or the scene overlay is removed.
    /// </summary>
    public bool isInTransition { get; private set; }
    /// <summary>
    /// Set when any fade starts and cleared by whichever fade-in or fade-out coroutine finishes
    /// first.
    /// </summary>
    public bool isInPopupTransition { get; private set; }

    /// <summary>
    /// The last entry is the popup shown and the one that receives back presses.
    /// </summary>
    private List<PopupBase> popups;
    private GameObject nguiTopPanel;
    private UISprite darkeningLayer;

    /// <summary>
    /// Holds only components this class switched off itself, so re-enabling leaves alone those that
    /// were already off.
    /// </summary>
    private List<Object> disabledComponents;

    private UISprite sceneTransitionOverlay;
    private UILabel sceneTransitionOverlayLabel;
    private string loadingString;

    private void Awake()
    {
        popups = new List<PopupBase>();
        disabledComponents = new List<Object>();
        Reset();
    }

    public void Reset()
    {
        popups.Clear();
        disabledComponents.Clear();

        // Looked up by name on every Reset, so the references come from the scene loaded when it
        // runs.
        nguiTopPanel = GameObject.Find("NGUI_TopPanel");
        if (nguiTopPanel == null)
        {
            Debug.LogError("PopupManager::Init() : nguiTopPanel == null");
        }
        else
        {
            darkeningLayer = CalriVel.GetChildByName(nguiTopPanel, "DarkeningLayer").GetComponent<UISprite>();
            darkeningLayer.enabled = false;

            sceneTransitionOverlay = CalriVel.GetChildByName(nguiTopPanel, "SceneTransitionOverlay").GetComponent<UISprite>();
            sceneTransitionOverlayLabel = sceneTransitionOverlay.gameObject.GetComponentInChildren<UILabel>();
            loadingString = galrerel.Language.Get("T_LOADING") + " 100%";
            sceneTransitionOverlayLabel.text = loadingString;
            sceneTransitionOverlay.enabled = false;
            sceneTransitionOverlayLabel.enabled = false;
        }

        isInPopupTransition = false;
    }

    public void FadeInPopup(PopupBase popup, bool destroyOldPopupOnFadeOutDone = false)
    {
        isInPopupTransition = true;

        // Records the scale the popup was placed with so PopupBase can tween back to it.
        popup.origScale = popup.transform.localScale;
        popup.transform.parent = nguiTopPanel.transform;
        popup.transform.localPosition = Vector3.zero;

        // disable buttons of new popup until BackAlert-fade-in-animation has finished
        SetPopupControllerButtonsVisible(popup, false);
        // Runs before the deactivation below, since GetComponentsInChildren without
        // includeInactive skips inactive objects.
        SetPopupButtonsEnabled(popup, false);
		// Deactivated before OnPopupsActive so FindObjectsOfType, which skips inactive objects,
		// keeps its colliders out of disabledComponents; OnFadeIn reactivates it.
		popup.gameObject.SetActive(false);

        popups.Add(popup);
        // First popup: darken the scene over 0.3s to alpha 0.7 and fade the popup in without
        // delay.
        if (popups.Count == 1)
        {
            OnPopupsActive(0.3f, DARKENING_LAYER_ALPHA);
            StartCoroutine(CoroutineFadeInPopup(popup, 0f));
        } 
        else 
        {
            // disable buttons of active popup until fade-in of new popup has finished
            PopupBase popupToFadeOut = popups[popups.Count - 2];
            SetPopupButtonsEnabled(popupToFadeOut, false);

            // Removed now so only the new popup sits above the rest; otherwise the old one stays
            // below and returns when the new one fades out with destroy.
            if (destroyOldPopupOnFadeOutDone)
            {
                popups.Remove(popupToFadeOut);
            }

            StartCoroutine(CoroutineFadeOutPopup(popupToFadeOut, destroyOldPopupOnFadeOutDone));
            // E.g. with 0.3s fades on both popups, the new one starts fading in at 0.3s and its
            // buttons come alive at 0.6s.
            StartCoroutine(CoroutineFadeInPopup(popup, popupToFadeOut.fadeOutDuration));
        }
    }

    public void FadeOutPopup(PopupBase popup, bool destroyOnFadeOutDone = true)
    {
        isInPopupTransition = true;

        PopupBase popupToFadeOut = popup;
        SetPopupButtonsEnabled(popupToFadeOut, false);

        if (destroyOnFadeOutDone)
        {
            popups.Remove(popupToFadeOut);
        }
        else
        {
            // Kept popups move to the bottom of the stack instead of being dropped, so they stay
            // registered while hidden.
            popups.Remove(popupToFadeOut);
            popups.Insert(0, popupToFadeOut);
        }

        StartCoroutine(CoroutineFadeOutPopup(popupToFadeOut, destroyOnFadeOutDone));

        // A kept popup is still counted, so another popup exists only above 1; e.g. closing the
        // top of two kept popups moves it to index 0 and fades in the other.
        if ((destroyOnFadeOutDone && popups.Count > 0) ||
            (!destroyOnFadeOutDone && popups.Count > 1))
        {
            PopupBase popupToFadeIn = popups[popups.Count - 1];
            StartCoroutine(CoroutineFadeInPopup(popupToFadeIn, popupToFadeOut.fadeOutDuration));
        }
    }

    public void SetPopupControllerButtonsVisible(PopupBase popup, bool visible)
    {
        DFLButtonController[] btnCtrls = popup.GetComponentsInChildren<DFLButtonController>();
        foreach (DFLButtonController btnCtrl in btnCtrls)
        {
            // Only controllers with handleButtonGFX have their controllerButtonGFX object toggled.
            if (btnCtrl.handleButtonGFX)
            {
                btnCtrl.controllerButtonGFX.SetActive(visible);
            }
        }
    }

    private IEnumerator CoroutineFadeInPopup(PopupBase popup, float delay)
    {
        // Delays use Time.realtimeSinceStartup, so they run on real time regardless of
        // Time.timeScale.
        float delayTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return 0;
        }

        popup.OnFadeIn();

        delayTime = Time.realtimeSinceStartup + popup.fadeInDuration;
        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return 0;
        }

        // Cleared before OnFadeInDone, so back presses are accepted as soon as the fade time has
        // passed.
        isInPopupTransition = false;

        // enable buttons of new popup
        SetPopupControllerButtonsVisible(popup, true);
        SetPopupButtonsEnabled(popup, true);

        popup.OnFadeInDone();
    }

    private IEnumerator CoroutineFadeOutPopup(PopupBase popup, bool destroyOnFadeOutDone)
    {
        SetPopupControllerButtonsVisible(popup, false);

        popup.OnFadeOut();

        float delayTime = Time.realtimeSinceStartup + popup.fadeOutDuration;
        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return 0;
        }

        popup.OnFadeOutDone(destroyOnFadeOutDone);

        isInPopupTransition = false;

        // Scene input and the darkening layer return only once the stack is empty, e.g. after the
        // last popup was closed with destroyOnFadeOutDone.
        if (popups.Count == 0)
        {
            OnPopupsInactive(0.15f);
        }
    }

    public int GetPopupsActiveCount()
    {
        return popups.Count;
    }

    // -----------------------------------------------------------------
    // used as loading screen/notification that a scene is loading
    public void ShowSceneTransitionOverlay()
    {
        sceneTransitionOverlay.enabled = true;
        sceneTransitionOverlayLabel.enabled = true;
        // Shows the overlay at full alpha with an instant, fully opaque darkening layer.
        sceneTransitionOverlay.alpha = 1f;

        OnPopupsActive(0f, 1f);
    }

    public void RemoveSceneTransitionOverlayIcon()
    {
        sceneTransitionOverlay.enabled = false;
        sceneTransitionOverlayLabel.enabled = false;
    }

    public void RemoveSceneTransitionOverlay(float fadeOutDuration)
    {
        // Only fades the darkening layer and restores scene input; the overlay sprite and label
        // are hidden by RemoveSceneTransitionOverlayIcon.
        OnPopupsInactive(fadeOutDuration);
    }
    // -----------------------------------------------------------------

    public void OnPopupsActive(float darkeningFadeInDuration, float darkeningAlpha)
    {
        DFLButtonController[] btnCtrls = FindObjectsOfType<DFLButtonController>();
        foreach (DFLButtonController btnCtrl in btnCtrls)
        {
            btnCtrl.OnPopupsActive();
        }

        DisableAllSceneButtons();

        darkeningLayer.enabled = true;
        // A tween left from OnPopupsInactive is removed so its finish callback cannot hide the
        // layer just shown.
        Destroy(darkeningLayer.GetComponent<TweenAlpha>());
        
        // A zero duration sets the alpha at once instead of starting a tween.
        if (darkeningFadeInDuration == 0f)
        {
            darkeningLayer.alpha = darkeningAlpha;
        }
        else
        {
            TweenAlpha.Begin(darkeningLayer.gameObject, darkeningFadeInDuration, darkeningAlpha);
        }
    }

    public void OnPopupsInactive(float darkeningFadeOutDuration = 0.15f)
    {
        isInTransition = true;
        StartCoroutine(CoroutineSetIsInTransitionFalse(0.5f));

        // Scene input comes back immediately, while the layer fades out and isInTransition stays
        // true for 0.5s.
        ReEnableSceneButtons();

        DFLButtonController[] btnCtrls = FindObjectsOfType<DFLButtonController>();
        foreach (DFLButtonController btnCtrl in btnCtrls)
        {
            btnCtrl.OnPopupsInactive();
        }

        // The layer is disabled and its tween removed only when this fade-out finishes.
        TweenAlpha.Begin(darkeningLayer.gameObject, darkeningFadeOutDuration, 0f).SetOnFinished(TweenFadeOutDarkeningLayerFinished);
    }
    private IEnumerator CoroutineSetIsInTransitionFalse(float delay)
    {
        float delayTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < delayTime)
        {
            yield return 0;
        }

        isInTransition = false;
    }

    private void TweenFadeOutDarkeningLayerFinished()
    {
        Destroy(darkeningLayer.GetComponent<TweenAlpha>());
        darkeningLayer.enabled = false;
    }

    private void DisableAllSceneButtons()
    {
        disabledComponents.Clear();

        BoxCollider[] boxColliders = FindObjectsOfType<BoxCollider>();
        for (int i = 0; i < boxColliders.Length; i++)
        {
            if (boxColliders[i].enabled)
            {
                boxColliders[i].enabled = false;
                disabledComponents.Add(boxColliders[i]);
            }
        }

        DFLButtonController[] btnCtrls = FindObjectsOfType<DFLButtonController>();
        for (int i = 0; i < btnCtrls.Length; i++)
        {
            if (btnCtrls[i].enabled)
            {
                btnCtrls[i].enabled = false;
                disabledComponents.Add(btnCtrls[i]);
            }
        }

        // Carousels and scroll boxes stay enabled; only their handleInput is turned off, and only
        // for enabled ones.
        CarouselController[] carousels = FindObjectsOfType<CarouselController>();
        for (int i = 0; i < carousels.Length; i++)
        {
            if (carousels[i].enabled)
            {
                carousels[i].handleInput = false;
                disabledComponents.Add(carousels[i]);
            }
        }

        ScrollBox[] scrollBoxes = FindObjectsOfType<ScrollBox>();
        for (int i = 0; i < scrollBoxes.Length; i++)
        {
            if (scrollBoxes[i].enabled)
            {
                scrollBoxes[i].handleInput = false;
                disabledComponents.Add(scrollBoxes[i]);
            }
        }
    }

    private void ReEnableSceneButtons()
    {
        // Undoes DisableAllSceneButtons by type: colliders and button controllers are re-enabled,
        // carousels and scroll boxes get handleInput back.
        for (int i = 0; i < disabledComponents.Count; i++)
        {
            Object o = disabledComponents[i];
            if (o is BoxCollider)
            {
                ((BoxCollider)o).enabled = true;
            }

            if (o is DFLButtonController)
            {
                ((DFLButtonController)o).enabled = true;
            }

            if (o is CarouselController)
            {
                ((CarouselController)o).handleInput = true;
            }

            if (o is ScrollBox)
            {
                ((ScrollBox)o).handleInput = true;
            }
        }
    }

    private void SetPopupButtonsEnabled(PopupBase popup, bool enabled)
    {
        // Unlike the scene-wide sweep, this sets every popup child regardless of its earlier
        // state, and toggles ScrollBox.enabled rather than handleInput.
        BoxCollider[] boxColliders = popup.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxColliders.Length; i++)
        {
            boxColliders[i].enabled = enabled;
        }

        DFLButtonController[] btnCtrls = popup.GetComponentsInChildren<DFLButtonController>();
        for (int i = 0; i < btnCtrls.Length; i++)
        {
            btnCtrls[i].enabled = enabled;
        }

        ScrollBox[] scrollBoxes = popup.GetComponentsInChildren<ScrollBox>();
        for (int i = 0; i < scrollBoxes.Length; i++)
        {
            scrollBoxes[i].enabled = enabled;
        }
    }

    private void Update()
    {
        if (CalriVel.BackWasPressed())
        {
            // Back presses reach only the top popup and are ignored while a popup fade is running.
            if (GetPopupsActiveCount() > 0 && !isInPopupTransition)
            {
                popups[popups.Count - 1].OnBackEvent();
            }
        }
    }
}
