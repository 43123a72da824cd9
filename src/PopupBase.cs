/*
 * Scales popups in and out with NGUI TweenScale while PopupManager sequences the calls: OnFadeIn,
 * then OnFadeInDone after fadeInDuration; OnFadeOut, then OnFadeOutDone after fadeOutDuration.
 * isReady is false from the start of either fade until OnFadeInDone, and origScale must be set
 * before OnFadeIn because the fade-in tweens back to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBase : MonoBehaviour
{

    [HideInInspector]
    public bool isReady = false;
    protected bool firstFadeInDone = false;
    [HideInInspector]
    public float fadeInDuration = 0.3f;
    [HideInInspector]
    public float fadeOutDuration = 0.3f;

    public Vector3 origScale { get; set; }

    public virtual void OnFadeIn()
    {
        isReady = false;
        
        gameObject.SetActive(true);
		
		StartCoroutine( CoroutineFadeInAnim() );
    }
	
	IEnumerator CoroutineFadeInAnim()
	{
		// Starts near zero, overshoots to 110% of origScale in 70% of fadeInDuration, then settles
		// back in the other 30%; e.g. 0.3s gives 0.21s up and 0.09s down.
		transform.localScale = Vector3.one * 0.001f;
		float fadeInDurationOne	=	fadeInDuration * 0.7f;
		float fadeInDurationTwo	=	fadeInDuration * 0.3f;
	    
        float delayTime = Time.realtimeSinceStartup + fadeInDurationOne;
        	TweenScale.Begin(gameObject, fadeInDurationOne, new Vector3(origScale.x*1.1f,origScale.y*1.1f,origScale.y*1.1f) );
	        // Waits on real time, not scaled game time, before starting the settle tween.
	        while (Time.realtimeSinceStartup < delayTime)
	        {
	            yield return 0;
	        }
	        TweenScale.Begin(gameObject, fadeInDurationTwo, origScale);
	        
	}
	
    public virtual void OnFadeOut()
    {
        isReady = false;

        TweenScale.Begin(gameObject, fadeOutDuration, Vector3.one * 0.001f);
    }

    public virtual void OnFadeInDone()
    {
        // Update NGUI stuffs
        GameObject ngui = CalriVel.GetChildByName(gameObject, "NGUILeftBottom", false);
        if (ngui)
        {
            ngui.GetComponent<UIWidget>().Update();
        }

        ngui = CalriVel.GetChildByName(gameObject, "NGUIRightBottom", false);
        if (ngui)
        {
            ngui.GetComponent<UIWidget>().Update();
        }

        isReady = true;
        firstFadeInDone = true;
    }

    public virtual void OnFadeOutDone(bool destroyOnFadeOutDone)
    {
        gameObject.SetActive(false);
        if(destroyOnFadeOutDone)
        {
            OnDestroyPopup();
        }
    }

    public virtual void OnBackEvent()
    {
        
    }
	
	protected virtual void OnDestroyPopup()
	{
		// Deactivated first because Destroy takes effect only at the end of the frame.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
