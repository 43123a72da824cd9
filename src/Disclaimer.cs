/*
 * Shows a localized disclaimer that scrolls up the screen and then hands control to the start
 * menu. Awake fills the labels, measures the panel and UI root, places the container below the
 * view and hides the logo. Start waits, fades the logo in, then calls StartDisclaimer, which
 * reveals the skip button and sets scroll. Because scroll is serialized with a default of true,
 * Update can move the text before the fade ends. Update ends the sequence through
 * DisclaimerFinished when the text has passed or the menu-return input is pressed, and
 * SkipDisclaimer does the same from the button.
 */
using UnityEngine;
using System.Collections;

public class Disclaimer : MonoBehaviour
{

    [SerializeField] private UIRoot root;
    [SerializeField] private UIWidget container;
    [SerializeField] private UILabel headline;
    [SerializeField] private UILabel text;
    [SerializeField] private UISprite logo;
    [SerializeField] private GameObject skipButton;
    [SerializeField] private Vector3 startPosition;
    [SerializeField] private Vector3 topPosition;
    [SerializeField] private float panelHeight;
    [SerializeField] private float rootHeight;
    [SerializeField] private bool scroll = true;

    private float scrollSpeed = 0.5f;
    private MenuScreenStart menuScreenStart;

    private void Awake()
    {
        skipButton.SetActive(false);

        AppInitialization.Init();

        text.text = galrerel.Language.Get("T_DISCLAIMER_DF_TEXT");
        // ResizeHeight makes text.height grow to fit the localized text, and Update uses that
        // height as the scroll distance before finishing.
        text.overflowMethod = UILabel.Overflow.ResizeHeight;

        headline.text = galrerel.Language.Get("T_DISCLAIMER_DF_HEADER");

        panelHeight = container.height;
        rootHeight = root.activeHeight;

        // Offsets by half the panel plus half the root so the panel starts fully below the visible
        // area, e.g. panelHeight 800 and rootHeight 600 put it 700 units below the root.
        startPosition = root.transform.position + Vector3.down * (panelHeight * 0.5f + rootHeight * 0.5f);
        topPosition = root.transform.position - Vector3.down * (panelHeight * 0.5f + rootHeight * 0.5f);

        container.transform.localPosition = startPosition;

        menuScreenStart = FindObjectOfType<MenuScreenStart>();

        logo.alpha = 0f;
    }

    private void Start()
    {
        StartCoroutine(FadeInLogo());
    }

    private void Update()
    {
        if (scroll)
        {
            // Speed is in world units per second, so the distance per frame stays the same
            // whatever the frame rate.
            float moveAmount = scrollSpeed * Time.deltaTime;

            // The target is a world-space height of 100 and only y changes, while the finish check
            // below reads the local position.
            container.transform.position = Vector3.MoveTowards(container.transform.position, new Vector3(container.transform.position.x, 100f, container.transform.position.z), moveAmount);
            logo.transform.position = Vector3.MoveTowards(logo.transform.position, new Vector3(logo.transform.position.x, 100f, logo.transform.position.z), moveAmount);

            // Finishes once the container's local y has climbed at least the label's resized
            // height.
            if (container.transform.localPosition.y >= text.height)
            {
                DisclaimerFinished();
            }

            var device = Singleton<DFLControllerManager>.SharedInstance().GetActiveController();
            if (DFLInputWrapper.GetMenuReturnWasPressed(device))
                DisclaimerFinished();
        }
    }

    private void DisclaimerFinished()
    {
        // Clearing scroll stops Update from moving the panel or calling this method again on later
        // frames.
        scroll = false;

        Singleton<UserProfile>.SharedInstance().disclaimerShown = true;

        headline.enabled = false;
        text.enabled = false;
        logo.enabled = false;
        StartCoroutine(DisclaimerFinishedCoroutine());
    }

    private IEnumerator DisclaimerFinishedCoroutine()
    {
        Singleton<GlobalAdManager>.SharedInstance().ShowBanner(true);
        // One frame passes between showing the banner and notifying the start menu, and another
        // before this object is deactivated.
        yield return null;
        menuScreenStart.OnDisclaimerFinished();
        yield return null;
        gameObject.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject);
    }

    public void StartDisclaimer()
    {
        skipButton.SetActive(true);
        scroll = true;
    }

    public void SkipDisclaimer()
    {
        DisclaimerFinished();
    }

    private IEnumerator FadeInLogo()
    {
        // After a half-second delay, alpha rises by 2 per second, so the logo is fully opaque
        // after about another half second.
        yield return new WaitForSeconds(0.5f);

        float alphaValue = 0f;

        while (alphaValue < 1f)
        {
            alphaValue += 2f * Time.deltaTime;
            // Clamping to exactly 1 ends the loop with the logo fully opaque rather than
            // overshooting.
            if (alphaValue > 1f)
            {
                alphaValue = 1f;
            }
            logo.alpha = alphaValue;
            yield return null;
        }

        StartDisclaimer();
    }
}
