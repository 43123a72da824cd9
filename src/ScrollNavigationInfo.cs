/*
 * Shows a scroll hint whose controller button appears only when a controller is in use. Its arrows
 * are fully opaque with a controller and at 0.7 alpha otherwise. It refreshes when enabled and
 * when the input device changes.
 */
using UnityEngine;
using galrerel;

public class ScrollNavigationInfo : MonoBehaviour
{
	GameObject controllerScrollButton;
    UISprite arrowUp;
    UISprite arrowDown;
    
	void Awake()
	{
		controllerScrollButton = CalriVel.GetChildByName(gameObject, "ControllerScrollButton");
        arrowUp = CalriVel.GetChildByName(gameObject, "ArrowUp").GetComponent<UISprite>();
        arrowDown = CalriVel.GetChildByName(gameObject, "ArrowDown").GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		UpdateGFX(); // update GFX to current input device setting
	}
	
	void UpdateGFX()
	{
		bool usingController = Singleton<DFLControllerManager>.SharedInstance().UsingController();
		controllerScrollButton.SetActive(usingController);
        
        float alpha = usingController ? 1.0f : 0.7f;
        arrowUp.alpha = alpha;
        arrowDown.alpha = alpha;
	}
	
	void OnInputDeviceChanged()
	{
		// Skips the refresh until Awake has found the child objects.
		if (controllerScrollButton != null)
		{
			UpdateGFX();
		}
	}
}
