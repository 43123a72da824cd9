using UnityEngine;

/// <summary>
/// Placed on a world object; spawns a tutorial arrow in a parallax UI panel and starts its
/// countdown only once the object first comes near the screen.
/// </summary>
public class TutorialHintArrowCreator : MonoBehaviour
{
    // ------------------------------------------------
    // public vars
    // ------------------------------------------------
    public TutorialHint.HintID hintID = TutorialHint.HintID._UNKOWN;
    public Vector3 customScale = Vector3.one;
    public Vector3 arrowOffset = Vector3.zero;
    public Vector3 labelOffset = Vector3.zero;
    public bool useCustomScale = false;


    // ------------------------------------------------
    // private vars
    // ------------------------------------------------
    private GameObject tutorialArrow;
    private GameObject target;
    private Camera pCamera;
    private bool wasInsight = false;


    // ------------------------------------------------
    // ------------------------------------------------
    void Start() {

        // Disabling stops Update, which would otherwise run with no arrow.
        if (!TutorialHint.GetIsFinished(hintID))
            CreateTutorialArrow();
        else
            enabled = false;
    }


    // ------------------------------------------------
    // ------------------------------------------------
    void CreateTutorialArrow()
    {
        // create tutorialhint in UI 
        tutorialArrow = Resources.Load<GameObject>("Prefabs/Tutorial/TUTORIALHINT_Arrow");
        
        // These fields are set on the loaded prefab asset before cloning so the clone's Awake
        // already sees the hint ID and the timer setting.
        TutorialHintArrow ta = tutorialArrow.GetComponent<TutorialHintArrow>();
        ta.hintID = hintID;
        // The timer is held back until the target is on screen; see TargetBecameVisible.
        ta.startTimerOnEnable = false;

        // The clone is fetched again because ta pointed at the prefab, not the instance.
        tutorialArrow = (GameObject)Instantiate(tutorialArrow);                
        ta = tutorialArrow.GetComponent<TutorialHintArrow>();
        
        if(useCustomScale)
            ta.arrow.transform.localScale = customScale;

        // TWEENING
        // local arrow offset for tweener so no position changes with setting vars here in unity 
        ta.arrow.transform.localPosition += arrowOffset;
        // Restart the tween after the offset so the ping-pong moves around the shifted position
        // rather than the original one.
        ta.StartPositionTweener(arrowOffset.y);

        // set offset vars
        // just move since its in label already.. 
        ta.labelHint.transform.localPosition += labelOffset;


        // create panel not using StupidCreatePanel since dont want to reset the transform (scale is soo good)
        GameObject panel = new GameObject();
        panel.name = "TutorialHintPanel";
        // The panel's layer picks which parallax camera is used below, so layer and camera must
        // match.
        panel.layer = LayerMask.NameToLayer("ParallaxLandscapeFront");
        panel.transform.parent = gameObject.transform;
        panel.transform.localPosition = Vector3.zero;
        panel.AddComponent<UIPanel>();
        
        // set as child and reset transform
        tutorialArrow.transform.parent = panel.transform;
        tutorialArrow.transform.localPosition = Vector3.zero;
        // Shrinks the arrow by a factor of 60 for the parallax layer; for example a scale of 60
        // becomes 1.
        tutorialArrow.transform.localScale /= 60f; // parallax wants it somehow :/ 

        // prepare vars
        ParallaxCamera pC = Camera.main.GetComponent<ParallaxCamera>();
        // The main camera must carry a ParallaxCamera, or this throws.
        pCamera = pC.GetCamera(panel.layer);

        target = gameObject;
    }


    // ------------------------------------------------
    // ------------------------------------------------
    void TargetBecameVisible()
    {
        TutorialHintArrow ta = tutorialArrow.GetComponent<TutorialHintArrow>();
        ta.SetVisible(ta.visibleDuration);
    }


    // ------------------------------------------------
    // every frame update the tutorial-arrow positions
    // ------------------------------------------------
    void Update()
    {
        if (target != null && tutorialArrow != null)
        {
            // if target was never in sight we just stop calculating, since everrything will waaaay behind the arrow
            if (!wasInsight)
            {
                // get distance to prevent tutorialarrow setVisible(0) while target is way off screen                
                // NOTE : "its kinda hacky"... since we use the gameobject instead of the cage collider, but .. does its job                
                float distance = Mathf.Abs(target.transform.position.x - ScreenInfo.cameraCenter.x);
                // Counts as on screen when within half a screen width horizontally of the camera
                // centre; the vertical position is ignored.
                if (distance <= ScreenInfo.screenWidth / 2) {
                    // once, tell that it became visible if in screen bounds
                    TargetBecameVisible();
                    // Set after the call so the countdown starts only once.
                    wasInsight = true;
                }
            }

            // calc offset for tutoarrow
            tutorialArrow.transform.localPosition = pCamera.transform.position - Camera.main.transform.position;
        }
    }
}
