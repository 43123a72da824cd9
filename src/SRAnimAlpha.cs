using UnityEngine;

/// <summary>
/// Fades the alpha of the SpriteRenderers on an object and its children. The component stays on the
/// object when the fade ends, so it can be started again.
/// </summary>
public class SRAnimAlpha : MonoBehaviour
{
	private SpriteRenderer[] spriteRenderers;
	private float duration;
	private float fromAlpha;
	private float toAlpha;
	private float elapsed;

	public static SRAnimAlpha StartAnimation(GameObject go, float duration, float fromAlpha, float toAlpha)
	{
		SRAnimAlpha anim = go.GetComponent<SRAnimAlpha>();
		if (anim == null)
		{
			anim = go.AddComponent<SRAnimAlpha>();
		}
		anim.StartAnimation(duration, fromAlpha, toAlpha);
		return anim;
	}

	public void StartAnimation(float duration, float fromAlpha, float toAlpha)
	{
		this.duration = duration;
		this.fromAlpha = fromAlpha;
		this.toAlpha = toAlpha;
		elapsed = 0f;
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		SetAlpha(fromAlpha);
		enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = (duration > 0f) ? Mathf.Clamp01(elapsed / duration) : 1f;
		SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, t));
		if (t >= 1f)
		{
			enabled = false;
		}
	}

	private void SetAlpha(float alpha)
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			Color color = spriteRenderers[i].color;
			color.a = alpha;
			spriteRenderers[i].color = color;
		}
	}
}
