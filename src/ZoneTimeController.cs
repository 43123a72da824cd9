/*
 * Runs the countdown clock for a fishing zone or a boss zone. StartZone fades the widget in and
 * sets the time, then StartTimer starts the hand tween and the CountTime coroutine, which uses
 * that time. Each tick waits timeInterval, subtracts elapseTime, notifies listeners, refreshes the
 * mm:ss label and starts the ticking loop in the final seconds. At zero the clock rings, tells
 * LevelController that the zone or boss zone ended, and fades out. isBossClockClone suppresses the
 * zone label, time bonus and event for boss use.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class ZoneTimeController : MonoBehaviour
{
    public delegate void TimeNotificationZone (float time);
    public static event TimeNotificationZone OnTimeNotified;

    private GameObject clock;
    private UILabel timeLabel;
    private UIWidget widget;
    private GameObject handContainer;

    private TweenAlpha tweenAlpha;
    private TweenRotation timeLimitRotation;
    private TweenPosition timeLimitPosition;
    private TweenRotation handRotation;

    private float disableClockTime = 1.5f;
    private float currentTime = 1f;
    /// <summary>
    /// Seconds waited between ticks and seconds removed per tick; both are 1 at normal speed,
    /// changed by StartFastForwardTime and reset to 1 when the timer stops.
    /// </summary>
    private float timeInterval = 1;
    private float elapseTime = 1;
    /// <summary>
    /// Replaced in Start by the ticking clip length rounded up, so the loop starts when that many
    /// seconds remain.
    /// </summary>
    private float lastSeconds = 8;
    private float fastForwardTime = 0.5f;

    private bool lastSecondsStarted = false;
    PlaySoundResult psrClockTicking;

    private bool isFastForwardTrigger = false;

    public bool isBossClockClone { get; set; }

    private float timeElapsed = 0f;

    public bool pauseZone = false;

    private GameObject timeBonus;
    private UILabel timeBonusLabel;
    public bool timeOver = false;

    /// <summary>
    /// -1 means the time bonus badge is not being timed; StartZone sets 0 when extra time is
    /// active.
    /// </summary>
    private float timeBonusTimer = -1;

    private GameObject fishingZoneLabelObj;
    private UILabel zoneLabel;

    private bool zoneEnded = false;

    private bool zoneTimeClockIsActive = false;

    private void Start()
    {
        widget = GetComponent<UIWidget>();

        clock = transform.Find("Clock").gameObject;
        handRotation = transform.Find("Clock/HandContainer").GetComponent<TweenRotation>();

        timeLabel = transform.Find("ZoneTime").GetComponent<UILabel>();

        timeBonus = CalriVel.GetChildByName(gameObject, "TimeBonus");
        timeBonusLabel = timeBonus.GetComponentInChildren<UILabel>();
        timeBonusLabel.text = galrerel.Language.Get("T_WATCHADS_TIME_PERCENTAGE") + " +" + UserProfile.SharedInstance().GetSaveData().monetarizationSaveData.interstitialTimeRewardValue + "%";
        timeBonus.SetActive(false);

        fishingZoneLabelObj = CalriVel.GetChildByName(gameObject, "FishingZoneLabel");
        zoneLabel = fishingZoneLabelObj.GetComponentInChildren<UILabel>();
        zoneLabel.text = galrerel.Language.Get("T_FISHINGZONE");
        // A zero-duration scale to 0 on x collapses the label so ShowZoneLabel can later grow it
        // open.
        TweenScale.Begin(fishingZoneLabelObj, 0f, new Vector3(0f, 1f, 1f));
        fishingZoneLabelObj.SetActive(false);

        lastSeconds = Mathf.Ceil(MasterAudio.GetVariationLength("GroupIngameSFX", "LOOP_Quest_ClockTicking"));

        widget.alpha = 0f;
        handRotation.enabled = false;

        isBossClockClone = false;
    }

    public void StartZone(float time)
    {
        if (!isBossClockClone)
        {
            if (FishingZoneManager.extraTimeActive)
            {
                timeBonusTimer = 0;
                timeBonus.SetActive(true);
                timeBonus.GetComponentInChildren<UILabel>().alpha = 1;
                timeBonus.transform.localScale = Vector3.one;

                TweenScale ts = TweenScale.Begin(timeBonus, 0.35f, new Vector3(1.1f, 1.1f, 0f));
                ts.style = UITweener.Style.PingPong;
            }
        }

        clock.transform.localRotation = Quaternion.identity;

        // The alpha tween is created on first use and replayed forward after that, matching the
        // reverse plays in DeactivateTimer and EndRinging.
        if (tweenAlpha == null)
        {
            tweenAlpha = TweenAlpha.Begin(gameObject, 0.5f, 1f);
        }
        else
        {
            tweenAlpha.PlayForward();
        }

        currentTime = time;
        isFastForwardTrigger = false;
        UpdateTimeLabel();

        zoneEnded = false;

        if (!isBossClockClone)
        {
            StartCoroutine("ShowZoneLabel");
        }

        zoneTimeClockIsActive = true;
        timeOver = false;
    }

    public void StartTimer()
    {
        // The hand sweeps once over the whole remaining time, e.g. 60 seconds for a 60-second
        // zone.
        handRotation.duration = currentTime;
        handRotation.ResetToBeginning();

        transform.localRotation = Quaternion.identity;

        handRotation.PlayForward();

        StartCoroutine("CountTime");
    }

    public void StartFastForwardTime()
    {
        lastSecondsStarted = true;
        // Spreads the remaining time over fastForwardTime: with 30 seconds left, the wait becomes
        // 0.5/30 ≈ 0.017 s per 1-second tick.
        timeInterval = fastForwardTime/currentTime;
        float t = Time.deltaTime;
        isFastForwardTrigger = true;
        // When that wait is shorter than a frame, waiting is dropped and each frame removes a
        // larger chunk instead: with deltaTime 0.02, elapseTime = 30/(0.5/0.02) = 1.2, so about 25
        // frames finish it.
        if (timeInterval < t)
        {
            timeInterval = 0;
            elapseTime = currentTime / (fastForwardTime / t);
        }
    }

    public void DeactivateTimer()
    {
        StopCoroutine("CountTime");

        if (psrClockTicking != null) psrClockTicking.ActingVariation.Stop();

        timeInterval = 1;
        elapseTime = 1;

        lastSecondsStarted = false;

        if (timeLimitRotation)
        {
            timeLimitRotation.enabled = false;
            timeLimitPosition.enabled = false;
        }

        if (tweenAlpha != null)
        {
            tweenAlpha.PlayReverse();
        }
    }

    IEnumerator CountTime()
    {
        UpdateTimeLabel();

        while (currentTime > 0)
        {
            // A zero interval means fast forward at frame rate, so it yields a single frame.
            if (timeInterval > 0)
            {
                yield return new WaitForSeconds(timeInterval);
            }
            else
            {
                yield return null;
            }

            // While pauseZone is set the loop keeps ticking and notifying but the time does not
            // fall.
            if(!pauseZone)
            {
                currentTime -= elapseTime;
            }


            // Clamps a remainder smaller than one step to zero, e.g. 0.7 left with steps of 1 ends
            // the loop on this tick rather than going negative.
            if (currentTime < elapseTime)
            {
                currentTime = 0;
            }

            if (!isBossClockClone)
            {
                OnTimeNotified(currentTime);
            }

            if (isFastForwardTrigger)
            {
                handRotation.duration = fastForwardTime;
            }

            UpdateTimeLabel();

            // lastSecondsStarted keeps the ticking loop from starting twice; StartFastForwardTime
            // also sets it, so the loop does not start after fast forward begins.
            if (currentTime < lastSeconds && !lastSecondsStarted)
            {
                lastSecondsStarted = true;
                psrClockTicking = MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + 1.0f), 1, null, 0, "LOOP_Quest_ClockTicking");
            }

            if (!isBossClockClone)
            {
                if (FishingZoneManager.extraTimeActive && timeBonusTimer != -1)
                {
                    // Counts the badge's visible time in seconds of waiting; at 5 it fades out and
                    // stops being timed. During fast forward the interval is small or 0, so this
                    // count grows slowly or not at all.
                    timeBonusTimer += timeInterval;
                    if (timeBonusTimer >= 5)
                    {
                        TweenAlpha.Begin(timeBonus, 1, 0);
                        timeBonusTimer = -1;
                    }
                }
            }
        }

        currentTime = 0;
        UpdateTimeLabel();

        timeInterval = 1;
        elapseTime = 1;

        lastSecondsStarted = false;

        StartRinging();  

        if (psrClockTicking != null) psrClockTicking.ActingVariation.Stop();

        MasterAudio.PlaySound3DAtVector3("GroupIngameSFX", new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + 1.0f), 1, null, 0, "SFX_Quest_ClockTimeUp");

        // A boss clock instead sets timeOver, ends the boss zone and drops its boss flag.
        if (!isBossClockClone) LevelController.instance.ZoneTimeFinished();
        else
        {
            timeOver = true;
            LevelController.instance.GetBossZone().EndBossZone();

            isBossClockClone = false;
        }

        yield return new WaitForSeconds(disableClockTime);
        EndRinging();
    }

    //=========================
    // Clock Text
    //=========================
    private void UpdateTimeLabel()
    {
        // Splits the seconds into minutes and seconds by reducing currentTime and adding the
        // minutes back: 75.4 gives 1 and 15, so the label reads 01:15 and currentTime returns to
        // 75.4.
        int diviser = (int)(currentTime / 60);
        currentTime -= (diviser * 60);

        string time = string.Empty;
        ConvertToTwoDigitsString(diviser, ref time);
        time += ":";
        ConvertToTwoDigitsString((int)currentTime, ref time);
        currentTime += (diviser * 60);

        timeLabel.text = time;
    }

    /// <summary>
    /// Appends two digits: 0 gives 00, 7 gives 07, 42 gives 42; values over 99 append all their
    /// digits.
    /// </summary>
    private void ConvertToTwoDigitsString(int time, ref string timeDigits)
    {
        if (time == 0)
        {
            timeDigits += "00";
        }
        else if (time <= 9)
        {
            timeDigits += "0" + time;
        }
        else
        {
            timeDigits += "" + time;
        }
    }

    //=========================
    // Ringing (Animations)
    //=========================
    private void StartRinging()
    {
        // The shaking tweens are built on the first ring and only re-enabled after that; they
        // swing ±8 degrees and ±4 units on x in 0.05 s loops.
        if (timeLimitRotation == null)
        {
            timeLimitRotation = UITweener.Begin<TweenRotation>(clock, 0.05f);
            timeLimitRotation.from = new Vector3(0, 0, -8);
            timeLimitRotation.to = new Vector3(0, 0, 8);
            timeLimitRotation.style = UITweener.Style.Loop;
            timeLimitRotation.ignoreTimeScale = false;
            timeLimitRotation.PlayForward();

            timeLimitPosition = UITweener.Begin<TweenPosition>(clock, 0.05f);
            timeLimitPosition.from = new Vector3(-4f, clock.transform.localPosition.y, 0);
            timeLimitPosition.to = new Vector3(4f, clock.transform.localPosition.y, 0);
            timeLimitPosition.style = UITweener.Style.Loop;
            timeLimitPosition.ignoreTimeScale = false;
            timeLimitPosition.PlayForward();
        }
        else
        {
            timeLimitRotation.enabled = true;
            timeLimitPosition.enabled = true;
        }

        if (!isBossClockClone)
        {
            zoneEnded = true;
            StartCoroutine("ShowZoneLabel");
        }
    }

    private void EndRinging()
    {
        if (timeLimitRotation)
        {
            timeLimitRotation.enabled = false;
            timeLimitPosition.enabled = false;
            tweenAlpha.PlayReverse();
        }

        isBossClockClone = false;
        
        StartCoroutine(WaitForClockFadeOut());
    }

    IEnumerator WaitForClockFadeOut()
    {
        // After a one-second wait the clock reports not running and currentTime goes back to its
        // start value of 1.
        yield return new WaitForSeconds(1);
        zoneTimeClockIsActive = false;
        currentTime = 1f;
    }

    public float GetCurrentTime()
    {
        return currentTime;
    }

    //=========================
    // Zone Label
    //=========================
    private IEnumerator ShowZoneLabel()
    {
        fishingZoneLabelObj.SetActive(true);

        if (zoneEnded)
        {
            zoneLabel.text = galrerel.Language.Get("T_TIME_UP");
        }
        else
        {
            zoneLabel.text = galrerel.Language.Get("T_FISHINGZONE");
        }

        // Snaps the label flat, opens it over 0.25 s, holds 2 s, then closes it over 0.1 s before
        // hiding it.
        TweenScale.Begin(fishingZoneLabelObj, 0f, new Vector3(0f, 1f, 1f));
        TweenScale.Begin(fishingZoneLabelObj, 0.25f, new Vector3(1f, fishingZoneLabelObj.transform.localScale.y, 1f));

        yield return new WaitForSeconds(2f);

        TweenScale.Begin(fishingZoneLabelObj, 0.1f, new Vector3(0f, fishingZoneLabelObj.transform.localScale.y, 1f));

        yield return new WaitForSeconds(0.1f);

        fishingZoneLabelObj.SetActive(false);
    }

    public void HideEverything()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public bool GetZoneTimeRunning()
    {
        return zoneTimeClockIsActive;
    }
}
