using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{

    public Vector3 rootPosition;

    public ParallaxLayer[] layers;

    private float scaleFactor;
    private Camera camName;


    private Transform myTransform;

	
	void Start()
	{
		// rootPosition is the reference for motion; layers are offset from where the camera was at
		// Start.
		rootPosition = (Vector3)transform.position;
		
		if (layers == null)
			layers = new ParallaxLayer[0];
		
		foreach (ParallaxLayer layer in layers)
		{
			if (layer.camera != null)
			{
				layer.transform = layer.camera.transform;
			}
		}

		camName = this.GetComponent<Camera>();

        scaleFactor = 1.0f;

        myTransform = this.transform;

	}

    /// <summary>
    /// Resets the offset of the ParralaxLayers to the root position
    /// </summary>
	public void ResetOffsets()
	{
		rootPosition = (Vector3)myTransform.position;
		
		for (int i = 0; i < layers.Length; ++i)
		{
			if (layers[i].transform != null)
			{
				layers[i].transform.position = rootPosition;
			}
		}
	}
	
    /// <summary>
    /// Gets all cameras that are childs of the parent camera GameObject,
    /// except the parent camera GameObject itself!
    /// </summary>
	public void AutoFillSubCameras()
	{
		camName = GetComponent<Camera> ();

		Camera[] cams = GetComponentsInChildren<Camera> ();
		
		// Assumes this object has a Camera; GetComponentsInChildren includes it, so one slot fewer
		// is allocated.
		layers = new ParallaxLayer[cams.Length-1];
		
		for(int c = 0; c < layers.Length; c++)
			layers[c] = new ParallaxLayer();

		int offset = 0;
		// Once the own camera is passed, later cameras shift down one slot to fill the gap.
		for(int i = 0; i < cams.Length;i++)
		{
			if(camName != cams[i])
				layers[i-offset].camera = cams[i];
			else
				offset = 1;
		}
	}

    /// <summary>
    /// Adjustes the camera offset by the motion factor of every
    /// layer to the transforms position!
    /// </summary>
	void LateUpdate()
	{
		Vector3 motion = myTransform.position - rootPosition;
		scaleFactor = 1.0f;

		for (int i = 0; i < layers.Length; ++i)
		{
			Vector3 speed = layers[i].speed;
			// E.g. camera moved 10 in x with speed.x 0.5: layer sits 5 past root.
			Vector3 pos = rootPosition + Vector3.Scale(motion, speed);
			// Every layer needs a transform from Start, which is set only when its camera is
			// assigned.
			layers[i].transform.position = pos;
		}

	}

	public Camera GetCamera(int layerID)
	{
		int countLayers = layers.Length;
		// Matches only cameras whose culling mask is exactly that one layer; masks with several
		// layers are skipped.
		int bitLayer = 1 << layerID;
		for (int i = 0; i < countLayers; ++i)
		{
			var layer = layers [i];
			if(layer.camera.cullingMask == bitLayer)
				return layer.camera;
		}
		return null;
	}

	public Vector3 GetParallaxSpeed(string cameraTag)
	{
		for (int i = layers.Length, j = 0; j < i; ++j)
		{
			ParallaxLayer layer = layers[j];
			if (layer.camera.CompareTag(cameraTag))
				return layer.speed;
		}
		// Zero is returned when no camera has the tag, which reads as a layer that does not move.
		return Vector3.zero;
	}

}
