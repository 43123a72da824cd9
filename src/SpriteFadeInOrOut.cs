/*
 * Eases its SpriteRenderer's alpha each frame toward 1 or 0, as fadeIn chooses, with the colour
 * forced to white.
 */
using UnityEngine;

public class SpriteFadeInOrOut : MonoBehaviour
{
	private SpriteRenderer spr;
	public bool fadeIn = true;
	public float fadeSpeed = 10.0f;
	
	private float alpha = 1;
	private float targetAlpha = 1;
	
	void Awake()
	{
		spr = GetComponent <SpriteRenderer>();
	}
	
	void Update()
	{
		if(fadeIn)
			targetAlpha = 1.0f;
		else
			targetAlpha = 0.0f;

		alpha = Mathf.Lerp (alpha, targetAlpha, Time.deltaTime * fadeSpeed);
		if(spr)
			spr.color = new Color(1.0f, 1.0f, 1.0f, alpha);
	}
	
}
