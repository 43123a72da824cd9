/*
 * Offsets parallax layers so each lines up with its level area when the layer scrolls at the
 * CameraLandscapeFront parallax speed. Each child named "Area" plus its 1-based number, or this
 * object itself for one chosen area, is moved left and down by the part of the area's position
 * that the parallax does not cover.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateParallaxPositions : MonoBehaviour 
{
	public bool useSpecificArea = false;
	/// <summary>
	/// 1-based number of the area this object belongs to when useSpecificArea is set.
	/// </summary>
	public int specificArea;
	private List<GameObject> areas;
	private LevelBuilderWatersurface lbw;
	private ParallaxCamera parallaxCameras;
	// Use this for initialization
	void Start () 
	{
		lbw = GameObject.Find("LEVEL_Builder_Watersurface").GetComponent<LevelBuilderWatersurface>();
		parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
		
		if(!useSpecificArea)
		{
			areas = new List<GameObject>();
			
			for (int i = 0; i < lbw.areaDataArray.Length; i++) 
			{
				GameObject area = CalriVel.GetChildByName(gameObject, "Area"+(i+1));
				areas.Add(area);
			}
		}

		float width = lbw.GetAreaWidth(0);
		float offsetX = 0;
		float left = lbw.GetAreaLeft(0);
		float bottom = lbw.GetAreaBottom(0);
		float offsetY = 0;

		float parallaxSpeedX = parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").x;
		float parallaxSpeedY = parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").y;

		if(!useSpecificArea)
		{
			for (int i = 0; i < areas.Count; i++) 
			{
				GameObject go = CalriVel.GetChildByName(gameObject, "Area"+(i+1));
				width = lbw.GetAreaWidth(i);
				left = lbw.GetAreaLeft(i);
				bottom = lbw.GetAreaBottom(i);
				// For the first area the vertical offset is bottom times the parallax speed; later
				// areas use bottom times one minus the speed.
				offsetY = bottom*parallaxSpeedY;
				float area_Offset = 0;

				if(i > 0)
				{
					// offsetX holds the sum of the widths of areas 0 to i-1, the areas left of
					// area i.
					offsetX += lbw.GetAreaWidth(i-1);
					// Example with two areas 100 wide and a parallax speed x of 0.5: area 2 moves
					// left by 100 - 50 = 50.
					area_Offset = offsetX-offsetX*parallaxSpeedX;
					offsetY = lbw.GetAreaBottom(i)-lbw.GetAreaBottom(i)*parallaxSpeedY;
					
				}

				go.transform.localPosition = new Vector3(go.transform.localPosition.x - area_Offset, go.transform.localPosition.y-offsetY, 0);
			}
		}
		else
		{
			for (int i = 0; i < lbw.areaDataArray.Length; i++) 
			{
				width = lbw.GetAreaWidth(i);
				left = lbw.GetAreaLeft(i);
				bottom = lbw.GetAreaBottom(i);
				offsetY = bottom*parallaxSpeedY;
				float area_Offset = 0;

				if(i > 0)
				{
					offsetX += lbw.GetAreaWidth(i-1);
					area_Offset = offsetX-offsetX*parallaxSpeedX;
					offsetY = lbw.GetAreaBottom(i)-lbw.GetAreaBottom(i)*parallaxSpeedY;
					
				}
				
				// Stops after moving this object by the chosen area's offsets.
				if(i+1 == specificArea)
				{
					transform.localPosition = new Vector3(transform.localPosition.x - area_Offset, transform.localPosition.y-offsetY, 0);
					return;
				}
			}
		}
	}
}
