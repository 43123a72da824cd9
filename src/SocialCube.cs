/*
 * Spins a four-sided icon cube about the Y axis and shows it through a child camera that renders
 * into a RenderTexture drawn on the RenderTarget child. Start builds the texture and wires up the
 * camera and material. It then fills the four Icon_ renderers with consecutive items and moves the
 * CubePivot children to the SocialCube layer. Whenever Update's rotation crosses another 90-degree
 * mark, the next face in turn receives the next item's sprite, so items cycle across the faces.
 * OnDestroy releases the texture.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SocialCube : MonoBehaviour 
{
	public enum RenderTextureResolution {
        VERYLOW = 64,
        LOW = 128,
        DEFAULT = 256,
        HIGH = 512,
    }

	[System.Serializable]
    public class SocialCubeItem {
        public string id;
        public string url;
        public Sprite selectedIcon;
		public Sprite unselectedIcon;
    }

	private const int CUBE_SIDE_COUNT = 4;
    [SerializeField]
    private float cubeSpeed = 1.0f;
	[SerializeField]
    private bool useUnselectedSprite = true;
    [SerializeField]
	private SocialCubeItem[] items;    
    [SerializeField]
    private RenderTextureResolution renderTextureResolution = RenderTextureResolution.DEFAULT;
    [SerializeField]
    private RenderTextureFormat renderTextureFormat = RenderTextureFormat.Default;

	private RenderTexture rt;
	private SpriteRenderer[] iconRenderers;
	private Transform cubeTransform;
    private float currentRotation;
    private int lastAngle;
    private int nextNintyDegrees;
    private int nextRendererIndex;
	private int nextIndex;
	private bool isInitialized;

	private void Start()
	{
        // The texture is square, with a side equal to the enum value (DEFAULT gives 256x256), and
        // has no depth buffer.
        rt = new RenderTexture((int)renderTextureResolution, (int)renderTextureResolution, 0);
        rt.format = renderTextureFormat;
        rt.isPowerOfTwo = true;

        rt.Create();

		Camera cam = transform.FindChild("CameraRT").GetComponent<Camera>();
		cam.targetTexture = rt;
		cam.aspect = 1f;

		transform.FindChild("RenderTarget").GetComponent<Renderer>().material.SetTexture("_MainTex", rt);

		cubeTransform = transform.GetChild(0).transform;
		
		nextIndex = 0;
        
		// Starting one past the last face makes the first IncrementItemIndex call wrap to face 0.
		nextRendererIndex = CUBE_SIDE_COUNT;
		currentRotation = 0;
		lastAngle = 0;
		
        iconRenderers = new SpriteRenderer[CUBE_SIDE_COUNT];
        for (int i = 0; i < CUBE_SIDE_COUNT; i++)
        {
            iconRenderers[i] = transform.FindChild("CubePivot/Icon_" + i.ToString()).GetComponent<SpriteRenderer>();
        }

		for (int i = 0; i <= iconRenderers.Length; i++)
		{
			UpdateIconRenderer(i);
		}

		isInitialized = true;
		
		SetCubeIconLayer();
	}
	
	private void Update()
	{
		if (isInitialized == false || items.Length == 0) { return; }

        if (currentRotation < 360)
        {
            // Frame time is clamped to 0.02 seconds, so at cubeSpeed 1 the cube turns at most 0.02
            // × 60 = 1.2 degrees per frame.
            currentRotation += cubeSpeed * Mathf.Clamp(Time.deltaTime, 0, 0.02f) * 60;
            cubeTransform.transform.rotation = Quaternion.Euler(Vector3.up * currentRotation);
            // nextNintyDegrees starts at 0, so on the first turn a swap happens once the whole
            // angle leaves 0, and again at 90, 180, 270 and 360. After that, each turn swaps at
            // 90, 180, 270 and 360.
            if ((int)currentRotation != lastAngle && currentRotation >= nextNintyDegrees)
            {
                lastAngle = (int)currentRotation;
                nextNintyDegrees += 90;
                // After the 360 mark, the next threshold goes back to 90, to match the rotation
                // being reset to 0 on the following frame.
                if (nextNintyDegrees > 360)
                {
                    nextNintyDegrees = 90;
                }

                IncrementItemIndex();
                UpdateNextIconRenderer();
            }
        }
        else
        {
            currentRotation = 0;
        }
	}

    private void OnDestroy()
    {
        if (rt != null && rt.IsCreated())
        {
            rt.Release();
        }
    }

    public static SocialCubeItem[] GetAllSocialItems()
    {
        return null;
    }

    /// <summary>
    /// Moves the target face cyclically through 0 to 3.
    /// </summary>
    private void IncrementItemIndex()
    {
        nextRendererIndex++;
        if (nextRendererIndex > iconRenderers.Length - 1)
        {
            nextRendererIndex = 0;
        }
    }

    private void UpdateNextIconRenderer()
    {
        iconRenderers[nextRendererIndex].sprite = ((useUnselectedSprite) ? GetNextItem().unselectedIcon : GetNextItem().selectedIcon);
    }
	
	/// <summary>
	/// An index at or past the renderer count is ignored without consuming an item.
	/// </summary>
	private void UpdateIconRenderer(int index)
	{
		if (index < iconRenderers.Length)
        {
            iconRenderers[index].sprite = ((useUnselectedSprite) ? GetNextItem().unselectedIcon : GetNextItem().selectedIcon);
        }
	}

    /// <summary>
    /// The index advances before it is read, so the first item returned is items[1]. With three
    /// items, Start fills faces 0 to 3 with items 1, 2, 0, 1, and the first swap gives face 0 item
    /// 2.
    /// </summary>
    private SocialCubeItem GetNextItem()
    {
		nextIndex++;
		if (items.Length == 0) { return null; }
		
		if (nextIndex > items.Length - 1) { nextIndex = 0; }
		
		return items[nextIndex];
    }

	private void SetCubeIconLayer()
	{
		Transform cubePivotTransform = CalriVel.GetChildByName(gameObject, "CubePivot").transform;
		int layer = LayerMask.NameToLayer("SocialCube");
		
		for (int i = 0; i < cubePivotTransform.childCount; i++)
		{
			cubePivotTransform.GetChild(i).gameObject.layer = layer;
		}
	}
}
