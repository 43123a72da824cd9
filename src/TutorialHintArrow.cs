/*
 * Shows a tutorial arrow sprite with a localized label, bobs the arrow with a ping-pong position
 * tween, then fades both out and destroys its own GameObject. Awake destroys hints already marked
 * finished; otherwise it finds the named child objects, styles the label, sets its text from
 * hintID and hides the elements. OnEnable decides whether to show at once, start a timed display,
 * or just activate the elements. SetVisible may mark the hint finished, shows the elements and
 * starts a coroutine that waits visibleDuration, runs one-second alpha fades and removes the
 * object.
 */
using UnityEngine;
using System.Collections;

public class TutorialHintArrow : TutorialHint {
    // ------------------------------------------------
	// vars
	// ------------------------------------------------
    public UISprite arrow { get; private set; }
    public UILabel labelHint { get; private set; }
    private GameObject elements;
    private TweenPosition tweenPos;
    private float arrowAnimRange = 20f;
    /// <summary>
    /// Seconds the hint stays fully shown before the one-second fade. SetVisible overwrites it, so
    /// after SetVisible(0) it stays 0 for later reads.
    /// </summary>
    public float visibleDuration = 5f;
    public bool startTimerOnEnable = true;
    public bool visibleOnEnable = true;
    public bool setFinishedStateOnVisible = true;


    // ------------------------------------------------
    // ------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        if (GetIsFinished())
        {
            // Disabling before Destroy keeps OnEnable from running, because Destroy only takes
            // effect at the end of the frame.
            enabled = false;
            Destroy(gameObject);
            return;
        }

        // Requires children named Elements, Arrow and LabelHint in this object's hierarchy.
        elements = CalriVel.GetChildByName(gameObject, "Elements");

        // get elements
        arrow = CalriVel.GetChildByName(gameObject, "Arrow").GetComponent<UISprite>();
        labelHint = CalriVel.GetChildByName(gameObject, "LabelHint").GetComponent<UILabel>();

        labelHint.color = GameConfig.LabelColor.TutorialArrowLabel;
        labelHint.effectColor = GameConfig.LabelColor.TutorialArrowLabelEffect;

        // set right text
        SetLabelText();

        // start invisible
        elements.SetActive(false);
    }

    // ------------------------------------------------
    // ------------------------------------------------
    void Start()
    {
        // tweener
        tweenPos = TweenPosition.Begin(arrow.gameObject, 0.5f, arrow.transform.up * arrowAnimRange); // animation-settings
        // PingPong repeats the 0.5 second move toward the arrow's up direction times
        // arrowAnimRange (20) back and forth.
        tweenPos.style = UITweener.Style.PingPong;
    }

    // ------------------------------------------------
    // ------------------------------------------------
    void OnEnable()
    {
        // Awake already disables hints that are finished at that point, so this branch runs only
        // when the hint became finished afterwards, e.g. through SetVisible followed by a disable
        // and re-enable. SetVisible(0) shows it and starts the fade with no hold time.
        if (GetIsFinished())
        {
            // if already shown, be visible immeadiately
            SetVisible(0f);
        }
        else
        {
            if (startTimerOnEnable)
                SetVisible(visibleDuration);
        }

        // Runs even when no timer was started; with startTimerOnEnable false, the elements show
        // without fading until SetVisible is called.
        if (visibleOnEnable)
            elements.SetActive(true);
    }

    // ------------------------------------------------
    // ------------------------------------------------
    public void StartPositionTweener(float offsetY)
    {
        // tweener
        tweenPos = TweenPosition.Begin(arrow.gameObject, 0.5f, new Vector3(arrow.transform.up.x, arrow.transform.up.y * arrowAnimRange + offsetY, arrow.transform.up.z)); // animation-settings
        // Only the y component is scaled and offset. For an upright arrow, with up (0,1,0) and
        // offsetY 5, the target is (0, 25, 0).
        tweenPos.style = UITweener.Style.PingPong;
    }

    // ------------------------------------------------
    // ------------------------------------------------
    public void SetVisible(float visibleDuration)
    {
        if (setFinishedStateOnVisible)
            SetIsFinished();

        elements.SetActive(true);

        this.visibleDuration = visibleDuration;
        // The coroutine reads visibleDuration before its first yield, so the assignment above must
        // come first. Each call starts another coroutine, and the first to finish destroys the
        // object.
        StartCoroutine("StartFadeOut");
    }

    // ------------------------------------------------
    // ------------------------------------------------
    IEnumerator StartFadeOut()
    {
        yield return new WaitForSeconds(visibleDuration);

        // start fading out elements
        TweenAlpha.Begin(arrow.gameObject, 1f, 0f);
        TweenAlpha.Begin(labelHint.gameObject, 1f, 0f);

        // destroy hint after fading
        yield return new WaitForSeconds(1f);
        // Waits out the one-second alpha tweens before removing the whole hint.
        Destroy(gameObject);
    }

    // ------------------------------------------------
    // ------------------------------------------------
    void SetLabelText()
    {
        // Maps hintID to a localization key; an id with no case logs an error and leaves the label
        // text as it came from the prefab.
        switch (hintID)
        {
            case TutorialHint.HintID.ARROW_CHEST:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_CHEST");
                break;
            case TutorialHint.HintID.ARROW_DYNAMITECHEST:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_DYNAMITECHEST");
                break;
            case TutorialHint.HintID.ARROW_COMBOBAR:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_COMBOBAR");
                break;
            case TutorialHint.HintID.ARROW_FISHINGZONE:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_FISHINGZONE");
                break;
            case TutorialHint.HintID.ARROW_JUMP:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_JUMP");
                break;
            case TutorialHint.HintID.ARROW_MOVE:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_MOVE");
                break;
            case TutorialHint.HintID.ARROW_OBSTACLE:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_OBSTACLE");
                break;
            case TutorialHint.HintID.ARROW_OPPONENT:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_OPPONENT");
                break;
            case TutorialHint.HintID.ARROW_OPPONENTSCORE:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_OPPONENTSCORE");
                break;
            case TutorialHint.HintID.ARROW_QUEST:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_QUEST");
                break;
            case TutorialHint.HintID.ARROW_STICKYFISH:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_STICKY");
                break;
            case TutorialHint.HintID.ARROW_SPECIAL_WEAPON:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_SPECIAL_WEAPON");
                break;
            case TutorialHint.HintID.ARROW_FROZEN_FISH:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_ICECUBES");
                break;
            case TutorialHint.HintID.ARROW_FROZEN_PLAYER:
                labelHint.text = galrerel.Language.Get("T_TUTORIAL_ARROW_FROZEN");
                break;

            default:
                Debug.LogError("TutorialHintArrow::SetLabelText() : wrong id : " + hintID); 
                break;
        }
    }
}
