/*
 * Each LateUpdate resets this camera's viewport rect to the full (0, 0, 1, 1).
 */
using UnityEngine;

public class SocialCubeCamera : MonoBehaviour 
{
	private Rect r;
	
	private void Start()
    {
		r = new Rect(0, 0, 1, 1);
	}
	
	private void LateUpdate()
    {
		GetComponent<Camera>().rect = r;
	}
}
