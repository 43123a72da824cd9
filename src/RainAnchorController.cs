/*
 * Collects the scene's rain and surface anchor objects by name at Start, and returns either all of
 * them or only those near the camera's view. The getters need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class RainAnchorController : MonoBehaviour 
{
	private GameObject[] rainAnchors;
	private GameObject[] surfaceAnchors;
	
	// Use this for initialization
	void Start () 
	{
		rainAnchors = CalriVel.CreateGameObjectsListByName("anchorRaining");
		surfaceAnchors = CalriVel.CreateGameObjectsListByName("anchorSurface");
	}
	
	public GameObject[] GetRainAnchors()
	{
		return rainAnchors;
	}
	
	public GameObject[] GetSurfaceAnchors()
	{
		return surfaceAnchors;
	}
	
	public List<GameObject> GetCurrentRainAnchors()
	{
		List<GameObject> tmpList = new List<GameObject>();
		
		for (int i = 0; i < rainAnchors.Length ; i++)
		{
			// The kept band runs from half a screen width left of the camera's left edge to a full
			// screen width right of its right edge, both ends exclusive. Example: cameraLeft 0,
			// cameraRight 20 and screenWidth 20 keep x between -10 and 40.
			if(rainAnchors[i].transform.position.x > (ScreenInfo.cameraLeft - (ScreenInfo.screenWidth * 0.5f)))
			{
				if(rainAnchors[i].transform.position.x < (ScreenInfo.cameraRight + (ScreenInfo.screenWidth * 1.0f)))
				{
					GameObject go = rainAnchors[i];
					tmpList.Add(rainAnchors[i]);
				}
			}
		}
		
		return tmpList;
	}
	
	public List<GameObject> GetCurrentSurfaceAnchors()
	{
		List<GameObject> tmpList = new List<GameObject>();
		
		for (int i = 0; i < surfaceAnchors.Length ; i++)
		{
			if(surfaceAnchors[i].transform.position.x > (ScreenInfo.cameraLeft - (ScreenInfo.screenWidth * 0.5f)))
			{
				if(surfaceAnchors[i].transform.position.x < (ScreenInfo.cameraRight + (ScreenInfo.screenWidth * 1.0f)))
				{
					GameObject go = surfaceAnchors[i];
					tmpList.Add(surfaceAnchors[i]);
				}
			}
		}
		
		return tmpList;
	}
}
