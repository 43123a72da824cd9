/*
 * Pops its object up to double scale, holds it for the given seconds, then shrinks it away.
 */
using UnityEngine;
using System.Collections;

public class ExplosionInfoText : MonoBehaviour {


	public void ShowInfoText(float time = 1f){
		StartCoroutine(ShowMe(time));
	}

	IEnumerator ShowMe(float time){
		TweenScale.Begin(gameObject, 0.25f, new Vector3(2,2,2));
		yield return new WaitForSeconds(time + 0.25f);
		TweenScale.Begin(gameObject, 0.1f, Vector3.zero);
	}
}
