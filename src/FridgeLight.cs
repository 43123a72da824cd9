/*
 * Makes a sprite flicker: its alpha eases toward a random target, and a new target is picked after
 * each random interval of 0.1 to 0.3 seconds.
 */
using UnityEngine;

public class FridgeLight : MonoBehaviour {

	private SpriteRenderer sprite;
	private float targetLighting;
	private float currentLighting;
	private float timer;
	private Color baseColor;

	void Start(){
		sprite = GetComponent<SpriteRenderer>();
		baseColor = sprite.color;
		SetLighting();
	}

	void Update(){
		//flicker the light by fading the sprite's alpha towards a random target
		sprite.color = new Color(baseColor.r, baseColor.g, baseColor.b, currentLighting);
		// Closes 10% of the remaining gap each frame, so the fade speed depends on the frame rate.
		currentLighting = Mathf.Lerp(currentLighting, targetLighting, 0.1f);

		timer -= Time.deltaTime;
		if(timer < 0){
			SetLighting();
			SetTimer();
		}
	}

	void SetLighting(){
		targetLighting = Random.Range(0f, 1f);
	}

	void SetTimer(){
		timer = Random.Range(0.1f, 0.3f);
	}
}
