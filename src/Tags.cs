/*
 * Tag-name constants for the sky, cloud, landscape, water and underwater cameras, so every caller
 * uses one spelling.
 */
using UnityEngine;

public class Tags 
{
    public const string CAMERA_SKY = "CameraSky";
    public const string CAMERA_CLOUDS_BACK = "CameraCloudsBack";
    public const string CAMERA_CLOUDS_FRONT = "CameraCloudsFront";
    public const string CAMERA_LANDSCAPE_BACK = "CameraLandscapeBack";
    public const string CAMERA_WATER_BACKGROUND = "CameraBackgroundWater";
    public const string CAMERA_LANDSCAPE_FRONT = "CameraLandscapeFront";
	public const string CAMERA_UNDER_WATER = "CameraUnderWater";
}
