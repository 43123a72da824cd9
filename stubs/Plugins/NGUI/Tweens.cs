// Stand-in for the NGUI plug-in (headless): tweens move their value over their duration each frame, then call their finished callbacks.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;

	[System.NonSerialized] List<EventDelegate> mOnFinished = new List<EventDelegate>();
	[System.NonSerialized] List<EventDelegate> mTemp;
	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] float mStartTime;
	[System.NonSerialized] float mLastTime;
	[System.NonSerialized] float mFactor;
	[System.NonSerialized] float mDir = 1f;
	[System.NonSerialized] bool mRealTime;

	void Start () { DoUpdate(); }

	void Update () { DoUpdate(); }

	void OnDisable () { mStarted = false; }

	// Advances by the game (or real) time passed since the last step, so a second call in one frame adds nothing.
	void DoUpdate ()
	{
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
			mLastTime = time;
			mRealTime = ignoreTimeScale;
		}
		// Switched between game and real time: go on from here on the new clock.
		if (mRealTime != ignoreTimeScale) { mStartTime += time - mLastTime; mLastTime = time; mRealTime = ignoreTimeScale; }
		if (time < mStartTime) return;
		float delta = time - Mathf.Max(mLastTime, mStartTime);
		mLastTime = time;
		mFactor += duration > 0f ? mDir * delta / duration : mDir;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.FloorToInt(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
		}

		if (style == Style.Once && (duration <= 0f || (mDir > 0f ? mFactor >= 1f : mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			mTemp = mOnFinished;
			mOnFinished = new List<EventDelegate>();
			EventDelegate.Execute(mTemp);
			// Callbacks stay for the next run, unless a callback restarted the tween with Begin.
			if (mTemp != null) foreach (EventDelegate ed in mTemp) EventDelegate.Add(mOnFinished, ed);
			mTemp = null;
		}
		else OnUpdate(Mathf.Clamp01(mFactor), false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	public void Play () { Play(true); }
	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	public void Play (bool forward)
	{
		mDir = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		DoUpdate();
	}

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	public void SetOnFinished (EventDelegate.Callback del) { mOnFinished.Clear(); EventDelegate.Add(mOnFinished, del); }
	public void AddOnFinished (EventDelegate.Callback del) { EventDelegate.Add(mOnFinished, del); }

	// Adds the tween to the object (or reuses the one there) and starts it from the beginning, forward, once.
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.mOnFinished.Clear();
		if (comp.mTemp != null) comp.mTemp.Clear();
		comp.enabled = true;
		return comp;
	}

	// A tween of no duration jumps to its end at once and stays off.
	protected void EndIfInstant ()
	{
		if (duration <= 0f) { OnUpdate(1f, true); enabled = false; }
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float f, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, f); }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float f, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float f, bool isFinished) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The UIRect on the object, else its SpriteRenderer, else the first UIRect below it.
	float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) return rect.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) return sr.color.a;
			rect = GetComponentInChildren<UIRect>();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			SpriteRenderer sr = rect == null ? GetComponent<SpriteRenderer>() : null;
			if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; return; }
			if (rect == null) rect = GetComponentInChildren<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate (float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float f, bool isFinished)
	{
		Color c = Color.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.color = c; return; }
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) sr.color = c;
	}
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;
	public Direction playDirection = Direction.Forward;

	// Plays the target's tweens of this group; Reverse turns the asked direction round.
	public void Play (bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
			if (tw.tweenGroup == tweenGroup) tw.Play(playDirection == Direction.Reverse ? !forward : forward);
	}
}
