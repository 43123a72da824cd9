/*
 * Receives each NGUI touch that hits no other collider, and exposes through eventHandled whether
 * such a press is currently held down (false while down).
 */
using UnityEngine;
using System.Collections;

public class HUDEventListener : MonoBehaviour
{
	public bool isTouchOver = true;
	
	public static bool eventHandled = true;
	
	void Awake()
	{
		UICamera.fallThrough = gameObject;
	}
	
	void OnHover(bool isOver)
	{
		
	}
	
	void OnPress(bool isDown)
	{
		eventHandled = !isDown;
	}
	
	void OnClick()
	{
		// only triggered on real clicks!
	}
	
	private IEnumerator ResetEventHandler()
	{
		yield return null;
		eventHandled = true;
	}
}
