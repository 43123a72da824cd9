/*
 * Makes a sprite blink at random: it stays visible for a random time between minTimeVisible and
 * maxTimeVisible, turns fully transparent for a random time between minTimeInvisible and
 * maxTimeInvisible, then its starting colour is restored and the cycle repeats.
 */
using System.Collections;
using UnityEngine;

public class Flickering : MonoBehaviour
{
	private SpriteRenderer objectSpriteRenderer;

	private Color objectColor;

	private Color objectStartColor;

	public float maxTimeVisible = 0.5f;

	public float minTimeVisible = 0.05f;

	public float minTimeInvisible = 0.01f;

	public float maxTimeInvisible = 0.1f;

	private void Start()
	{
		objectSpriteRenderer = GetComponent<SpriteRenderer>();
		objectStartColor = objectSpriteRenderer.color;
		objectColor = objectStartColor;
		StartCoroutine(Flicker());
	}

	private IEnumerator Flicker()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(minTimeVisible, maxTimeVisible));
		// Only alpha is zeroed; objectColor keeps the starting RGB.
		objectColor.a = 0f;
		objectSpriteRenderer.color = objectColor;
		yield return new WaitForSeconds(UnityEngine.Random.Range(minTimeInvisible, maxTimeInvisible));
		objectSpriteRenderer.color = objectStartColor;
		// Each cycle starts a fresh coroutine as the old one ends, so only one cycle runs at a
		// time.
		StartCoroutine(Flicker());
	}
}
