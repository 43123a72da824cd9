/*
 * Shows a full-screen overlay with a logo fitted to the window and pauses the game while it is up,
 * with instant fades. After fade-in it pauses the level or, outside one, stops time and all audio,
 * and hides the banner ad; after fade-out it undoes this and shows the banner.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SnapViewOverlayPopup : PopupBase 
{
    private Vector2 logoPixelSize;
    private SpriteRenderer logo;
    
    public SnapViewOverlayPopup()
    {
    }

    public static SnapViewOverlayPopup Create()
    {
        GameObject _loadedGameObject;
        _loadedGameObject = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_SnapViewOverlay");
        _loadedGameObject = Instantiate<GameObject>(_loadedGameObject);
        return _loadedGameObject.GetComponent<SnapViewOverlayPopup>();
    }

    private void Awake()
    {
        fadeInDuration = 0f;
        fadeOutDuration = 0f;
        logo = CalriVel.GetChildByName(gameObject, "Logo").GetComponent<SpriteRenderer>();
        // Logo size at scale 1, times 100: bounds 5 wide at scale 0.5 gives 5 / 0.5 * 100 = 1000.
        logoPixelSize = new Vector2(logo.bounds.size.x / logo.transform.localScale.x * 100f, logo.bounds.size.y / logo.transform.localScale.y * 100f);
        // Must run after logoPixelSize is set, since the scale is computed from it.
        OnWindowSizeChanged();
    }

    public void OnWindowSizeChanged()
    {
        float single;
        // The smaller ratio keeps the whole logo on screen: 1920x1080 with a 1000x500 logo gives
        // min(1.92, 2.16) = 1.92, then 96.
        single = Mathf.Min((float)Screen.width / logoPixelSize.x, (float)Screen.height / logoPixelSize.y);
        single *= 50f;
        logo.transform.localScale = Vector3.one * single;
    }

    public override void OnFadeInDone()
    {
        base.OnFadeInDone();
        if (LevelManager.SharedInstance().isInLevel)
        {
            LevelController.instance.SetPause(true, true);
        }
        else
        {
            Time.timeScale = 0f;
            MasterAudio.PauseEverything();
        }
        GlobalAdManager.SharedInstance().HideBanner(false);
    }

    public override void OnFadeOutDone(bool destroyOnFadeOutDone)
    {
        bool popupsActiveCount;
        base.OnFadeOutDone(destroyOnFadeOutDone);
        if (LevelManager.SharedInstance().isInLevel)
        {
            // The level stays paused only while other popups are open and level results have not
            // started.
            popupsActiveCount = (PopupManager.SharedInstance().GetPopupsActiveCount() <= 0 ? false : !LevelController.instance.levelresultsStarted);
            LevelController.instance.SetPause(popupsActiveCount, true);
        }
        else
        {
            Time.timeScale = 1f;
            MasterAudio.UnpauseEverything();
        }
        GlobalAdManager.SharedInstance().ShowBanner(true);
    }
}
