/*
 * Scales an object between a collapsed start scale and its original scale over fadeTime seconds.
 * Start records the original as endScale and zeroes Y, else X, else both in startScale; Update
 * lerps while ScaleIn or ScaleOut is active.
 */
using UnityEngine;

public class ScaleInOut : MonoBehaviour {
	
	[SerializeField] private bool zeroScaleOnStart = true;
	[SerializeField] bool scaleX;
	[SerializeField]	bool scaleY;
	[SerializeField] float fadeTime;
	
	Vector3 startScale;
	Vector3 endScale;
	
	bool isScalingIn;
	bool isScalingOut;
	float currentProgress;
	

	void Start () {
	
		startScale = transform.localScale;
		endScale = startScale;
		
		// With both scaleX and scaleY set, only Y collapses.
		if( scaleY )
		{
			startScale.y = 0.0f;
			if( zeroScaleOnStart )
			{
				transform.localScale = startScale;
			}
		}
		else if( scaleX )
		{
			startScale.x = 0.0f;
			if( zeroScaleOnStart )
			{
				transform.localScale = startScale;
			}
		}
		else
		{
			startScale.y = 0.0f;
			startScale.x = 0.0f;
			if( zeroScaleOnStart )
			{
				transform.localScale = startScale;
			}
		}
		
	}
	
	public void ScaleIn()
	{
		if( isScalingOut )
		{
			isScalingOut = false;
		}
		
		// Switching direction restarts progress at 0, so the scale jumps to the far end instead of
		// continuing from where it was.
		if( !isScalingIn )
		{
			isScalingIn = true;
			currentProgress = 0.0f;
		}
		
	}
	
	public void ScaleOut()
	{
		if( isScalingIn )
		{
			isScalingIn = false;
		}
		
		if( !isScalingOut )
		{
			isScalingOut = true;
			currentProgress = 0.0f;
		}
		
	}
	
	void Update () {
		
		if( isScalingIn )
		{
			currentProgress += Time.deltaTime;
			// Lerp clamps t to 1, so once currentProgress reaches fadeTime the scale equals
			// endScale exactly and scaling stops; e.g. fadeTime 0.5 at 60 fps takes about 30
			// frames.
			transform.localScale = Vector3.Lerp( startScale, endScale, currentProgress / fadeTime);
			if( transform.localScale == endScale )
			{
				isScalingIn = false;
			}
		}
		else if( isScalingOut )
		{
			currentProgress += Time.deltaTime;
			transform.localScale = Vector3.Lerp( endScale, startScale, currentProgress / fadeTime);
			if( transform.localScale == startScale )
			{
				isScalingOut = false;
			}
		}
		
	}
}
