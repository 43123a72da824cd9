/*
 * Generates the scenery of a water level from a row of areas and dresses that scenery when the
 * level starts. Each area sits to the right of the one before it, and one step lower. Build first
 * checks every area width. It then instantiates a fresh base hierarchy and fills each area with
 * water backgrounds, ground tiles, colliders, parallax tiles, horizon, sunset, landscape objects,
 * precipitation anchors and an end marker. Awake finds that hierarchy by name and places the
 * camera. It then recolors sprites and particles, tunes or removes effects, adds clouds, stars,
 * luminary and special FX, and shifts the parallax layers of each area. Area geometry is
 * recomputed from areaDataArray on every call, while a few fields carry running positions and
 * widths between the per-area steps and from Build to level start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// World layout: area 0 starts at origin, each area's left edge is the sum of the widths before it,
/// and its bottom is lowered by the heights of the areas before it. Children are located by fixed
/// names such as "Area1", "WATER_Graphics" or "2 - 2 - LandscapeBack", so renaming prefab children
/// breaks both Build and Awake.
/// </summary>
public class LevelBuilderWatersurface : MonoBehaviour
{
	private const float UNIT_SIZE = 100f;
	private const float CAM_WIDTH = 14f;
	/// <summary>
	/// Build and Awake add the literal 14 to area 0's left edge to place the camera, the same
	/// amount as this constant.
	/// </summary>
	private const float CAM_START_OFFSET_X = 14f;
	/// <summary>
	/// Build rejects any area whose width is not a multiple of this value. The water, ground and
	/// parallax tile loops step by the literal 5 for the same reason.
	/// </summary>
	private const float GROUND_TILE_WIDTH = 5f;

	[SerializeField]
	[Header("BASIC STRUCTURE -----------------------------------------------------------------------------")]
	public AreaData[] areaDataArray;

	[Header("***WATER PREFAB***")]
	[Header("WATER OBJECTS -------------------------------------------------------------------------------")]
	[Space(2f)]
	public UnityEngine.GameObject waterBgGfx;

	/// <summary>
	/// A random entry is instantiated on full-width water tiles when overlays are enabled and the
	/// overlayChance roll passes.
	/// </summary>
	public UnityEngine.GameObject[] waterBgOverlays;

	/// <summary>
	/// Added to the sorting order of the water background sprites, their wave and surface
	/// particles, and the ground tiles, so the whole water group can be moved in draw order
	/// together.
	/// </summary>
	public int waterBgSortingModifier;

	/// <summary>
	/// When set, each water tile gets an extra flattened, flipped background copy without FX, and
	/// the main tile's wave and surface particles are shrunk and raised slightly.
	/// </summary>
	public bool useSecondWaterBg;

	[Header("***WATER GROUND***")]
	[Space(2f)]
	public Sprite[] waterGroundTiles;

	public Sprite waterGroundFillTile;

	/// <summary>
	/// When set, runs of parallax ground tiles are broken by copies of waterGroundParallaxEmpty at
	/// random intervals.
	/// </summary>
	public bool useEmptyParallaxTiles;

	public UnityEngine.GameObject[] waterGroundParallaxTiles;

	public UnityEngine.GameObject waterGroundParallaxEmpty;

	[Header("***WATER WAVES***")]
	[Space(2f)]
	public Material waveMaterialFlat;

	public Material waveMaterialPeak;

	[Header("HORIZON -------------------------------------------------------------------------------------")]
	[Space(4f)]
	public Sprite[] horizonTiles;

	public Sprite horizonEdge;

	public float horizonYOffset;

	/// <summary>
	/// When set, CreateHorizon overwrites horizonWidth with the width of the first horizon sprite
	/// before tiling.
	/// </summary>
	public bool readOutWidth;

	[Header("LANDSCAPE -----------------------------------------------------------------------------------")]
	[Header("***BACKGROUND***")]
	[Space(4f)]
	[Space(2f)]
	public LevelBuilderWatersurface.LandscapeBgGfx landscapeBgGfx;

	/// <summary>
	/// Widest background landscape sprite met during Build. It is public, so Unity serializes it
	/// with the scene even though it is hidden. The level-start shifts of the landscape back and
	/// skyline layers subtract half of it.
	/// </summary>
	[HideInInspector]
	public float landscapeBGObjectWidthMax;

	[Header("***FOREGROUND***")]
	[Space(2f)]
	public LevelBuilderWatersurface.LandscapeBgGfx landscapeFrontGfx;

	/// <summary>
	/// Maximum rotation in degrees, either way, applied to each foreground object. A value of zero
	/// or below leaves them unrotated.
	/// </summary>
	public float foregroundRandomAngle;

	[Header("***TOP***")]
	[Space(2f)]
	public TopTileTypes[] topTileTypes;

	/// <summary>
	/// Filled by ConfigHorizonBGElements and shuffled in place while CreateLandscapeBGObjects
	/// consumes it. The shuffled order therefore carries over from one area to the next.
	/// </summary>
	private UnityEngine.Object[] prefabBases;

	private UnityEngine.Object[] prefabFrontBases;

	[Header("***WEATHER PARTICLES***")]
	[Space(2f)]
	public LevelBuilderWatersurface.RainType rainType;

	public LevelBuilderWatersurface.SpecialWeatherFX specialFX;

	private UnityEngine.GameObject levelBaseParent;

	private UnityEngine.GameObject levelObjectsParent;

	private LevelPreset levelPreset;

	private ParallaxCamera parallaxCameras;

	/// <summary>
	/// Right end, in world x, of the area whose background objects were placed last. The next area
	/// starts its background row here. Build resets it to area 0's left edge.
	/// </summary>
	private float lastLandscapeBGObjectsEndX;

	/// <summary>
	/// Same running end for the foreground objects. Each area sets it to its own left edge plus its
	/// width minus 3.
	/// </summary>
	private float lastLandscapeFrontObjectsEndX;

	private PerformanceController performanceController;

	private LevelColorTest levelColorController;

	/// <summary>
	/// Height above area 0's bottom at which Build and Awake place the camera.
	/// </summary>
	public float camStartOffsetY = 7.5f;

	public bool setWaterBgOverlays = true;

	/// <summary>
	/// Compared with Random.value, which lies in 0..1. A value of 1 lets every full water tile get
	/// an overlay, and 0.25 lets roughly a quarter of them get one.
	/// </summary>
	public float overlayChance = 1f;

	/// <summary>
	/// Vertical shift, in units, applied to the ground tile rows, the step fill under each area and
	/// the parallax ground tiles.
	/// </summary>
	public int waterGroundOffsetY = 2;

	[Header("***WATER PARALLAX GROUND***")]
	[Space(16f)]
	public bool setParallaxGround = true;

	/// <summary>
	/// Bounds for the integer Random.Range that picks the spacing of empty parallax tiles. The
	/// upper bound is exclusive, so the defaults give 3, 4 or 5.
	/// </summary>
	public int minTilesBeforeEmptySpace = 3;

	public int maxTilesBeforeEmptySpace = 6;

	/// <summary>
	/// Layer given to horizon tiles. Awake shifts the skyline layers for parallax only when this
	/// equals "ParallaxLandscapeBack".
	/// </summary>
	public string horizonLayerMask = "ParallaxBackgroundWater";

	public int horizonSortingOrder = 1;

	/// <summary>
	/// Step between horizon tiles. It is replaced by the first sprite's width when readOutWidth is
	/// set.
	/// </summary>
	public float horizonWidth = 5f;

	public bool createSunset = true;

	public string backgroundLayerName = "Background";

	/// <summary>
	/// Maximum random extra gap inserted before each background landscape object.
	/// </summary>
	public float horizonObjDiffXMax = 1f;

	public string foregroundLayerName = "Foreground";

	/// <summary>
	/// Cleared at the end of Build, so a later Build leaves the current foreground objects
	/// untouched.
	/// </summary>
	public bool setForegroundObjects = true;

	/// <summary>
	/// Added to each foreground object's position. Its y is measured from the area bottom.
	/// </summary>
	public Vector3 foregroundOffset = Vector3.zero;

	[Space(28f)]
	public float foregroundObjDiffXMax = 5f;

	public float foregroundRandomScaleMin = 0.8f;

	public float foregroundRandomScaleMax = 1.1f;

	/// <summary>
	/// Local scale of the top tiles. The left end tile uses a negated x to mirror the end sprite.
	/// </summary>
	public Vector3 topTileSize = new Vector3(2f, 2f, 1f);

	/// <summary>
	/// Height of the special weather prefabs above each area bottom, in the anchor's local space.
	/// </summary>
	public float specialPosY = 17f;

	/// <summary>
	/// Spacing between special weather prefabs along x. It also offsets their anchors in the
	/// level-start shift.
	/// </summary>
	public float specialWidth = 17f;

	/// <summary>
	/// World point where area 0's left edge and bottom lie.
	/// </summary>
	private Vector3 origin = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Level-start entry point. The preset and color controller must be fetched before any
	/// OnLevelStart step reads them. The color tester object is destroyed only after every coloring
	/// step. The landscape and horizon shifts rely on landscapeBGObjectWidthMax as stored by Build.
	/// </summary>
	public void Awake()
	{
		this.levelBaseParent = GameObject.Find("LEVEL_Base");
		this.levelObjectsParent = GameObject.Find("LEVEL_Objects");
		this.performanceController = GameObject.Find("PerformanceController").GetComponent<PerformanceController>();
		this.parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
		if (LevelController.instance.DefaultCameraStartPosition)
		{
			// Keeps the camera's current x if it is already past 14 from area 0's left edge. With
			// left 0 and camera x 3 it moves to 14, and at x 20 it stays at 20.
			Camera.main.transform.position = new Vector3(this.GetAreaLeft(0) + Mathf.Max(14f, Camera.main.transform.position.x), this.GetAreaBottom(0) + this.camStartOffsetY, Camera.main.transform.position.z);
		}
		BoxCollider2D component = LevelController.instance.boatController.GetComponent<Collider2D>() as BoxCollider2D;
		// Half the boat collider's width plus a margin of 1.5. For a collider 4 wide this is 3.5.
		float num = component.size.x / 2f + 1.5f;
		if (ScreenInfo.cameraLeft < num)
		{
			// When ScreenInfo.cameraLeft is below that margin, the camera is pushed right by the
			// shortfall plus another half width and margin. With margin 3.5 and cameraLeft 1 the
			// shift is 2.5 + 3.5 = 6.
			float num2 = num - ScreenInfo.cameraLeft + component.size.x / 2f + 1.5f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + num2, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		// Preset of the level being run. It drives clouds, waves, luminary, precipitation, stars
		// and daytime below.
		this.levelPreset = LevelManager.SharedInstance().GetCurrentPreset(LevelManager.SharedInstance().GetRunningLevel());
		this.levelColorController = GameObject.Find("LEVEL_Color_Tester").GetComponent<LevelColorTest>();
		// Clouds come first and the horizon and foreground parallax shifts come later. The
		// obstacle areas are shifted with the front layer's speeds so gameplay objects line up
		// with the foreground.
		this.OnLevelStartCreateClouds();
		this.OnLevelStartUpdateWaterSurface();
		this.OnLevelStartCreateLuminary();
		this.OnLevelStartCreateWaterReflection();
		this.OnLevelStartUpdatePrecipitation();
		this.OnLevelStartSetMiscColors();
		this.OnLevelStartUpdateUnderwaterEffects();
		this.OnLevelStartCreateStars();
		this.OnLevelStartSetCascadeColors();
		if (this.landscapeBgGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
		{
			this.OnLevelStartUpdateBGObjects();
		}
		if (this.horizonLayerMask == "ParallaxLandscapeBack")
		{
			this.OnLevelStartUpdateHorizon();
		}
		this.OnLevelStartUpdateGroundParallaxLayers();
		this.OnLevelStartUpdateFGTopParallaxLayers();
		if (this.landscapeFrontGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
		{
			this.OnLevelStartUpdateFGObjects();
		}
		this.OnLevelStartUpdateObstacleObjects();
		this.OnLevelStartCheckDaytime();
		this.OnLevelStartRemoveColorHelperObj();
		this.OnLevelStartCheckWaterType();
		if (this.specialFX != LevelBuilderWatersurface.SpecialWeatherFX.NONE)
		{
			this.OnLevelStartCreateSpecialWeatherFX();
		}
	}

	/// <summary>
	/// Generates all level scenery. Every area is validated before any object is created. An area
	/// with a non-positive width, or a width that is not a multiple of 5, logs an error and aborts
	/// the whole build. For example, a width of 42 gives 42 % 5 = 2.
	/// </summary>
	public void Build()
	{
		Debug.Log("LevelBuilderWatersurface::Build()");
		Camera.main.transform.position = new Vector3(this.GetAreaLeft(0) + 14f, this.GetAreaBottom(0) + this.camStartOffsetY, Camera.main.transform.position.z);
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			if (this.GetAreaWidth(i) <= 0f)
			{
				Debug.LogError("areaData.size.x <= 0");
				return;
			}
			if (this.GetAreaWidth(i) % 5f != 0f)
			{
				Debug.LogError(string.Concat(new object[]
				{
					"areaData.size.x ",
					this.GetAreaWidth(i),
					" % ",
					5f,
					" != 0"
				}));
				return;
			}
		}
		// Build can run without Awake, so the parallax camera and objects parent are looked up
		// here again.
		this.parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
		// Both running ends restart at area 0 so each Build lays the landscape rows out from
		// scratch.
		this.lastLandscapeBGObjectsEndX = this.GetAreaLeft(0);
		this.lastLandscapeFrontObjectsEndX = this.GetAreaLeft(0);
		if (this.landscapeBgGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
		{
			this.ConfigHorizonBGElements();
		}
		if (this.landscapeFrontGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
		{
			this.ConfigFrontElements();
		}
		this.levelObjectsParent = GameObject.Find("LEVEL_Objects");
		// Instantiates a new LEVEL_Base each time. Every per-area step below looks its children up
		// inside this new instance.
		this.CreateBaseHierarchy(this.areaDataArray.Length);
		// Previous overlays are removed first, since CreateWaterStuff adds a new set when overlays
		// are enabled.
		if (this.setWaterBgOverlays)
		{
			GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Overlay");
			if (childByName != null && childByName.transform.childCount > 0)
			{
				GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName, "WaterBGOverlay");
				for (int j = 0; j < childrenByName.Length; j++)
				{
					UnityEngine.Object.DestroyImmediate(childrenByName[j]);
				}
			}
		}
		// Per-area order matters. CreatePrecipitation must run before CreateNukeParticleSystems,
		// which attaches to the anchors it creates and to those it keeps. Each Create call depends
		// only on the area index and the shared running fields.
		for (int k = 0; k < this.areaDataArray.Length; k++)
		{
			this.CreateWaterStuff(k);
			this.CreateWaterGroundTiles(k);
			if (this.setParallaxGround)
			{
				this.CreateWaterParallaxGroundTiles(k);
			}
			this.CreateFGParallaxTopTiles(k);
			this.CreateWaterGroundCollider(k);
			if (this.landscapeBgGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
			{
				this.CreateLandscapeBGObjects(k);
			}
			if (this.horizonTiles != null && this.horizonTiles.Length > 0 && this.horizonEdge != null)
			{
				this.CreateHorizon(k);
			}
			if (this.createSunset)
			{
				this.CreateSunsetBG(k);
			}
			if (this.setForegroundObjects && this.landscapeFrontGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
			{
				this.CreateLandscapeFrontObjects(k);
			}
			this.CreatePrecipitation(k);
			this.CreateNukeParticleSystems(k);
			this.CreateAreaEndMarker(k);
		}
		// These one-shot flags are serialized fields. Clearing them makes the next Build keep
		// hand-tuned foreground objects, parallax ground and overlays until a flag is set again.
		if (this.setForegroundObjects)
		{
			this.setForegroundObjects = false;
		}
		if (this.setParallaxGround)
		{
			this.setParallaxGround = false;
		}
		if (this.setWaterBgOverlays)
		{
			this.setWaterBgOverlays = false;
		}
	}

	/// <summary>
	/// Width of one area, read straight from its size.x.
	/// </summary>
	public float GetAreaWidth(int area)
	{
		return this.areaDataArray[area].size.x;
	}

	/// <summary>
	/// Sums the widths of all areas before the given index. With widths 30, 20 and 40, area 2
	/// starts at origin.x + 50 and area 0 at origin.x.
	/// </summary>
	public float GetAreaLeft(int area)
	{
		float num = this.origin.x;
		for (int i = 0; i <= area; i++)
		{
			if (i != area)
			{
				num += this.GetAreaWidth(i);
			}
		}
		return num;
	}

	/// <summary>
	/// Each earlier area lowers the bottom by its size.y. Sloped areas also add the offset
	/// WaterManager computes for their slopes. With heights 6 and 9 and no slopes, area 2's bottom
	/// is origin.y - 15.
	/// </summary>
	public float GetAreaBottom(int area)
	{
		float num = this.origin.y;
		for (int i = 0; i <= area; i++)
		{
			if (i != area)
			{
				AreaData areaData = this.areaDataArray[i];
				num -= areaData.size.y;
				if (areaData.slopeDataArray.Length > 0)
				{
					num += WaterManager.GetSlopeAreaBottomOffset(areaData);
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Loads every GameObject under the scenario folder for the background choice, in the
	/// sub-folder named by backgroundLayerName. NONE matches no case and leaves prefabBases
	/// unchanged, which is why Build calls this only when a scenario is chosen.
	/// </summary>
	private void ConfigHorizonBGElements()
	{
		switch (this.landscapeBgGfx)
		{
		case LevelBuilderWatersurface.LandscapeBgGfx.CANYON:
			this.prefabBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Canyon/" + this.backgroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.JUNGLE:
			this.prefabBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Jungle/" + this.backgroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.VENICE:
			this.prefabBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Venice/" + this.backgroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.ANTARCTICA:
			this.prefabBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Arctic/" + this.backgroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.JAPAN:
			this.prefabBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Japan/" + this.backgroundLayerName, typeof(UnityEngine.GameObject));
			break;
		}
	}

	/// <summary>
	/// Foreground counterpart of ConfigHorizonBGElements. It fills prefabFrontBases from the
	/// sub-folder named by foregroundLayerName.
	/// </summary>
	private void ConfigFrontElements()
	{
		switch (this.landscapeFrontGfx)
		{
		case LevelBuilderWatersurface.LandscapeBgGfx.CANYON:
			this.prefabFrontBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Canyon/" + this.foregroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.JUNGLE:
			this.prefabFrontBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Jungle/" + this.foregroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.VENICE:
			this.prefabFrontBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Venice/" + this.foregroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.ANTARCTICA:
			this.prefabFrontBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Arctic/" + this.foregroundLayerName, typeof(UnityEngine.GameObject));
			break;
		case LevelBuilderWatersurface.LandscapeBgGfx.JAPAN:
			this.prefabFrontBases = Resources.LoadAll("Prefabs/Level/SCENARIOS/Japan/" + this.foregroundLayerName, typeof(UnityEngine.GameObject));
			break;
		}
	}

	/// <summary>
	/// Instantiated objects get "(Clone)" appended to their names. Renaming restores the exact
	/// names that the lookups by "LEVEL_Base" and "AreaN" expect.
	/// </summary>
	private void CreateBaseHierarchy(int areaCount)
	{
		this.levelBaseParent = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Level/LevelBuilder/LEVEL_Base")) as UnityEngine.GameObject);
		this.levelBaseParent.name = "LEVEL_Base";
		GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "2 - Areas");
		GameObject childByName2 = CalriVel.GetChildByName(this.levelObjectsParent, "Gameplay");
		GameObject childByName3 = CalriVel.GetChildByName(childByName2, "Obstacles");
		GameObject gameObject = CalriVel.GetChildByName(childByName3, "Areas");
		// The obstacle "Areas" container is created under Gameplay/Obstacles only when missing, so
		// existing obstacle content is kept.
		if (gameObject == null)
		{
			gameObject = new GameObject
			{
				name = "Areas",
				transform = 
				{
					parent = childByName3.transform
				}
			};
		}
		for (int i = 0; i < areaCount; i++)
		{
			// Each area prefab is named Area1..AreaN and sits at local zero under "2 - Areas".
			// Positions inside it are set later in world space.
			GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Level/LevelBuilder/AREA_Prefab")) as UnityEngine.GameObject;
			gameObject2.name = "Area" + (i + 1);
			gameObject2.transform.parent = childByName.transform;
			gameObject2.transform.localPosition = Vector3.zero;
			// An empty obstacle area is added only when the container has fewer children than
			// needed. With 2 existing children and 4 areas, Area3 and Area4 are created.
			if (gameObject.transform.childCount < i + 1)
			{
				GameObject gameObject3 = new GameObject();
				gameObject3.name = "Area" + (i + 1);
				gameObject3.transform.parent = gameObject.transform;
			}
		}
	}

	/// <summary>
	/// Builds the water graphics of one area. WATER_Graphics is centered on the area at 4 above its
	/// bottom: left 30, width 20 and bottom -6 give (40, -2). Tile positions below are local to
	/// that center.
	/// </summary>
	private void CreateWaterStuff(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "WATER_Graphics");
		childByName.transform.position = new Vector3(areaLeft + areaWidth / 2f, areaBottom + 5f - 1f, childByName.transform.position.z);
		AreaData areaData = this.areaDataArray[area];
		// The area's WaterManager receives its data here, before the slope check, so sloped areas
		// get it too.
		gameObject.GetComponentInChildren<WaterManager>().areaData = areaData;
		// Sloped areas get a slope gizmo instead, their straight foreground strip is hidden, and
		// no background tiles are made.
		if (areaData.slopeDataArray.Length > 0)
		{
			this.CreateWaterAreaSlopeGizmos(area);
			CalriVel.GetChildByName(childByName, "WaterForeground").SetActive(false);
			return;
		}
		Transform transform = CalriVel.GetChildByName(childByName, "WaterForeground").transform;
		float y2 = -2f;
		transform.localPosition = new Vector3(0f, y2, 1f);
		// The foreground strip is stretched to the area width and 12 units high.
		transform.localScale = new Vector3(areaWidth, 12f, transform.localScale.z);
		// One tile per 5 units plus one extra edge piece. A width of 20 gives i = 0..4, where i =
		// 4 is the edge.
		for (int i = 0; i < areaWidth / 5f + 1f; i++)
		{
			float num = 0f;
			float num2 = 2f;
			if (this.useSecondWaterBg)
			{
				num = 0f;
				num2 = 1.75f;
				GameObject gameObject2 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterBgGfx);
				gameObject2.name = "WaterBackground2";
				gameObject2.transform.parent = childByName.transform;
				GameObject childByName2 = CalriVel.GetChildByName(gameObject2, "FX_Waves");
				GameObject childByName3 = CalriVel.GetChildByName(gameObject2, "FX_WaterSurface");
				UnityEngine.Object.DestroyImmediate(childByName2);
				UnityEngine.Object.DestroyImmediate(childByName3);
				// Tile center in local space is 2.5 + 5i - width/2. For width 20, tile 0 is at
				// -7.5 and tile 3 at 7.5.
				float num3 = 2.5f + 5f * (float)i - areaWidth / 2f;
				float y3 = 5.8125f;
				if ((float)i < areaWidth / 5f)
				{
					gameObject2.transform.localPosition = new Vector3(num3, y3, 0f);
					// The second background is mirrored vertically and flattened to 0.15 of its
					// height. Its waves and surface FX were removed above, so only its sprite
					// shows.
					gameObject2.transform.localScale = new Vector3(2f, -0.15f, 0f);
				}
				else
				{
					// The edge piece is narrowed to 0.8 and placed at 5i - width/2 + 1. For width
					// 20 and i = 4 that is 11.
					gameObject2.transform.localScale = new Vector3(0.8f, -0.15f, 0f);
					num3 = 5f * (float)i - areaWidth / 2f + 1f;
					gameObject2.transform.localPosition = new Vector3(num3, y3, 0f);
				}
			}
			float x = 2.5f + 5f * (float)i - areaWidth / 2f;
			float y4 = num + 3f;
			GameObject gameObject3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterBgGfx);
			gameObject3.name = "WaterBackground";
			gameObject3.transform.parent = childByName.transform;
			SpriteRenderer[] componentsInChildren = gameObject3.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in componentsInChildren)
			{
				spriteRenderer.sortingOrder += this.waterBgSortingModifier;
			}
			GameObject childByName4 = CalriVel.GetChildByName(gameObject3, "FX_Waves");
			GameObject childByName5 = CalriVel.GetChildByName(gameObject3, "FX_WaterSurface");
			// With a second background, the main waves shrink to 90% and the surface particles to
			// 75%, and both are raised by 0.1.
			if (this.useSecondWaterBg)
			{
				ParticleSystem component = childByName4.GetComponent<ParticleSystem>();
				component.startSize *= 0.9f;
				childByName4.transform.localPosition = new Vector3(childByName4.transform.localPosition.x, childByName4.transform.localPosition.y + 0.1f, 0f);
				ParticleSystem component2 = childByName5.GetComponent<ParticleSystem>();
				childByName5.transform.localPosition = new Vector3(childByName5.transform.localPosition.x, childByName5.transform.localPosition.y + 0.1f, 0f);
				component2.startSize *= 0.75f;
			}
			Renderer component3 = childByName4.GetComponent<Renderer>();
			Renderer component4 = childByName5.GetComponent<Renderer>();
			component3.sortingOrder += this.waterBgSortingModifier;
			component4.sortingOrder += this.waterBgSortingModifier;
			GameObject gameObject4 = null;
			// Only full tiles get overlays. An overlay's local position under Overlay is set to
			// the tile's world position.
			if ((float)i < areaWidth / 5f)
			{
				gameObject3.transform.localPosition = new Vector3(x, y4, 0f);
				gameObject3.transform.localScale = new Vector3(2f, num2, 0f);
				if (this.waterBgOverlays != null && this.setWaterBgOverlays && this.overlayChance >= UnityEngine.Random.value)
				{
					int num4 = UnityEngine.Random.Range(0, this.waterBgOverlays.Length);
					gameObject4 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterBgOverlays[num4]);
					gameObject4.name = "WaterBGOverlay";
					GameObject gameObject5 = GameObject.Find("LEVEL_Objects");
					GameObject childByName6 = CalriVel.GetChildByName(gameObject5, "Overlay");
					gameObject4.transform.parent = childByName6.transform;
					gameObject4.transform.localPosition = gameObject3.transform.position;
				}
			}
			else
			{
				// The edge piece loses its surface FX.
				gameObject3.transform.localScale = new Vector3(0.8f, num2, 0f);
				x = 5f * (float)i - areaWidth / 2f + 1f;
				gameObject3.transform.localPosition = new Vector3(x, y4, 0f);
				if (childByName5)
				{
					UnityEngine.Object.DestroyImmediate(childByName5);
				}
				if (gameObject4 != null)
				{
					UnityEngine.Object.DestroyImmediate(gameObject4);
				}
			}
			// The first tile and the edge piece lose their wave FX. OnLevelStartUpdateWaterSurface
			// likewise skips the waves of the first background of each area.
			if (i == 0 || (float)i >= areaWidth / 5f)
			{
				if (childByName4)
				{
					UnityEngine.Object.DestroyImmediate(childByName4);
				}
				if (gameObject4 != null)
				{
					UnityEngine.Object.DestroyImmediate(gameObject4);
				}
			}
			gameObject3.isStatic = true;
		}
	}

	/// <summary>
	/// Lays three sets of ground sprites in the area's "4 - 1 - Ground": a row of randomly chosen
	/// top tiles, a row of fill tiles under it, and a block of fill tiles at the right end that
	/// covers the drop to the next area.
	/// </summary>
	private void CreateWaterGroundTiles(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "4 - 1 - Ground");
		for (int i = 0; i < areaWidth / 5f; i++)
		{
			// Top tiles are centered every 5 units at 2 + waterGroundOffsetY above the bottom.
			// With bottom -6 and offset 2 they sit at y = -2, and the fill row below sits at -5.5.
			float num = areaLeft + 2.5f + 5f * (float)i;
			float num2 = areaBottom + 2f + (float)this.waterGroundOffsetY;
			GameObject gameObject2 = new GameObject();
			gameObject2.transform.parent = childByName.transform;
			gameObject2.name = "water_ground_tile";
			gameObject2.isStatic = true;
			SpriteRenderer spriteRenderer = gameObject2.AddComponent<SpriteRenderer>();
			spriteRenderer.sortingLayerName = "Background";
			spriteRenderer.sortingOrder = 2 + this.waterBgSortingModifier;
			int num3 = UnityEngine.Random.Range(0, this.waterGroundTiles.Length);
			spriteRenderer.sprite = this.waterGroundTiles[num3];
			gameObject2.transform.position = new Vector3(num, num2, 0f);
		}
		for (int j = 0; j < areaWidth / 5f; j++)
		{
			float num4 = areaLeft + 2.5f + 5f * (float)j;
			float num5 = areaBottom - 1.5f + (float)this.waterGroundOffsetY;
			GameObject gameObject3 = new GameObject();
			gameObject3.transform.parent = childByName.transform;
			gameObject3.name = "water_ground_fill_tile";
			gameObject3.isStatic = true;
			SpriteRenderer spriteRenderer2 = gameObject3.AddComponent<SpriteRenderer>();
			spriteRenderer2.sortingLayerName = "Background";
			spriteRenderer2.sortingOrder = 2 + this.waterBgSortingModifier;
			spriteRenderer2.sprite = this.waterGroundFillTile;
			gameObject3.transform.position = new Vector3(num4, num5, 0f);
		}
		// The last area has no next area to drop to, so it gets no step fill.
		if (area == this.areaDataArray.Length - 1)
		{
			return;
		}
		// The number of fill rows is size.y / 3, truncated. Each row has three tiles stepping left
		// from the right edge. With size.y 9, width 20, left 0, bottom -6 and offset 2, rows lie
		// at y -8.5, -11.5 and -14.5, and the x values are 17.5, 12.5 and 7.5.
		int num6 = (int)(this.areaDataArray[area].size.y / 3f);
		for (int k = 0; k < num6; k++)
		{
			for (int l = 0; l < 3; l++)
			{
				float num7 = areaLeft + areaWidth - 2.5f - 5f * (float)l;
				float num8 = areaBottom + (float)this.waterGroundOffsetY;
				num8 -= (float)k * 3f;
				GameObject gameObject4 = new GameObject();
				gameObject4.transform.parent = childByName.transform;
				gameObject4.name = "water_ground_fill_tile";
				gameObject4.isStatic = true;
				SpriteRenderer spriteRenderer3 = gameObject4.AddComponent<SpriteRenderer>();
				spriteRenderer3.sortingLayerName = "Background";
				spriteRenderer3.sortingOrder = 2 + this.waterBgSortingModifier;
				spriteRenderer3.sprite = this.waterGroundFillTile;
				gameObject4.transform.position = new Vector3(num7, num8 - 1.5f - 3f, 0f);
			}
		}
	}

	/// <summary>
	/// Places rows of foreground top tiles for areas that use the top layer. The first row uses the
	/// area's default tile type, and each later row uses the next type, up to
	/// amountOfUsedTopTileTypes or the end of topTileTypes. Later types draw above earlier ones
	/// through sortingOrder 20 + index.
	/// </summary>
	private void CreateFGParallaxTopTiles(int area)
	{
		if (this.topTileTypes.Length == 0 || this.topTileTypes[0].fgTopTilesMiddle == null || this.topTileTypes[0].fgTopTilesMiddle.Length <= 0 || this.topTileTypes[0].fgTopTileEnd == null || !this.areaDataArray[area].useTopLayer)
		{
			return;
		}
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "5 - 1 - Top");
		// Every area except the first starts its top row 8 units in from its left edge.
		float num = 8f;
		if (area == 0)
		{
			num = 0f;
		}
		int num2 = this.areaDataArray[area].defaultTopTilesIndex;
		for (int i = 0; i < this.areaDataArray[area].amountOfUsedTopTileTypes; i++)
		{
			// The tile step is twice the middle sprite size, matching the scale of 2. A 2-unit
			// sprite gives a 4-unit step.
			Vector2 vector = new Vector2(this.topTileTypes[num2].fgTopTilesMiddle[0].bounds.size.x * 2f, this.topTileTypes[num2].fgTopTilesMiddle[0].bounds.size.y * 2f);
			// Tile count is (width - inset) / step, rounded, plus additionalTopTiles. Width 40,
			// inset 8 and step 4 give 8. Fewer than 3 tiles, or no more than lessStartTopTiles,
			// ends the whole method, so later types are skipped as well.
			int num3 = Mathf.RoundToInt((areaWidth - num) / vector.x) + this.areaDataArray[area].additionalTopTiles;
			Debug.Log("TILECOUNT" + num3 + " " + vector.x);
			if (num3 < 3 || num3 <= this.areaDataArray[area].lessStartTopTiles)
			{
				return;
			}
			for (int j = this.areaDataArray[area].lessStartTopTiles; j < num3; j++)
			{
				// Tiles start one step after the inset. Left 40, inset 8 and step 4 put tile 0 at
				// 52. The first placed index gets the mirrored end sprite, the last index the
				// plain end sprite, and the rest random middles.
				float num4 = areaLeft + num + vector.x + vector.x * (float)j;
				float num5 = areaBottom + vector.y / 2f + this.topTileTypes[num2].topTilePosY;
				GameObject gameObject2 = new GameObject();
				gameObject2.transform.parent = childByName.transform;
				gameObject2.isStatic = true;
				gameObject2.layer = LayerMask.NameToLayer("ParallaxLandscapeFront");
				SpriteRenderer spriteRenderer = gameObject2.AddComponent<SpriteRenderer>();
				spriteRenderer.sortingLayerName = "Foreground";
				spriteRenderer.sortingOrder = 20 + num2;
				Vector3 scale = this.topTileSize;
				if (j == this.areaDataArray[area].lessStartTopTiles)
				{
					gameObject2.name = "fg_parallax_top_tile_left";
					spriteRenderer.sprite = this.topTileTypes[num2].fgTopTileEnd;
					scale.x = -this.topTileSize.x;
				}
				else if (j == num3 - 1)
				{
					gameObject2.name = "fg_parallax_top_tile_right";
					spriteRenderer.sprite = this.topTileTypes[num2].fgTopTileEnd;
				}
				else
				{
					gameObject2.name = "fg_parallax_top_tile_middle";
					spriteRenderer.sprite = this.topTileTypes[num2].fgTopTilesMiddle[UnityEngine.Random.Range(0, this.topTileTypes[num2].fgTopTilesMiddle.Length)];
				}
				if (UnityEngine.Random.Range(0, 1) > 0.5f)
				{
					scale.y = -this.topTileSize.y;
				}
				gameObject2.transform.localScale = scale;
				gameObject2.transform.position = new Vector3(num4, num5, 0f);
			}
			if (num2 + 1 >= this.topTileTypes.Length)
			{
				break;
			}
			num2++;
		}
	}

	/// <summary>
	/// Fills Underwater/ParallaxGround with one "AreaN" container per area.
	/// OnLevelStartUpdateGroundParallaxLayers later shifts these containers for parallax.
	/// </summary>
	private void CreateWaterParallaxGroundTiles(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelObjectsParent, "Underwater");
		GameObject childByName = CalriVel.GetChildByName(gameObject, "ParallaxGround");
		float x = this.parallaxCameras.GetParallaxSpeed("CameraUnderWater").x;
		// On the first area, all previous parallax ground is removed. GetComponentsInChildren
		// includes the container itself, which is skipped. Children already destroyed along with
		// their parent compare equal to null in Unity and are skipped too.
		if (area == 0)
		{
			Transform[] componentsInChildren = childByName.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform != null)
				{
					if (transform != childByName.transform)
					{
						UnityEngine.Object.DestroyImmediate(transform.gameObject);
					}
				}
			}
		}
		GameObject gameObject2 = new GameObject();
		gameObject2.name = "Area" + (area + 1);
		gameObject2.transform.parent = childByName.transform;
		int num = 0;
		for (int j = 0; j < areaWidth / 5f; j++)
		{
			float num2 = areaLeft + 2.5f + 5f * (float)j;
			// Parallax ground tiles sit 4 + waterGroundOffsetY above the area bottom, every 5
			// units.
			float num3 = areaBottom + 1.5f + 2.5f + (float)this.waterGroundOffsetY;
			GameObject gameObject3 = null;
			if (this.useEmptyParallaxTiles && this.waterGroundParallaxEmpty != null && j != 0)
			{
				// A new spacing is drawn for each tile, and the tile is empty when its index
				// divides evenly. With a drawn spacing of 3, tile 6 is empty. The first tile of
				// every area is an empty piece.
				if (j % UnityEngine.Random.Range(this.minTilesBeforeEmptySpace, this.maxTilesBeforeEmptySpace) == 0)
				{
					gameObject3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterGroundParallaxEmpty);
				}
				else
				{
					gameObject3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterGroundParallaxTiles[num]);
					// The prefab index walks through the tile array in order. With a single prefab
					// it stays at 0.
					if (num < this.waterGroundParallaxTiles.Length && this.waterGroundParallaxTiles.Length > 1)
					{
						num++;
					}
				}
			}
			else if (j == 0)
			{
				gameObject3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterGroundParallaxEmpty);
			}
			else
			{
				gameObject3 = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.waterGroundParallaxTiles[num]);
				if (num < this.waterGroundParallaxTiles.Length && this.waterGroundParallaxTiles.Length > 1)
				{
					num++;
				}
			}
			// After the last prefab is used, the array is shuffled in place. If the new first
			// entry has the same name as the one just used, the walk starts at 1 to avoid a
			// repeat: [A,B,C] ending on C and shuffled to [C,A,B] continues with A.
			if (num == this.waterGroundParallaxTiles.Length && this.waterGroundParallaxTiles.Length > 1)
			{
				UnityEngine.GameObject gameObject4 = this.waterGroundParallaxTiles[this.waterGroundParallaxTiles.Length - 1];
				this.randomizeArraySorting(this.waterGroundParallaxTiles);
				if (this.waterGroundParallaxTiles[0].name == gameObject4.name)
				{
					num = 1;
					Debug.Log(string.Concat(new string[]
					{
						"LASTNAME ",
						gameObject4.name,
						"NEXTNAME ",
						this.waterGroundParallaxTiles[0].name
					}));
				}
				else
				{
					num = 0;
				}
			}
			gameObject3.transform.parent = gameObject2.transform;
			gameObject3.name = "water_ground_tile_parallax";
			gameObject3.isStatic = true;
			gameObject3.layer = LayerMask.NameToLayer("ParallaxUnderWater");
			SpriteRenderer component = gameObject3.GetComponent<SpriteRenderer>();
			component.sortingLayerName = "Background";
			component.sortingOrder = 1 + this.waterBgSortingModifier;
			gameObject3.transform.position = new Vector3(num2, num3, 0f);
		}
	}

	/// <summary>
	/// Adds one ground collider per area, tagged WaterGround on the Water layer. It is 2.5 high and
	/// spans the area width. Its offset is the area center at 2 above the bottom: left 30, width 20
	/// and bottom -6 give (40, -4).
	/// </summary>
	private void CreateWaterGroundCollider(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "6 - GroundCollision");
		GameObject gameObject2 = new GameObject();
		gameObject2.transform.parent = childByName.transform;
		gameObject2.name = "ground_collider";
		gameObject2.tag = "WaterGround";
		gameObject2.layer = LayerMask.NameToLayer("Water");
		gameObject2.isStatic = true;
		BoxCollider2D boxCollider2D = gameObject2.AddComponent<BoxCollider2D>();
		float num = 2.5f;
		boxCollider2D.size = new Vector2(areaWidth, num);
		boxCollider2D.offset = new Vector2(areaLeft + areaWidth / 2f, areaBottom + 2f);
	}

	/// <summary>
	/// Places background landscape prefabs side by side, starting where the previous area's row
	/// ended. The row is limited to width times the layer's horizontal parallax speed plus 1,
	/// because that layer scrolls slower. Previous end 0, width 40 and speed 0.5 give a limit of
	/// 21.
	/// </summary>
	private void CreateLandscapeBGObjects(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "2 - 2 - LandscapeBack");
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").y;
		float num = areaWidth;
		float num2 = this.lastLandscapeBGObjectsEndX;
		if (area == 0)
		{
			// The next area's row starts at this area's right world edge, not at the compressed
			// end of this row. Both branches store the same value.
			this.lastLandscapeBGObjectsEndX = areaLeft + num;
		}
		else
		{
			this.lastLandscapeBGObjectsEndX = areaLeft + num;
		}
		float num3 = num2;
		float num4 = num2 + num * x + 1f;
		int num5 = 0;
		for (;;)
		{
			if (this.prefabBases.Length == 0)
			{
				Debug.Log("NO BG PREFABS IN CHOSEN LAYER!");
				break;
			}
			GameObject gameObject2 = UnityEngine.Object.Instantiate(this.prefabBases[num5]) as UnityEngine.GameObject;
			gameObject2.transform.parent = childByName.transform;
			gameObject2.layer = childByName.layer;
			gameObject2.name = "horizon_bg_object";
			// Prefabs are used in order. When the array is exhausted it is reshuffled, and if the
			// first entry is the object just used (and there is more than one), the walk resumes
			// at index 1.
			if (num5 < this.prefabBases.Length)
			{
				num5++;
			}
			if (num5 == this.prefabBases.Length)
			{
				UnityEngine.Object obj = this.prefabBases[this.prefabBases.Length - 1];
				this.randomizeArraySorting(this.prefabBases);
				if (this.prefabBases[0] == obj && this.prefabBases.Length > 1)
				{
					num5 = 1;
				}
				else
				{
					num5 = 0;
				}
			}
			SpriteRenderer component = gameObject2.GetComponent<SpriteRenderer>();
			component.sortingLayerName = "Background";
			component.sortingOrder = -1;
			float x2 = component.sprite.bounds.size.x;
			// Each object advances the cursor by half its width plus a random gap before it is
			// placed, and by the other half after. A 6-wide sprite with a 0.4 gap placed from 0 is
			// centered at 3.4, and the next one starts at 6.4. An object that would be centered
			// past the limit is destroyed, which ends the row.
			num3 += x2 / 2f + UnityEngine.Random.Range(0f, this.horizonObjDiffXMax);
			if (num3 > num4)
			{
				UnityEngine.Object.DestroyImmediate(gameObject2);
				break;
			}
			// The sprite's bottom edge sits 10 above the area bottom.
			float num6 = areaBottom + 10f + component.sprite.bounds.size.y / 2f;
			if (component.sprite.bounds.size.x > this.landscapeBGObjectWidthMax)
			{
				this.landscapeBGObjectWidthMax = component.sprite.bounds.size.x;
			}
			gameObject2.transform.position = new Vector3(num3, num6, 0f);
			num3 += x2 / 2f;
		}
	}

	/// <summary>
	/// Tiles the skyline at horizonWidth steps and finishes with one edge sprite. Width 20 and step
	/// 5 give tiles centered at left + 2.5 to left + 17.5, and an edge at left + 22.5 minus twice
	/// the edge sprite's width.
	/// </summary>
	private void CreateHorizon(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "2 - 1 - Skyline");
		if (this.horizonTiles.Length > 0 && this.readOutWidth)
		{
			this.horizonWidth = this.horizonTiles[0].bounds.size.x;
		}
		// A width that is not a multiple of the step still works. With width 20 and step 6,
		// indices 0..3 are tiles, since 3 < 3.33, and index 4 is the edge.
		for (int i = 0; i < areaWidth / this.horizonWidth + 1f; i++)
		{
			float num = areaLeft + this.horizonWidth / 2f + this.horizonWidth * (float)i;
			float num2 = areaBottom + 9.75f + this.horizonYOffset;
			if ((float)i < areaWidth / this.horizonWidth)
			{
				GameObject gameObject2 = new GameObject();
				gameObject2.transform.parent = childByName.transform;
				gameObject2.name = "horizon_tile";
				gameObject2.isStatic = true;
				gameObject2.layer = LayerMask.NameToLayer(this.horizonLayerMask);
				SpriteRenderer spriteRenderer = gameObject2.AddComponent<SpriteRenderer>();
				spriteRenderer.sortingLayerName = "Background";
				spriteRenderer.sortingOrder = this.horizonSortingOrder;
				spriteRenderer.sprite = this.horizonTiles[UnityEngine.Random.Range(0, this.horizonTiles.Length)];
				gameObject2.transform.position = new Vector3(num, num2, 0f);
			}
			else
			{
				GameObject gameObject3 = new GameObject();
				gameObject3.transform.parent = childByName.transform;
				gameObject3.name = "horizon_tile_edge";
				gameObject3.isStatic = true;
				gameObject3.layer = LayerMask.NameToLayer(this.horizonLayerMask);
				SpriteRenderer spriteRenderer2 = gameObject3.AddComponent<SpriteRenderer>();
				spriteRenderer2.sortingLayerName = "Background";
				spriteRenderer2.sortingOrder = this.horizonSortingOrder;
				spriteRenderer2.sprite = this.horizonEdge;
				gameObject3.transform.position = new Vector3(num - this.horizonEdge.bounds.size.x * 2f, num2, 0f);
			}
		}
	}

	/// <summary>
	/// Places foreground landscape prefabs in an "AreaN" container under Landscape/Front.
	/// OnLevelStartUpdateFGObjects shifts that container. The first area clears all earlier
	/// foreground objects, skipping the Front object itself and already destroyed children.
	/// </summary>
	private void CreateLandscapeFrontObjects(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelObjectsParent, "Landscape");
		GameObject childByName = CalriVel.GetChildByName(gameObject, "Front");
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").y;
		if (area == 0)
		{
			Transform[] componentsInChildren = childByName.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform != null)
				{
					if (transform != childByName.transform)
					{
						UnityEngine.Object.DestroyImmediate(transform.gameObject);
					}
				}
			}
		}
		GameObject gameObject2 = new GameObject();
		gameObject2.name = "Area" + (area + 1);
		gameObject2.transform.parent = childByName.transform;
		// The usable length is the width minus 3, and the row ends at start + length × the front
		// layer's horizontal parallax speed, with no extra margin.
		float num = areaWidth - 3f;
		float num2 = this.lastLandscapeFrontObjectsEndX;
		if (area == 0)
		{
			this.lastLandscapeFrontObjectsEndX = areaLeft + num;
		}
		else
		{
			this.lastLandscapeFrontObjectsEndX = areaLeft + num;
		}
		float num3 = num2;
		float num4 = num2 + num * x;
		int num5 = 0;
		for (;;)
		{
			if (this.prefabFrontBases.Length == 0)
			{
				Debug.Log("NO FRONT PREFABS IN CHOSEN LAYER!");
				break;
			}
			GameObject gameObject3 = UnityEngine.Object.Instantiate(this.prefabFrontBases[num5]) as UnityEngine.GameObject;
			gameObject3.transform.parent = gameObject2.transform;
			gameObject3.layer = LayerMask.NameToLayer("ParallaxLandscapeFront");
			gameObject3.name = "parallax_front_object";
			if (num5 < this.prefabFrontBases.Length)
			{
				num5++;
			}
			if (num5 == this.prefabFrontBases.Length)
			{
				UnityEngine.Object obj = this.prefabFrontBases[this.prefabFrontBases.Length - 1];
				this.randomizeArraySorting(this.prefabFrontBases);
				if (this.prefabFrontBases[0] == obj && this.prefabFrontBases.Length > 1)
				{
					num5 = 1;
				}
				else
				{
					num5 = 0;
				}
			}
			float num6 = 1f;
			SpriteRenderer spriteRenderer = gameObject3.GetComponent<SpriteRenderer>();
			// A prefab may carry its sprite on a child. In that case the first child's x scale
			// also counts toward the placed width.
			if (spriteRenderer == null)
			{
				spriteRenderer = gameObject3.GetComponentInChildren<SpriteRenderer>();
				if (spriteRenderer != null)
				{
					num6 = gameObject3.transform.GetChild(0).localScale.x;
				}
			}
			spriteRenderer.sortingLayerName = "Foreground";
			spriteRenderer.sortingOrder = 10;
			// Each object gets a random uniform scale in the configured range and a 50% chance of
			// horizontal mirroring.
			float num7 = UnityEngine.Random.Range(this.foregroundRandomScaleMin, this.foregroundRandomScaleMax);
			int num8 = UnityEngine.Random.Range(0, 2);
			float num9 = 1f;
			if (num8 > 0)
			{
				num9 = -1f;
			}
			float d = gameObject3.transform.localScale.x * num7 * num9;
			float d2 = gameObject3.transform.localScale.y * num7;
			gameObject3.transform.localScale = new Vector3(d, d2, 1f);
			float num10 = 0f;
			if (spriteRenderer != null)
			{
				// The placed width is sprite width × |scale x| × |child scale|. A 4-wide sprite
				// with random scale 0.9 and child scale 1 is 3.6 wide.
				num10 = spriteRenderer.sprite.bounds.size.x * Mathf.Abs(gameObject3.transform.localScale.x) * Mathf.Abs(num6);
			}
			Debug.Log(string.Concat(new object[]
			{
				"ELEMENTWIDTH: ",
				num10,
				" CHILDSCALE: ",
				num6
			}));
			num3 += num10 / 2f + UnityEngine.Random.Range(0f, this.foregroundObjDiffXMax);
			if (num3 > num4)
			{
				UnityEngine.Object.DestroyImmediate(gameObject3);
				break;
			}
			// Foreground objects stand on the area bottom, moved by foregroundOffset.
			float num11 = areaBottom;
			gameObject3.transform.position = new Vector3(num3 + this.foregroundOffset.x, num11 + this.foregroundOffset.y, 0f);
			if (this.foregroundRandomAngle > 0f)
			{
				gameObject3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, UnityEngine.Random.Range(-this.foregroundRandomAngle, this.foregroundRandomAngle)));
			}
			num3 += num10 / 2f;
		}
	}

	/// <summary>
	/// Adds a sunset gradient and its edge under WATER_Graphics for areas without slopes. It also
	/// assigns the area's data to its WaterManager.
	/// </summary>
	private void CreateSunsetBG(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		float num2 = areaWidth + 2f;
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "WATER_Graphics");
		AreaData areaData = this.areaDataArray[area];
		gameObject.GetComponentInChildren<WaterManager>().areaData = areaData;
		if (areaData.slopeDataArray.Length > 0)
		{
			return;
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Level/GLOBAL/Sky/SKY_gradient_sunset")) as UnityEngine.GameObject;
		gameObject2.transform.parent = childByName.transform;
		gameObject2.name = "SKY_gradient_sunset";
		gameObject2.isStatic = true;
		gameObject2.layer = LayerMask.NameToLayer("ParallaxSky");
		SpriteRenderer component = gameObject2.GetComponent<SpriteRenderer>();
		// Local y is 9 minus half the sprite height, so the gradient's top edge is 9 above
		// WATER_Graphics, which is itself 4 above the area bottom.
		gameObject2.transform.localPosition = new Vector3(-1f, 10f - component.bounds.size.y / 2f - 1f, 0f);
		// The x scale simplifies to width/2 - 1. A 20-wide area gives a scale of 9.
		gameObject2.transform.localScale = new Vector3(areaWidth / 2f + num2 - areaWidth - 3f, 1f, gameObject2.transform.localScale.z);
		GameObject gameObject3 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Level/GLOBAL/Sky/SKY_gradient_sunset_edge")) as UnityEngine.GameObject;
		gameObject3.transform.parent = childByName.transform;
		gameObject3.name = "SKY_gradient_sunset_edge";
		gameObject3.isStatic = true;
		gameObject3.layer = LayerMask.NameToLayer("ParallaxSky");
		SpriteRenderer component2 = gameObject3.GetComponent<SpriteRenderer>();
		// The edge sprite sits at the area's right end in local space, at the same height as the
		// gradient.
		gameObject3.transform.localPosition = new Vector3(areaWidth / 2f, 10f - component2.bounds.size.y / 2f - 1f, 0f);
	}

	/// <summary>
	/// Tunes the wave and surface particle systems of every water background to the preset and the
	/// performance settings. Backgrounds without children are left alone.
	/// </summary>
	private void OnLevelStartUpdateWaterSurface()
	{
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName, "WaterBackground");
			if (childrenByName == null || childrenByName.Length == 0)
			{
				// An area with no water backgrounds is skipped, and later areas are still tuned.
				continue;
			}
			for (int j = 0; j < childrenByName.Length; j++)
			{
				if (childrenByName[j].transform.childCount > 0)
				{
					ParticleSystem particleSystem = null;
					ParticleSystem particleSystem2 = null;
					// The first background of each area had its wave FX removed in Build, so its
					// waves are not looked up.
					if (j != 0)
					{
						particleSystem = CalriVel.GetChildByName(childrenByName[j], "FX_Waves").GetComponent<ParticleSystem>();
						if (particleSystem != null)
						{
							particleSystem.emissionRate *= this.levelPreset.wavesBGFrequency;
							particleSystem.startColor = this.levelColorController.wavesBack;
							if (!(this.waveMaterialFlat == null))
							{
								// A wave material is chosen only when a flat material is assigned.
								// Flat, and any type other than PEAK, use the flat material.
								switch (this.levelPreset.waveTypes)
								{
								case LevelPreset.WaveType.FLAT:
									particleSystem.GetComponent<Renderer>().material = this.waveMaterialFlat;
									break;
								case LevelPreset.WaveType.PEAK:
									particleSystem.GetComponent<Renderer>().material = this.waveMaterialPeak;
									break;
								default:
									particleSystem.GetComponent<Renderer>().material = this.waveMaterialFlat;
									break;
								}
							}
						}
					}
					particleSystem2 = CalriVel.GetChildByName(childrenByName[j], "FX_WaterSurface").GetComponent<ParticleSystem>();
					if (particleSystem2 != null)
					{
						if (this.levelColorController.setWaterSurfaceColor)
						{
							particleSystem2.startColor = this.levelColorController.waterSurface;
						}
						switch (this.levelPreset.seaMotionBGType)
						{
						case LevelPreset.SeaMotionBGType.LAKE_STILL:
						case LevelPreset.SeaMotionBGType.RIVER_STILL:
						case LevelPreset.SeaMotionBGType.SEA_STILL:
							if (particleSystem != null)
							{
								// Wave particle caps are 10, 15 or 20 for still, moderate and
								// stormy water, scaled by waveAmountMod. Moderate water with a
								// modifier of 0.5 allows 7 particles.
								particleSystem.maxParticles = (int)(10f * this.performanceController.waveAmountMod);
								particleSystem.startLifetime = 2f;
							}
							break;
						case LevelPreset.SeaMotionBGType.LAKE_MODERATE:
						case LevelPreset.SeaMotionBGType.RIVER_MODERATE:
						case LevelPreset.SeaMotionBGType.SEA_MODERATE:
							particleSystem2.startLifetime = 2f;
							if (particleSystem != null)
							{
								particleSystem.maxParticles = (int)(15f * this.performanceController.waveAmountMod);
								particleSystem.startLifetime = 1.5f;
							}
							break;
						case LevelPreset.SeaMotionBGType.LAKE_STORM:
						case LevelPreset.SeaMotionBGType.RIVER_TORRENTIAL:
						case LevelPreset.SeaMotionBGType.SEA_STORM:
							particleSystem2.startLifetime = 1f;
							if (particleSystem != null)
							{
								particleSystem.maxParticles = (int)(20f * this.performanceController.waveAmountMod);
								particleSystem.startLifetime = 1f;
							}
							break;
						default:
							particleSystem2.startLifetime = (float)((int)(2f * this.performanceController.waveAmountMod));
							break;
						}
					}
					// Destroy removes only the ParticleSystem component, at the end of the frame,
					// so the settings above are harmless when the effect is switched off.
					if ((particleSystem != null && !this.performanceController.useWaveFX) || (particleSystem != null && this.levelPreset.waveTypes == LevelPreset.WaveType.NONE))
					{
						UnityEngine.Object.Destroy(particleSystem);
					}
					if (particleSystem2 != null && !this.performanceController.useSurfaceFX)
					{
						UnityEngine.Object.Destroy(particleSystem2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns cloudsMax clouds from random prefab paths inside a box given by left, width, bottom
	/// and top. Each cloud gets independent random x and y scales, so its aspect varies. Up to 50
	/// positions are tried for a spot at least 2 units from every position in cloudPositions. When
	/// none is free, the last try is used anyway. Each chosen position is added to the shared list,
	/// so later calls avoid it.
	/// </summary>
	private void OnLevelStartCreateAreaClouds(GameObject cloudsParent, int sortingOrder, Color32 cloudColor, List<string> clouds, List<Vector3> cloudPositions, int cloudsMax, float scaleMin, float scaleMax, float left, float width, float top, float bottom)
	{
		for (int i = 0; i < cloudsMax; i++)
		{
			string text = clouds[UnityEngine.Random.Range(0, clouds.Count)];
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(text)) as UnityEngine.GameObject;
			gameObject.transform.parent = cloudsParent.transform;
			gameObject.name = "cloud_additional";
			gameObject.layer = cloudsParent.layer;
			gameObject.isStatic = true;
			SpriteRenderer component = gameObject.GetComponent<SpriteRenderer>();
			component.sortingLayerName = "Background";
			component.sortingOrder = sortingOrder;
			component.color = this.levelColorController.clouds;
			gameObject.transform.localScale = new Vector3(UnityEngine.Random.Range(scaleMin, scaleMax), UnityEngine.Random.Range(scaleMin, scaleMax), 0f);
			Vector3 vector = Vector3.zero;
			for (int j = 0; j < 50; j++)
			{
				vector = new Vector3(UnityEngine.Random.Range(left, left + width), UnityEngine.Random.Range(bottom, top), 0f);
				if (this.CheckFreePosition(cloudPositions, vector, 2f))
				{
					break;
				}
			}
			cloudPositions.Add(vector);
			gameObject.transform.position = vector;
		}
	}

	/// <summary>
	/// Builds the cloud prefab list from the preset's cloud type. For each area, two cloud sets go
	/// into the back layer and two into the front layer: a horizontal strip 11 to 13 above the
	/// parallax-scaled bottom, and a 16-wide column covering the drop toward the next area.
	/// </summary>
	private void OnLevelStartCreateClouds()
	{
		List<string> list = new List<string>();
		if (this.levelPreset.cloudType == LevelPreset.CloudType.DAY_1)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day_3");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day_4");
		}
		else if (this.levelPreset.cloudType == LevelPreset.CloudType.DAY_2)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day2_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day2_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day2_3");
		}
		else if (this.levelPreset.cloudType == LevelPreset.CloudType.SUNSET)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_sunset2_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_sunset2_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_sunset2_3");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_sunset2_4");
		}
		else if (this.levelPreset.cloudType == LevelPreset.CloudType.VENICE)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day3_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day3_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_day3_3");
		}
		else if (this.levelPreset.cloudType == LevelPreset.CloudType.ARCTIC)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_arctic_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_arctic_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_arctic_3");
		}
		else if (this.levelPreset.cloudType == LevelPreset.CloudType.JAPAN)
		{
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_japan_1");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_japan_2");
			list.Add("Prefabs/Level/GLOBAL/Sky/CLOUD_japan_3");
		}
		List<Vector3> list2 = new List<Vector3>();
		float num = this.GetAreaLeft(0);
		float num2 = this.GetAreaLeft(0);
		// The 19-unit padding widens each strip, and it is subtracted again when the running x
		// advances. The running start therefore grows by exactly width × parallax speed per area.
		float num3 = 19f;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			float areaWidth = this.GetAreaWidth(i);
			float areaLeft = this.GetAreaLeft(i);
			float areaBottom = this.GetAreaBottom(i);
			GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName = CalriVel.GetChildByName(gameObject, "1 - 1 - CloudsBack");
			if (childByName == null)
			{
				// A missing back or front cloud layer stops cloud creation for this and every
				// later area.
				return;
			}
			float x = this.parallaxCameras.GetParallaxSpeed("CameraCloudsBack").x;
			float y = this.parallaxCameras.GetParallaxSpeed("CameraCloudsBack").y;
			// The strip width is width × speed + 19. Width 40 at speed 0.5 gives a 39-unit strip
			// holding width × cloudsBGFrequency clouds.
			float num4 = areaWidth * x + num3;
			float num5 = num;
			if (i == 0)
			{
				num = areaLeft + num4 - num3;
			}
			else
			{
				num = num5 + num4 - num3;
			}
			this.OnLevelStartCreateAreaClouds(childByName, -10, this.levelColorController.clouds, list, list2, (int)(areaWidth * this.levelPreset.cloudsBGFrequency), 0.3f, 0.5f, num5, num4, areaBottom * y + 13f, areaBottom * y + 11f);
			float num6 = areaBottom * y + 11f - 1.5f;
			float num7 = areaBottom * y - this.areaDataArray[i].size.y + 13f;
			// The column runs from bottom × speed - size.y + 13 up to bottom × speed + 9.5. With
			// bottom 0, speed 0.5 and size.y 9 it spans 4 to 9.5. At a frequency of 0.2 that gives
			// 5.5 × 0.2 × 10 = 11 clouds.
			int cloudsMax = (int)((num6 - num7) * this.levelPreset.cloudsBGFrequency * 10f);
			this.OnLevelStartCreateAreaClouds(childByName, -10, this.levelColorController.clouds, list, list2, cloudsMax, 0.3f, 0.5f, num + 5f, 16f, num6, num7);
			GameObject childByName2 = CalriVel.GetChildByName(gameObject, "1 - 2 - CloudsFront");
			if (childByName2 == null)
			{
				return;
			}
			x = this.parallaxCameras.GetParallaxSpeed("CameraCloudsFront").x;
			y = this.parallaxCameras.GetParallaxSpeed("CameraCloudsFront").y;
			float num8 = areaWidth * x + num3;
			float num9 = num2;
			if (i == 0)
			{
				num2 = areaLeft + num8 - num3;
			}
			else
			{
				num2 = num9 + num8 - num3;
			}
			// The spacing list is cleared only before the front set. Back clouds of the next area
			// are therefore spaced against this area's front clouds as well.
			list2.Clear();
			this.OnLevelStartCreateAreaClouds(childByName2, -9, this.levelColorController.clouds, list, list2, (int)(areaWidth * this.levelPreset.cloudsFGFrequency), 0.7f, 1f, num9, num8, areaBottom * y + 13f, areaBottom * y + 11f);
			num6 = areaBottom * y + 11f - 1.5f;
			num7 = areaBottom * y - this.areaDataArray[i].size.y + 13f;
			cloudsMax = (int)((num6 - num7) * this.levelPreset.cloudsFGFrequency * 10f);
			this.OnLevelStartCreateAreaClouds(childByName2, -9, this.levelColorController.clouds, list, list2, cloudsMax, 0.7f, 1f, num2 + 5f, 16f, num6, num7);
		}
	}

	/// <summary>
	/// Returns true when no stored position is closer than the radius. An empty list always counts
	/// as free.
	/// </summary>
	private bool CheckFreePosition(List<Vector3> objectList, Vector3 newPos, float radius)
	{
		foreach (Vector3 b in objectList)
		{
			if (Vector3.Distance(b, newPos) < radius)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the color controller's colors. The sky camera's background comes first. Then, for
	/// each area without slopes, the sunset, water backgrounds, landscape back and skyline are
	/// colored. Last come the shared middle and front landscape, the underwater ground, bubbles and
	/// light rays.
	/// </summary>
	private void OnLevelStartSetMiscColors()
	{
		GameObject.FindGameObjectWithTag("CameraSky").GetComponent<Camera>().backgroundColor = this.levelColorController.sky;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			if (this.areaDataArray[i].slopeDataArray.Length <= 0)
			{
				GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
				if (this.createSunset)
				{
					GameObject childByName2 = CalriVel.GetChildByName(childByName, "SKY_gradient_sunset");
					if (childByName2 != null)
					{
						SpriteRenderer component = childByName2.GetComponent<SpriteRenderer>();
						component.color = this.levelColorController.sunset;
					}
					GameObject childByName3 = CalriVel.GetChildByName(childByName, "SKY_gradient_sunset_edge");
					if (childByName3 != null)
					{
						SpriteRenderer component2 = childByName3.GetComponent<SpriteRenderer>();
						component2.color = this.levelColorController.sunset;
					}
				}
				GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName, "WaterBackground");
				for (int j = 0; j < childrenByName.Length; j++)
				{
					SpriteRenderer component3 = childrenByName[j].GetComponent<SpriteRenderer>();
					component3.color = this.levelColorController.waterBG;
				}
				if (this.useSecondWaterBg)
				{
					GameObject[] childrenByName2 = CalriVel.GetChildrenByName(childByName, "WaterBackground2");
					for (int k = 0; k < childrenByName2.Length; k++)
					{
						SpriteRenderer component4 = childrenByName2[k].GetComponent<SpriteRenderer>();
						component4.color = this.levelColorController.waterBG;
					}
				}
				if (this.landscapeBgGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
				{
					GameObject childByName4 = CalriVel.GetChildByName(childByName, "2 - 2 - LandscapeBack");
					if (childByName4 != null)
					{
						SpriteRenderer[] componentsInChildren = childByName4.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer spriteRenderer in componentsInChildren)
						{
							spriteRenderer.color = this.levelColorController.landscapeBG;
						}
					}
				}
				if (this.horizonTiles.Length > 0)
				{
					GameObject childByName5 = CalriVel.GetChildByName(childByName, "2 - 1 - Skyline");
					if (childByName5 != null)
					{
						SpriteRenderer[] componentsInChildren2 = childByName5.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer spriteRenderer2 in componentsInChildren2)
						{
							spriteRenderer2.color = this.levelColorController.horizon;
						}
					}
				}
			}
		}
		GameObject childByName6 = CalriVel.GetChildByName(this.levelObjectsParent, "Landscape");
		GameObject childByName7 = CalriVel.GetChildByName(childByName6, "Middle");
		GameObject childByName8 = CalriVel.GetChildByName(this.levelObjectsParent, "Underwater");
		GameObject childByName9 = CalriVel.GetChildByName(childByName8, "FX");
		GameObject childByName10 = CalriVel.GetChildByName(childByName8, "ParallaxGround");
		if (childByName7 != null)
		{
			SpriteRenderer[] componentsInChildren3 = childByName7.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer3 in componentsInChildren3)
			{
				// Sprites whose own name or whose parent's name contains "nocolor" keep their
				// colors. Foam pieces, identified by exact name, get the foam color.
				// NightLights-tagged sprites are skipped, because OnLevelStartCheckDaytime colors
				// them.
				if (!spriteRenderer3.transform.parent.name.Contains("nocolor") && !spriteRenderer3.transform.name.Contains("nocolor"))
				{
					if (spriteRenderer3.gameObject.name == "water_foam_edge_01" || spriteRenderer3.gameObject.name == "water_foam_edge_02" || spriteRenderer3.gameObject.name == "water_foam_middle_01")
					{
						spriteRenderer3.color = this.levelColorController.landscapeMiddleFoam;
					}
					else if (!spriteRenderer3.CompareTag("NightLights") && this.levelColorController.setLandscapeMiddleColors)
					{
						spriteRenderer3.color = this.levelColorController.landscapeMiddle;
					}
				}
			}
		}
		if (this.landscapeFrontGfx != LevelBuilderWatersurface.LandscapeBgGfx.NONE)
		{
			GameObject childByName11 = CalriVel.GetChildByName(childByName6, "Front");
			if (childByName11 != null)
			{
				SpriteRenderer[] componentsInChildren4 = childByName11.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer4 in componentsInChildren4)
				{
					if (!spriteRenderer4.transform.parent.name.Contains("nocolor") && !spriteRenderer4.transform.name.Contains("nocolor"))
					{
						spriteRenderer4.color = this.levelColorController.landscapeFG;
					}
				}
			}
		}
		if (childByName10.transform.childCount > 0)
		{
			SpriteRenderer[] componentsInChildren5 = childByName10.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer5 in componentsInChildren5)
			{
				spriteRenderer5.color = this.levelColorController.underWaterGround;
			}
		}
		if (this.levelPreset.underwaterBubbles)
		{
			ParticleSystem[] componentsInChildren6 = CalriVel.GetChildByName(childByName9, "Bubbles").GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particleSystem in componentsInChildren6)
			{
				particleSystem.startColor = this.levelColorController.underWaterBubbles;
			}
		}
		if (this.levelPreset.underwaterLightrays)
		{
			GameObject childByName12 = CalriVel.GetChildByName(childByName9, "Lightrays");
			if (childByName12 != null && childByName12.transform.childCount > 0)
			{
				SpriteRenderer[] componentsInChildren7 = childByName12.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer6 in componentsInChildren7)
				{
					spriteRenderer6.color = this.levelColorController.underWaterLightrays;
				}
			}
		}
	}

	/// <summary>
	/// Places one sun or moon sprite under "2 - Luminary", relative to area 0. Moons sit at left +
	/// 19 and 12 above the bottom, so left 0 and bottom 0 give (19, 12). The lower suns move lower:
	/// the very low sun sits at (22, 6).
	/// </summary>
	private void OnLevelStartCreateLuminary()
	{
		if (this.levelPreset.luminary == LevelPreset.LuminaryType.NONE)
		{
			return;
		}
		GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "2 - Luminary");
		if (childByName == null)
		{
			return;
		}
		string text = string.Empty;
		Vector3 zero = Vector3.zero;
		if (this.levelPreset.luminary == LevelPreset.LuminaryType.CRESCENT_MOON)
		{
			text = "Prefabs/Level/GLOBAL/Sky/MOON_half";
			zero = new Vector3(this.GetAreaLeft(0) + 14f + 7f - 2f, this.GetAreaBottom(0) + 12f, 0f);
		}
		else if (this.levelPreset.luminary == LevelPreset.LuminaryType.FULL_MOON)
		{
			text = "Prefabs/Level/GLOBAL/Sky/MOON_full";
			zero = new Vector3(this.GetAreaLeft(0) + 14f + 7f - 2f, this.GetAreaBottom(0) + 12f, 0f);
		}
		else if (this.levelPreset.luminary == LevelPreset.LuminaryType.HIGH_SUN)
		{
			text = "Prefabs/Level/GLOBAL/Sky/SUN_sunset_2";
			zero = new Vector3(this.GetAreaLeft(0) + 14f + 7f - 1f, this.GetAreaBottom(0) + 12.5f, 0f);
		}
		else if (this.levelPreset.luminary == LevelPreset.LuminaryType.LOW_SUN)
		{
			text = "Prefabs/Level/GLOBAL/Sky/SUN_sunset_2";
			zero = new Vector3(this.GetAreaLeft(0) + 14f + 7f - 1f, this.GetAreaBottom(0) + 10f, 0f);
		}
		else if (this.levelPreset.luminary == LevelPreset.LuminaryType.VERY_LOW_SUN)
		{
			text = "Prefabs/Level/GLOBAL/Sky/SUN_sunset_2";
			zero = new Vector3(this.GetAreaLeft(0) + 14f + 7f + 1f, this.GetAreaBottom(0) + 6f, 0f);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(text)) as UnityEngine.GameObject;
		gameObject.transform.parent = childByName.transform;
		gameObject.transform.position = zero;
		gameObject.name = "luminary";
		gameObject.layer = childByName.layer;
		SpriteRenderer component = gameObject.GetComponent<SpriteRenderer>();
		component.sortingLayerName = "Default";
		component.sortingOrder = -100;
		component.color = this.levelColorController.luminary;
	}

	/// <summary>
	/// When the preset enables it, adds the sun reflection prefab under the luminary object at the
	/// prefab's own position.
	/// </summary>
	private void OnLevelStartCreateWaterReflection()
	{
		if (!this.levelPreset.waterReflection)
		{
			return;
		}
		GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "2 - Luminary");
		if (childByName == null)
		{
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Water/WATER_FX_SunReflection")) as UnityEngine.GameObject;
		gameObject.transform.parent = childByName.transform;
		gameObject.name = "water_reflection";
	}

	/// <summary>
	/// Removes the bubble and light-ray objects that the preset turns off. This runs after
	/// OnLevelStartSetMiscColors has colored them.
	/// </summary>
	private void OnLevelStartUpdateUnderwaterEffects()
	{
		GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Bubbles");
		GameObject childByName2 = CalriVel.GetChildByName(this.levelObjectsParent, "Lightrays");
		if (!this.levelPreset.underwaterBubbles)
		{
			UnityEngine.Object.DestroyImmediate(childByName);
		}
		if (!this.levelPreset.underwaterLightrays)
		{
			UnityEngine.Object.DestroyImmediate(childByName2);
		}
	}

	/// <summary>
	/// Creates pairs of anchors every 18 units across the area. The rain anchor is 18 above the
	/// bottom and the water-reaction anchor is 9 above it. Each pair holds the weather prefab for
	/// rainType and a rain-on-water effect. NONE and any unlisted type fall back to rain.
	/// </summary>
	private void CreatePrecipitation(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		float num = areaBottom + 18f;
		float num2 = areaBottom + 9f;
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "1 - 3 - Precipitation");
		// There are floor(width/18) + 1 anchor pairs. Width 40 gives pairs centered at left + 9
		// and left + 27, plus a last pair for the 4-unit remainder.
		int num3 = (int)(areaWidth / 18f);
		float num4 = areaWidth % 18f;
		for (int i = 0; i <= num3; i++)
		{
			GameObject gameObject2 = new GameObject();
			gameObject2.transform.parent = childByName.transform;
			gameObject2.transform.localPosition = Vector3.zero;
			gameObject2.name = "anchorRaining";
			GameObject gameObject3 = new GameObject();
			gameObject3.transform.parent = childByName.transform;
			gameObject3.transform.localPosition = Vector3.zero;
			gameObject3.name = "anchorSurface";
			gameObject2.transform.position = new Vector3(areaLeft + 9f + (float)i * 18f, num, 0f);
			gameObject3.transform.position = new Vector3(areaLeft + 9f + (float)i * 18f, num2, 0f);
			GameObject gameObject4 = null;
			switch (this.rainType)
			{
			case LevelBuilderWatersurface.RainType.RAIN:
				gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_Rain")) as UnityEngine.GameObject);
				break;
			case LevelBuilderWatersurface.RainType.SNOW:
				gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_Snow")) as UnityEngine.GameObject);
				break;
			case LevelBuilderWatersurface.RainType.SNOWSTORM:
				gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_SnowStorm")) as UnityEngine.GameObject);
				break;
			case LevelBuilderWatersurface.RainType.SPRINGLEAFS:
				gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_FallingLeafs")) as UnityEngine.GameObject);
				break;
			default:
				gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_Rain")) as UnityEngine.GameObject);
				break;
			}
			GameObject gameObject5 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weather/FX_Rain_On_Water")) as UnityEngine.GameObject;
			gameObject4.transform.parent = gameObject2.transform;
			gameObject4.transform.localPosition = Vector3.zero;
			gameObject5.transform.parent = gameObject3.transform;
			gameObject5.transform.localPosition = Vector3.zero;
			gameObject4.name = "rain";
			gameObject5.name = "rainWaterReaction";
			// The last pair is removed when the width is a multiple of 18. Otherwise it is
			// narrowed by max(remainder/18, 0.25) and centered on the remainder, and its particle
			// caps are scaled by the same factor. A remainder of 4 gives 0.25 and a center at left
			// + 38.
			if (i == num3)
			{
				if (num4 == 0f)
				{
					UnityEngine.Object.DestroyImmediate(gameObject2);
					UnityEngine.Object.DestroyImmediate(gameObject3);
				}
				else
				{
					float num5 = Mathf.Max(num4 / 18f, 0.25f);
					gameObject2.transform.localScale = new Vector3(gameObject2.transform.localScale.x * num5, gameObject2.transform.localScale.y, gameObject2.transform.localScale.z);
					gameObject2.transform.position = new Vector3(areaLeft + num4 / 2f + (float)i * 18f, num, 0f);
					gameObject3.transform.position = new Vector3(areaLeft + num4 / 2f + (float)i * 18f, num2, 0f);
					ParticleSystem[] componentsInChildren = gameObject2.GetComponentsInChildren<ParticleSystem>();
					for (int j = 0; j < componentsInChildren.Length; j++)
					{
						componentsInChildren[j].maxParticles = (int)((float)componentsInChildren[j].maxParticles * num5);
					}
					ParticleSystem[] componentsInChildren2 = gameObject3.GetComponentsInChildren<ParticleSystem>();
					for (int k = 0; k < componentsInChildren2.Length; k++)
					{
						componentsInChildren2[k].maxParticles = (int)((float)componentsInChildren2[k].maxParticles * num5);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adjusts the precipitation that Build created to the preset. NONE destroys all rain and
	/// water-reaction objects. Other types recolor them, and snow, snowstorm and leaves drop the
	/// water reaction.
	/// </summary>
	private void OnLevelStartUpdatePrecipitation()
	{
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName2 = CalriVel.GetChildByName(childByName, "1 - 3 - Precipitation");
			GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName2, "rain");
			GameObject[] childrenByName2 = CalriVel.GetChildrenByName(childByName2, "rainWaterReaction");
			// A missing result for the rain lookup ends processing for this and every later area.
			if (childrenByName == null)
			{
				return;
			}
			if (this.levelPreset.precipitation == LevelPreset.PrecipitationType.NONE)
			{
				for (int j = 0; j < childrenByName.Length; j++)
				{
					UnityEngine.Object.Destroy(childrenByName[j]);
				}
				for (int k = 0; k < childrenByName2.Length; k++)
				{
					UnityEngine.Object.Destroy(childrenByName2[k]);
				}
			}
			else
			{
				ParticleSystem[] array = new ParticleSystem[childrenByName.Length];
				for (int l = 0; l < childrenByName.Length; l++)
				{
					array[l] = childrenByName[l].GetComponent<ParticleSystem>();
				}
				ParticleSystem[] array2 = new ParticleSystem[childrenByName2.Length];
				for (int m = 0; m < childrenByName2.Length; m++)
				{
					array2[m] = childrenByName2[m].GetComponent<ParticleSystem>();
				}
				for (int n = 0; n < array.Length; n++)
				{
					array[n].startColor = this.levelPreset.precipitationColor;
					if (this.levelPreset.precipitation == LevelPreset.PrecipitationType.RAIN_MODERATE)
					{
						// Moderate rain keeps 20% of the particle cap: a cap of 500 becomes 100.
						array[n].maxParticles = (int)((float)array[n].maxParticles * 0.2f);
					}
				}
				if (this.levelPreset.precipitation == LevelPreset.PrecipitationType.SNOW || this.levelPreset.precipitation == LevelPreset.PrecipitationType.SNOW_STORM || this.levelPreset.precipitation == LevelPreset.PrecipitationType.SPRINGLEAFS)
				{
					for (int num = 0; num < childrenByName2.Length; num++)
					{
						UnityEngine.Object.Destroy(childrenByName2[num]);
					}
				}
				else
				{
					for (int num2 = 0; num2 < array2.Length; num2++)
					{
						array2[num2].startColor = this.levelPreset.rainOnWaterColor;
						if (this.levelPreset.precipitation == LevelPreset.PrecipitationType.RAIN_MODERATE)
						{
							array2[num2].maxParticles = (int)((float)array2[num2].maxParticles * 0.2f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Attaches ash and heat-on-water effects to the same anchor pairs, matched by index. Both are
	/// left inactive. The last pair's caps are scaled by max(remainder/18, 0.25), as in
	/// CreatePrecipitation.
	/// </summary>
	private void CreateNukeParticleSystems(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "1 - 3 - Precipitation");
		GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName, "anchorRaining");
		GameObject[] childrenByName2 = CalriVel.GetChildrenByName(childByName, "anchorSurface");
		float num = areaWidth % 18f;
		for (int i = 0; i < childrenByName.Length; i++)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weapons/FX_Ashes")) as UnityEngine.GameObject;
			GameObject gameObject3 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FX/FX_Weapons/FX_Heat_On_Water")) as UnityEngine.GameObject;
			gameObject2.transform.parent = childrenByName[i].transform;
			gameObject2.transform.localPosition = Vector3.zero;
			gameObject3.transform.parent = childrenByName2[i].transform;
			gameObject3.transform.localPosition = Vector3.zero;
			gameObject2.name = "ashes";
			gameObject3.name = "boilingWater";
			if (i == childrenByName.Length - 1)
			{
				float num2 = Mathf.Max(num / 18f, 0.25f);
				gameObject2.GetComponent<ParticleSystem>().maxParticles = (int)((float)gameObject2.GetComponent<ParticleSystem>().maxParticles * num2);
				gameObject3.GetComponent<ParticleSystem>().maxParticles = (int)((float)gameObject3.GetComponent<ParticleSystem>().maxParticles * num2);
			}
			gameObject2.SetActive(false);
			gameObject3.SetActive(false);
		}
	}

	/// <summary>
	/// Marks each area's right edge at its bottom height.
	/// </summary>
	private void CreateAreaEndMarker(int area)
	{
		float areaWidth = this.GetAreaWidth(area);
		float areaLeft = this.GetAreaLeft(area);
		float areaBottom = this.GetAreaBottom(area);
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Helper/LEVEL_AreaEndMarker")) as UnityEngine.GameObject;
		gameObject2.transform.parent = gameObject.transform;
		gameObject2.name = "LEVEL_AreaEndMarker";
		gameObject2.transform.position = new Vector3(areaLeft + areaWidth, areaBottom, 0f);
	}

	/// <summary>
	/// Stacks starry sky tiles 9 units apart, starting 10 above area 0's bottom, enough to cover
	/// the drop to the last area. Bottoms 0 and -20 give 20/9 + 1 = 3 tiles, at y 10, 1 and -8.
	/// Only the DEFAULT star type has a prefab path.
	/// </summary>
	private void OnLevelStartCreateStars()
	{
		if (this.levelPreset.stars == LevelPreset.StarsType.NONE)
		{
			return;
		}
		float num = 9f;
		GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "1 - Stars");
		string text = string.Empty;
		if (this.levelPreset.stars == LevelPreset.StarsType.DEFAULT)
		{
			text = "Prefabs/Level/GLOBAL/Sky/STARRY_Sky_Default_14x9";
		}
		float num2 = this.GetAreaBottom(0) - this.GetAreaBottom(this.areaDataArray.Length - 1);
		int num3 = (int)(num2 / num) + 1;
		for (int i = 0; i < num3; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(text)) as UnityEngine.GameObject;
			gameObject.name = "starry_sky";
			gameObject.transform.parent = childByName.transform;
			float num4 = this.GetAreaBottom(0) + 10f - (float)i * num;
			gameObject.transform.position = new Vector3(0f, num4, 0f);
		}
	}

	/// <summary>
	/// Tints every sprite and every particle renderer under the given object. Reading
	/// Renderer.material gives each renderer its own material instance before tinting. A null
	/// object is ignored.
	/// </summary>
	private void SetCascadeColor(GameObject go, Color32 c)
	{
		if (go == null)
		{
			return;
		}
		SpriteRenderer[] componentsInChildren = go.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer in componentsInChildren)
		{
			spriteRenderer.color = c;
		}
		ParticleSystem[] componentsInChildren2 = go.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in componentsInChildren2)
		{
			particleSystem.GetComponent<Renderer>().material.color = c;
		}
	}

	/// <summary>
	/// Colors each named cascade part with its own color. Sprite parts change their sprite color
	/// and FX parts change their particle start color. A level without cascades is skipped.
	/// </summary>
	private void OnLevelStartSetCascadeColors()
	{
		GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Cascades");
		if (childByName == null)
		{
			return;
		}
		if (childByName.transform.childCount > 0)
		{
			GameObject[] childrenByName = CalriVel.GetChildrenByName(childByName, "CASCADE_0_Back");
			GameObject[] childrenByName2 = CalriVel.GetChildrenByName(childByName, "CASCADE_1_Water");
			GameObject[] childrenByName3 = CalriVel.GetChildrenByName(childByName, "CASCADE_2_Front");
			GameObject[] childrenByName4 = CalriVel.GetChildrenByName(childByName, "CASCADE_FX_Special");
			GameObject[] childrenByName5 = CalriVel.GetChildrenByName(childByName, "CASCADE_FX_Foam");
			GameObject[] childrenByName6 = CalriVel.GetChildrenByName(childByName, "CASCADE_FX_Waterflow");
			foreach (GameObject gameObject in childrenByName)
			{
				SpriteRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer in componentsInChildren)
				{
					spriteRenderer.color = this.levelColorController.cascadeBack;
				}
			}
			foreach (GameObject gameObject2 in childrenByName2)
			{
				SpriteRenderer[] componentsInChildren2 = gameObject2.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer2 in componentsInChildren2)
				{
					spriteRenderer2.color = this.levelColorController.cascadeWater;
				}
			}
			foreach (GameObject gameObject3 in childrenByName3)
			{
				SpriteRenderer[] componentsInChildren3 = gameObject3.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer3 in componentsInChildren3)
				{
					spriteRenderer3.color = this.levelColorController.cascadeFront;
				}
			}
			foreach (GameObject gameObject4 in childrenByName4)
			{
				SpriteRenderer[] componentsInChildren4 = gameObject4.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer spriteRenderer4 in componentsInChildren4)
				{
					spriteRenderer4.color = this.levelColorController.cascadeFXSpecial;
				}
			}
			foreach (GameObject gameObject5 in childrenByName5)
			{
				ParticleSystem[] componentsInChildren5 = gameObject5.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem particleSystem in componentsInChildren5)
				{
					particleSystem.startColor = this.levelColorController.cascadeFXFoam;
				}
			}
			foreach (GameObject gameObject6 in childrenByName6)
			{
				ParticleSystem[] componentsInChildren6 = gameObject6.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem particleSystem2 in componentsInChildren6)
				{
					particleSystem2.startColor = this.levelColorController.cascadeFXWaterflow;
				}
			}
		}
	}

	/// <summary>
	/// Moves each area's landscape-back container left so objects laid out with the compressed
	/// parallax width line up once the slower layer scrolls. The shift is the cumulative width
	/// including the current area × (1 - speed x), minus half the widest sprite. Area 0 gets no x
	/// shift and its local y is set to 0. With widths 40 and 30, speed 0.5 and widest sprite 6,
	/// area 1 moves by 35 - 3 = 32.
	/// </summary>
	private void OnLevelStartUpdateBGObjects()
	{
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").y;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			if (i > 0)
			{
				// Later areas also rise by bottom × (1 - speed y), so that their height follows
				// the slower vertical scroll.
				num4 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
			}
			num = this.GetAreaWidth(i);
			num2 += num;
			if (i > 0)
			{
				num3 = num2 - num2 * x - this.landscapeBGObjectWidthMax / 2f;
			}
			GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName2 = CalriVel.GetChildByName(childByName, "2 - 2 - LandscapeBack");
			if (childByName2 != null)
			{
				if (i > 0)
				{
					childByName2.transform.localPosition = new Vector3(childByName2.transform.localPosition.x - num3, childByName2.transform.localPosition.y - num4, 0f);
				}
				else
				{
					childByName2.transform.localPosition = new Vector3(childByName2.transform.localPosition.x - num3, 0f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Same compensation for the skyline containers, except that area 0 is also shifted in x. Width
	/// 40, speed 0.5 and widest sprite 6 give 20 - 3 = 17.
	/// </summary>
	private void OnLevelStartUpdateHorizon()
	{
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeBack").y;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			if (i > 0)
			{
				num4 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
			}
			num = this.GetAreaWidth(i);
			num2 += num;
			num3 = num2 - num2 * x - this.landscapeBGObjectWidthMax / 2f;
			GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName2 = CalriVel.GetChildByName(childByName, "2 - 1 - Skyline");
			if (childByName2 != null)
			{
				if (i > 0)
				{
					childByName2.transform.localPosition = new Vector3(childByName2.transform.localPosition.x - num3, childByName2.transform.localPosition.y - num4, 0f);
				}
				else
				{
					childByName2.transform.localPosition = new Vector3(childByName2.transform.localPosition.x - num3, 0f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Shifts each area's top tile container by the widths of the previous areas × (1 - front speed
	/// x), and tints its tiles. With widths 40 and 30 at speed 0.8, area 1 moves 8 and area 2 moves
	/// 14. Area 0's y is lowered by bottom × speed y, and later areas by bottom × (1 - speed y).
	/// </summary>
	private void OnLevelStartUpdateFGTopParallaxLayers()
	{
		float num = this.GetAreaWidth(0);
		float num3 = this.GetAreaLeft(0);
		float num4 = this.GetAreaBottom(0);
		float num5 = 0f;
		float num6 = 0f;
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").y;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			GameObject childByName = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName2 = CalriVel.GetChildByName(childByName, "5 - 1 - Top");
			num = this.GetAreaWidth(i);
			num3 = this.GetAreaLeft(i);
			num4 = this.GetAreaBottom(i);
			num6 = num4 * y;
			float num7 = 0f;
			if (i > 0)
			{
				num5 += this.GetAreaWidth(i - 1);
				num7 = num5 - num5 * x;
				num6 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
			}
			childByName2.transform.localPosition = new Vector3(childByName2.transform.localPosition.x - num7, childByName2.transform.localPosition.y - num6, 0f);
			if (childByName2.transform.childCount > 0)
			{
				SpriteRenderer[] componentsInChildren = childByName2.GetComponentsInChildren<SpriteRenderer>();
				for (int j = 0; j < componentsInChildren.Length; j++)
				{
					componentsInChildren[j].color = this.levelColorController.landscapeTopFG;
				}
			}
		}
	}

	/// <summary>
	/// Applies the top-layer compensation to the foreground containers under Landscape/Front, but
	/// only when that layer has content.
	/// </summary>
	private void OnLevelStartUpdateFGObjects()
	{
		float num = this.GetAreaWidth(0);
		float num3 = this.GetAreaLeft(0);
		float num4 = this.GetAreaBottom(0);
		float num5 = 0f;
		float num6 = 0f;
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").y;
		GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Landscape");
		GameObject childByName2 = CalriVel.GetChildByName(childByName, "Front");
		if (childByName2 != null)
		{
			if (childByName2.transform.childCount > 0)
			{
				for (int i = 0; i < this.areaDataArray.Length; i++)
				{
					GameObject childByName3 = CalriVel.GetChildByName(childByName2, "Area" + (i + 1));
					num = this.GetAreaWidth(i);
					num3 = this.GetAreaLeft(i);
					num4 = this.GetAreaBottom(i);
					num6 = num4 * y;
					float num7 = 0f;
					if (i > 0)
					{
						num5 += this.GetAreaWidth(i - 1);
						num7 = num5 - num5 * x;
						num6 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
					}
					childByName3.transform.localPosition = new Vector3(childByName3.transform.localPosition.x - num7, childByName3.transform.localPosition.y - num6, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Obstacle area containers receive the front layer's compensation, so gameplay obstacles stay
	/// aligned with the foreground scenery.
	/// </summary>
	private void OnLevelStartUpdateObstacleObjects()
	{
		float num = this.GetAreaWidth(0);
		float num3 = this.GetAreaLeft(0);
		float num4 = this.GetAreaBottom(0);
		float num5 = 0f;
		float num6 = 0f;
		float x = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraLandscapeFront").y;
		GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Gameplay");
		GameObject childByName2 = CalriVel.GetChildByName(childByName, "Obstacles");
		GameObject childByName3 = CalriVel.GetChildByName(childByName2, "Areas");
		if (childByName3 != null)
		{
			for (int i = 0; i < this.areaDataArray.Length; i++)
			{
				GameObject childByName4 = CalriVel.GetChildByName(childByName3, "Area" + (i + 1));
				num = this.GetAreaWidth(i);
				num3 = this.GetAreaLeft(i);
				num4 = this.GetAreaBottom(i);
				num6 = num4 * y;
				float num7 = 0f;
				if (i > 0)
				{
					num5 += this.GetAreaWidth(i - 1);
					num7 = num5 - num5 * x;
					num6 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
				}
				childByName4.transform.localPosition = new Vector3(childByName4.transform.localPosition.x - num7, childByName4.transform.localPosition.y - num6, 0f);
			}
		}
	}

	/// <summary>
	/// Shifts each underwater parallax ground container by the cumulative width including the
	/// current area × (1 - speed x), minus half a tile. Width 40 at speed 0.5 gives 20 - 2.5 = 17.5
	/// for area 0. An empty ground layer is skipped.
	/// </summary>
	private void OnLevelStartUpdateGroundParallaxLayers()
	{
		float num = this.GetAreaWidth(0);
		float num3 = this.GetAreaLeft(0);
		float num4 = this.GetAreaBottom(0);
		float num5 = 0f;
		float num6 = 0f;
		GameObject childByName = CalriVel.GetChildByName(this.levelObjectsParent, "Underwater");
		GameObject childByName2 = CalriVel.GetChildByName(childByName, "ParallaxGround");
		if (childByName2.transform.childCount == 0)
		{
			return;
		}
		float x = this.parallaxCameras.GetParallaxSpeed("CameraUnderWater").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraUnderWater").y;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			GameObject childByName3 = CalriVel.GetChildByName(childByName2, "Area" + (i + 1));
			num = this.GetAreaWidth(i);
			num3 = this.GetAreaLeft(i);
			num4 = this.GetAreaBottom(i);
			num6 = num4 * y;
			float num7 = num - num * x;
			num5 += this.GetAreaWidth(i);
			num7 = num5 - num5 * x - 2.5f;
			if (i > 0)
			{
				num6 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
			}
			childByName3.transform.localPosition = new Vector3(childByName3.transform.localPosition.x - num7, childByName3.transform.localPosition.y - num6, 0f);
		}
	}

	/// <summary>
	/// Computes a sloped area's water outline as a gizmo. The foreground is reset to local (0, 0,
	/// 1) and scaled to width × 12. Its rectangle, with x from WATER_Graphics minus half the width
	/// and y at its top, is passed to WaterManager. The resulting vertices take the foreground's z.
	/// Each sloped area adds one more gizmo component to LEVEL_Base.
	/// </summary>
	private void CreateWaterAreaSlopeGizmos(int area)
	{
		if (this.areaDataArray[area].slopeDataArray.Length == 0)
		{
			return;
		}
		GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (area + 1));
		GameObject childByName = CalriVel.GetChildByName(gameObject, "WATER_Graphics");
		Transform transform = CalriVel.GetChildByName(childByName, "WaterForeground").transform;
		transform.localPosition = new Vector3(0f, 0f, 1f);
		transform.localScale = new Vector3(this.GetAreaWidth(area), 12f, transform.localScale.z);
		Rect area2 = new Rect(childByName.transform.localPosition.x - transform.transform.localScale.x / 2f, childByName.transform.localPosition.y + transform.transform.localScale.y / 2f, transform.transform.localScale.x, transform.transform.localScale.y);
		Vector2[] verts = WaterManager.CreateWaterAreaColliderVertices(this.areaDataArray[area], area2);
		Vector3[] array = new Vector3[verts.Length];
		for (int i = 0; i < verts.Length; i++)
		{
			Vector2 vector = verts[i];
			array[i] = new Vector3(vector.x, vector.y, transform.position.z);
		}
		this.levelBaseParent.AddComponent<WaterAreaSlopeGizmo>().verts = array;
	}

	/// <summary>
	/// Fisher–Yates shuffle in place. Each index is swapped with a random index from itself to the
	/// end, since the int overload of Random.Range excludes its upper bound. Callers read the
	/// shuffled field arrays directly afterwards.
	/// </summary>
	private void randomizeArraySorting(UnityEngine.Object[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			this.swap(objects, i, UnityEngine.Random.Range(i, objects.Length));
		}
	}

	private void swap(UnityEngine.Object[] arrayObjects, int index1, int index2)
	{
		UnityEngine.Object obj = arrayObjects[index1];
		arrayObjects[index1] = arrayObjects[index2];
		arrayObjects[index2] = obj;
	}

	/// <summary>
	/// Removes the color tester once every coloring step has read from it. Destroy takes effect at
	/// the end of the frame.
	/// </summary>
	private void OnLevelStartRemoveColorHelperObj()
	{
		GameObject x = GameObject.Find("LEVEL_Color_Tester");
		if (x != null)
		{
			UnityEngine.Object.Destroy(x);
		}
	}

	/// <summary>
	/// At NIGHT, objects tagged LevelNightLife are destroyed. At other times, LevelDayLife objects
	/// are destroyed and NightLights sprites get the night light color.
	/// </summary>
	private void OnLevelStartCheckDaytime()
	{
		if (this.levelPreset.dayTime == LevelPreset.DayTime.NIGHT)
		{
			GameObject[] array = GameObject.FindGameObjectsWithTag("LevelNightLife");
			foreach (GameObject obj in array)
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
		else
		{
			GameObject[] array2 = GameObject.FindGameObjectsWithTag("LevelDayLife");
			foreach (GameObject obj2 in array2)
			{
				UnityEngine.Object.Destroy(obj2);
			}
			GameObject[] array3 = GameObject.FindGameObjectsWithTag("NightLights");
			for (int k = 0; k < array3.Length; k++)
			{
				SpriteRenderer component = array3[k].GetComponent<SpriteRenderer>();
				component.color = this.levelColorController.nightLightColor;
			}
		}
	}

	private void OnLevelStartCheckWaterType()
	{
	}

	/// <summary>
	/// Lays special weather prefabs along each area in an anchor under "1 - Sky". Only AURORA has a
	/// prefab, so any other value returns early. Anchors are shifted by the cumulative width × (1 -
	/// back cloud speed x) minus specialWidth, or minus a quarter of it for area 0. With width 40,
	/// speed 0.5 and specialWidth 17, area 0 moves 20 - 4.25 = 15.75.
	/// </summary>
	private void OnLevelStartCreateSpecialWeatherFX()
	{
		string text = string.Empty;
		float num = 0f;
		LevelBuilderWatersurface.SpecialWeatherFX specialWeatherFX = this.specialFX;
		if (specialWeatherFX == LevelBuilderWatersurface.SpecialWeatherFX.AURORA)
		{
			text = "Prefabs/FX/FX_Weather/AuroraBorealis";
			num = this.specialWidth;
		}
		if (text == string.Empty)
		{
			return;
		}
		float x = this.parallaxCameras.GetParallaxSpeed("CameraCloudsBack").x;
		float y = this.parallaxCameras.GetParallaxSpeed("CameraCloudsBack").y;
		float num2 = this.GetAreaLeft(0);
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		for (int i = 0; i < this.areaDataArray.Length; i++)
		{
			float areaWidth = this.GetAreaWidth(i);
			float areaLeft = this.GetAreaLeft(i);
			float areaBottom = this.GetAreaBottom(i);
			GameObject gameObject = CalriVel.GetChildByName(this.levelBaseParent, "Area" + (i + 1));
			GameObject childByName = CalriVel.GetChildByName(gameObject, "1 - Sky");
			GameObject gameObject2 = new GameObject();
			gameObject2.transform.parent = childByName.transform;
			gameObject2.name = "Special_FX_Anchor";
			gameObject2.transform.position = Vector3.zero;
			if (i > 0)
			{
				num6 = this.GetAreaBottom(i) - this.GetAreaBottom(i) * y;
			}
			num3 = this.GetAreaWidth(i);
			num4 += num3;
			if (i > 0)
			{
				num5 = num4 - num4 * x - num;
			}
			else
			{
				num5 = num4 - num4 * x - num / 4f;
			}
			if (i > 0)
			{
				gameObject2.transform.localPosition = new Vector3(gameObject2.transform.localPosition.x - num5, gameObject2.transform.localPosition.y - num6, 0f);
			}
			else
			{
				gameObject2.transform.localPosition = new Vector3(gameObject2.transform.localPosition.x - num5, 0f, 0f);
			}
			float num7 = areaWidth;
			float num8 = num2;
			num2 = areaLeft + num7;
			float num9 = num8;
			// Copies are centered every specialWidth from the previous area's end up to width +
			// specialWidth/2 beyond it. Start 0, width 40 and spacing 17 give centers 8.5, 25.5
			// and 42.5, and stop before 59.5.
			float num10 = num8 + num7 + num / 2f;
			while (true)
			{
				float num11 = num;
				num9 += num11 / 2f;
				if (num9 > num10)
				{
					break;
				}
				GameObject gameObject3 = UnityEngine.Object.Instantiate(Resources.Load(text)) as UnityEngine.GameObject;
				gameObject3.transform.parent = gameObject2.transform;
				gameObject3.layer = LayerMask.NameToLayer("ParallaxCloudBack");
				gameObject3.name = "special_weather_fx";
				float y2 = areaBottom + this.specialPosY;
				gameObject3.transform.localPosition = new Vector3(num9, y2, 0f);
				num9 += num11 / 2f;
			}
		}
	}

	/// <summary>
	/// Scenario used for the background and foreground landscape prefabs. NONE turns off the
	/// landscape steps in both Build and Awake.
	/// </summary>
	public enum LandscapeBgGfx
	{
		NONE,
		CANYON,
		JUNGLE,
		VENICE,
		ANTARCTICA,
		JAPAN
	}

	/// <summary>
	/// Weather prefab used by CreatePrecipitation. Whether precipitation stays, and its color,
	/// depends on the level preset at level start.
	/// </summary>
	public enum RainType
	{
		NONE,
		RAIN,
		SNOW,
		SNOWSTORM,
		SPRINGLEAFS
	}

	/// <summary>
	/// Extra sky effect added at level start. NONE skips it.
	/// </summary>
	public enum SpecialWeatherFX
	{
		NONE,
		AURORA
	}
}
