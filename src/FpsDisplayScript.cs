using UnityEngine;

public class FpsDisplayScript : MonoBehaviour 
{
    public float updateInterval = 0.5f;
    private float accum   = 0; // FPS accumulated over the interval
    private int   frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    public UILabel fpsLabel;
 
    void Awake()
    {
        // Starts inactive, so Start and Update run only after something activates it.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
        fpsLabel = GetComponent<UILabel>();
    }
 
    void Update()
    { 
        timeleft -= Time.deltaTime;
        // Sums per-frame fps scaled by timeScale, so a zero timeScale shows 0.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
     
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // Averages over the interval. 30 frames summing 1800 shows 60.
            int roundResult = Mathf.RoundToInt(accum/(float)frames);
            fpsLabel.text = roundResult.ToString();
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
