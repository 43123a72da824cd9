using UnityEngine;
using System.Collections;

/// <summary>
/// The toaster's visible shockwave: a sprite that grows from the toaster to the shock radius,
/// stays bright for the shock time and fades out while it keeps growing. The damage is the weapon's.
/// </summary>
public class ToasterShockwaveHandler : MonoBehaviour
{
	private SpriteRenderer[] spriteRenderers;

	void Awake()
	{
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		SetVisible(false);
	}

	// A wave cut short by deactivation does not show again when the object comes back.
	void OnDisable()
	{
		SetVisible(false);
	}

	public void StartWave(float maxRadius, float expandTime, float delay, float shockTime)
	{
		StopAllCoroutines();
		StartCoroutine(Wave(maxRadius, expandTime, delay, shockTime));
	}

	private IEnumerator Wave(float maxRadius, float expandTime, float delay, float shockTime)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		SetVisible(true);
		float elapsed = 0f;
		while (elapsed < expandTime)
		{
			// The sprite is one unit wide at scale 1, so the scale is the wave's diameter.
			transform.localScale = Vector3.one * (2f * maxRadius * elapsed / expandTime);
			float fade = (expandTime > shockTime) ? Mathf.Clamp01((elapsed - shockTime) / (expandTime - shockTime)) : 0f;
			SetAlpha(1f - fade);
			yield return null;
			elapsed += Time.deltaTime;
		}
		SetVisible(false);
	}

	private void SetVisible(bool visible)
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].enabled = visible;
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
