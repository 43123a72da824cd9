/*
 * Drives two rows of three indicator lights, red and green, which Start finds by child name and
 * makes fully transparent. FadeInLights and FadeOutLights tween the chosen lights of one colour to
 * alpha 1 over 0.3 s or to alpha 0 over 0.5 s.
 */
using UnityEngine;

public class SignalLight : MonoBehaviour {
	public enum LightColor
	{
		GREEN,
		RED
	}

	private GameObject[] redLights;
	private GameObject[] greenLights;

	private void Start () {
		redLights = new GameObject[3];
		greenLights = new GameObject[3];
		
		redLights[0] = CalriVel.GetChildByName(this.gameObject, "RedLight1");
		redLights[0].GetComponent<UISprite>().alpha = 0.0f;
		
		redLights[1] = CalriVel.GetChildByName(this.gameObject, "RedLight2");
		redLights[1].GetComponent<UISprite>().alpha = 0.0f;

		redLights[2] = CalriVel.GetChildByName(this.gameObject, "RedLight3");
		redLights[2].GetComponent<UISprite>().alpha = 0.0f;
		
		
		greenLights[0] = CalriVel.GetChildByName(this.gameObject, "GreenLight1");
		greenLights[0].GetComponent<UISprite>().alpha = 0.0f;
		
		greenLights[1] = CalriVel.GetChildByName(this.gameObject, "GreenLight2");
		greenLights[1].GetComponent<UISprite>().alpha = 0.0f;

		greenLights[2] = CalriVel.GetChildByName(this.gameObject, "GreenLight3");
		greenLights[2].GetComponent<UISprite>().alpha = 0.0f;
	}

	/// <summary>
	/// Any colour other than RED selects the green row, and lights whose flag is false keep their
	/// current alpha; Start must have run first to fill the arrays.
	/// </summary>
	public void FadeInLights(LightColor lightColor, bool light1, bool light2, bool light3) {
		GameObject[] lightArr = null;
		float time = 0.3f; 
		
		if(lightColor == LightColor.RED) {
			lightArr = redLights;
		} else {
			lightArr = greenLights;
		}

		if(light1) {
			TweenAlpha.Begin(lightArr[0], time, 1.0f);
		}
		
		if(light2) {
			TweenAlpha.Begin(lightArr[1], time, 1.0f);
		}

		if(light3) {
			TweenAlpha.Begin(lightArr[2], time, 1.0f);
		}
	}

	/// <summary>
	/// Selects lights the same way as FadeInLights but tweens only the flagged ones to zero.
	/// </summary>
	public void FadeOutLights(LightColor lightColor, bool light1, bool light2, bool light3) {
		GameObject[] lightArr = null;
		float time = 0.5f;
		
		if(lightColor == LightColor.RED) {
			lightArr = redLights;
		} else {
			lightArr = greenLights;
		}

		if(light1) {
			TweenAlpha.Begin(lightArr[0], time, 0.0f);
		}
		
		if(light2) {
			TweenAlpha.Begin(lightArr[1], time, 0.0f);
		}
		
		if(light3) {
			TweenAlpha.Begin(lightArr[2], time, 0.0f);
		}
	}
}
