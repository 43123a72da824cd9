using UnityEngine;

/// <summary>
/// Provides simple lens flare, when moving the camera.
/// The component lens flare containes special weird game object combination, which point to the main camera coordinates - it was hard to move this camera.
/// This marginal script does so, the sun and meteor effect work and the game object naming are not so cryptic
/// </summary>
public class LensFlareHandler : MonoBehaviour
{

    /// <summary>
    /// is the script on the sun - meteor are allowed too
    /// </summary>
    [SerializeField]
    private bool isSun = true;

    /// <summary>
    /// current lens flare component
    /// </summary>
    LensFlare lf;

    /// <summary>
    /// contains the parallax camera clouds
    /// </summary>
    Transform parallaxCloundsBack;

    /// <summary>
    /// reference to the main camera
    /// </summary>
    Transform cameraMain;

    /// <summary>
    /// start position of the sun or meteor
    /// </summary>
    Vector3 startPos;

    /// <summary>
    /// brightness when the flare triggers
    /// </summary>
    [SerializeField]
    float targetBrightness = 2f;

    /// <summary>
    /// transform of the sun
    /// </summary>
    Transform sun;

    /// <summary>
    /// timer
    /// </summary>
    float timer = 5f;

    /// <summary>
    /// is the script triggered
    /// </summary>
    bool switchOn = true;

    /// <summary>
    /// should is the flare triggered
    /// </summary>
    bool startFlare;

    /// <summary>
    /// trigger time
    /// </summary>
    float flareTime = 1.5f;
    /// <summary>
    /// Counts up to flareTime and speeds up the brightness blend; TriggeredOff resets it to zero.
    /// </summary>
    float flareTimer;

    /// <summary>
    /// transform shortcut
    /// </summary>
    Transform myTranform;



    void Awake()
    {
        myTranform = transform;
        lf = GetComponent<LensFlare>();
        // Starts dark with a target of 0, whatever value is set in the inspector.
        lf.brightness = 0f;
        targetBrightness = 0f;
    }

    /// <summary>
    /// initializes the transform positions of the lens flare
    /// </summary>
    void Start()
    {
        parallaxCloundsBack = GameObject.FindGameObjectWithTag("CameraCloudsBack").transform;
        cameraMain = Camera.main.transform;

        startPos = myTranform.position;

        if(isSun)
        {
            // If "luminary" is not found, sun stays null and Update uses the start position
            // instead.
            GameObject sunObj = GameObject.Find("luminary");
            if (sunObj != null)
            {
                sun = sunObj.transform;
                startPos = sun.position;
            }
        }
    }

    /// <summary>
    /// Updates the position of the lens flare
    /// </summary>
    void Update()
    {
        if (lf.enabled)
        {
            if(flareTimer < flareTime)
            {
                flareTimer += Time.deltaTime;
            }
            if (startFlare)
            {
                if (isSun)
                {
                    // Follows the main camera's offset from the back cloud layer so that the flare
                    // stays on the sun.
                    float diffX = (cameraMain.position.x - parallaxCloundsBack.position.x);
                    float diffY = (cameraMain.position.y - parallaxCloundsBack.position.y);
                    myTranform.position = new Vector3(startPos.x + diffX, (sun != null ? sun.position.y : startPos.y) + diffY, myTranform.position.z);
                }
                // The blend factor grows with the timer, e.g. at 0.75 of 1.5 s it is 0.5 times
                // deltaTime, so brightness only moves a small step toward the target each frame.
                lf.brightness = Mathf.Lerp(lf.brightness, targetBrightness, flareTimer / flareTime * Time.deltaTime);
            }
            else
            {
                lf.brightness = Mathf.Lerp(lf.brightness, targetBrightness, flareTimer / flareTime * Time.deltaTime);
                // The flare turns off once it has faded below 0.1; TriggeredOn turns it back on.
                if (lf.brightness < 0.1f)
                {
                    lf.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets the brightness of the flare
    /// </summary>
    /// <param name="_bright">brightness</param>
    public void SetTargetBrightness(float _bright)
    {
        targetBrightness = _bright;
    }

    /// <summary>
    /// Turns the flare on
    /// </summary>
    public void TriggeredOn()
    {
        lf.enabled = true;
        startFlare = true;
        // Uses a fixed value of 1.3, replacing any value set earlier through SetTargetBrightness.
        targetBrightness = 1.3f;
    }

    /// <summary>
    /// Disables the lens flare
    /// </summary>
    public void TriggeredOff()
    {
        targetBrightness = 0f;
        startFlare = false;
        flareTimer = 0f;
    }

}
