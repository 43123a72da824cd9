using UnityEngine;

/// <summary>
/// Moves an object's local position to a target, overshooting a little before it settles, then
/// calls the callback and removes itself. Runs on real time, so menus move while the game is paused.
/// </summary>
public class AnimWobble : MonoBehaviour
{
	public delegate void AnimationFinished();

	// How far the move overshoots; 1.70158 overshoots by about 10 %.
	private const float OVERSHOOT = 1.70158f;

	private Vector3 startPosition;
	private Vector3 targetPosition;
	private float duration;
	private float elapsed;
	private float lastTime;
	private AnimationFinished onFinished;

	public static void StartAnimation(GameObject go, Vector3 targetPosition, float duration, AnimationFinished callback)
	{
		StartAnimation(go, targetPosition, duration, 0f, callback);
	}

	/// <summary>
	/// Replaces an animation still running on the object.
	/// </summary>
	public static void StartAnimation(GameObject go, Vector3 targetPosition, float duration, float delay = 0f, AnimationFinished callback = null)
	{
		AnimWobble running = go.GetComponent<AnimWobble>();
		if (running != null)
		{
			running.enabled = false;
			Destroy(running);
		}

		AnimWobble anim = go.AddComponent<AnimWobble>();
		anim.startPosition = go.transform.localPosition;
		anim.targetPosition = targetPosition;
		anim.duration = duration;
		// A negative elapsed time is the delay still to wait.
		anim.elapsed = -delay;
		anim.onFinished = callback;
	}

	// Also called when an inactive object becomes active, so the time it was inactive is not counted.
	void OnEnable()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		elapsed += Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		if (elapsed < 0f)
		{
			return;
		}

		if (elapsed < duration)
		{
			// Ease out with overshoot: 0 at the start, above 1 shortly before the end, 1 at the end.
			float t = elapsed / duration - 1f;
			float factor = 1f + (OVERSHOOT + 1f) * t * t * t + OVERSHOOT * t * t;
			transform.localPosition = startPosition + (targetPosition - startPosition) * factor;
			return;
		}

		transform.localPosition = targetPosition;
		enabled = false;
		Destroy(this);
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
