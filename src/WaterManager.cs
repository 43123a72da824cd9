/*
 * Simulates a 2D water surface as a row of spring-linked nodes spaced a third of a unit apart,
 * draws it with a reused pool of quad meshes, and places a trigger collider on each edge between
 * nodes. Awake registers the instance in a static list and creates a template mesh. Start measures
 * the water rectangle, picks wave settings and calls initWater. A coroutine then runs, every 0.02
 * s while the camera overlaps the area, in this order: collider culling, travelling sea-motion
 * impulses, spring physics, mesh update. Static helpers find the manager covering an x position,
 * and a banner change rebuilds all meshes and colliders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterManager : MonoBehaviour
{
	/// <summary>
	/// A travelling wave source: index is the node it pushes and moves one node right per update;
	/// velocity is how hard it pushes.
	/// </summary>
	private class SeaMotionPart
	{
		public int index;

		public float velocity;
	}

	private const int resolution = 3;

	private const int viscidity = 8;

	/// <summary>
	/// Stiffness pulling each node back to its rest height; UpdatePhysics writes the same value as
	/// the literal 0.02.
	/// </summary>
	private const float springConstant = 0.02f;

	private const float damping = 0.08f;

	private const float spread = 0.05f;

	private const float z = -1f;

	/// <summary>
	/// Depth of the water body below the surface, used as the literal 12 for mesh bottoms and the
	/// area collider.
	/// </summary>
	public const float WATER_HEIGHT = 12f;

	public const float WATER_HEIGHT_DEFAULT = 8f;

	[SerializeField]
	private GameObject[] splashes;

	[SerializeField]
	public AreaData areaData;

	private int nodeCount;

	private int edgeCount;

	private LevelBuilderWatersurface levelBuilder;

	private LevelColorTest levelColorController;

	private GameObject waterMesh;

	/// <summary>
	/// Per-node arrays, all of length nodeCount and indexed alike; y grows upward.
	/// </summary>
	private float[] xpositions;

	private float[] ypositions;

	private float[] initialYPositions;

	/// <summary>
	/// Per-node slope offset from CreateSlopeOffsetsArray, added to waRect.y to give each node's
	/// rest height.
	/// </summary>
	private float[] yoffsets;

	private float[] velocities;

	private float[] accelerations;

	private float[] leftDeltas;

	private float[] rightDeltas;

	/// <summary>
	/// Size of the quad pool, which covers only the camera window plus margins and slides along the
	/// nodes.
	/// </summary>
	private int poCount;

	private GameObject[] meshObjects;

	private Mesh[] meshes;

	/// <summary>
	/// Kept vertex arrays, so UpdateMeshes can edit them in place and reassign them without
	/// allocating.
	/// </summary>
	private Vector3[][] verticesBuffer;

	private GameObject[] colliders;

	private Collider2D waterAreaCollider;

	private const float UPDATE_DELAY = 0.02f;

	private int firstIndex;

	private int lastIndex;

	/// <summary>
	/// Water rectangle whose y is the top surface, not the bottom; the water extends 12 units down
	/// from it.
	/// </summary>
	private Rect waRect;

	/// <summary>
	/// Margin in world units added beyond each camera edge when culling colliders and meshes.
	/// </summary>
	private const int poAreaAdditionLeft = 3;

	private const int poAreaAdditionRight = 3;

	private const float COLLIDER_OFFSET_Y = -0.4f;

	private bool areaActive;

	private float smWaveFrequency;

	private float smMaxVelocity;

	private float smWidth;

	private float smRandomDistance;

	private float smRandomVelocity;

	private List<SeaMotionPart> smParts;

	/// <summary>
	/// Shared across instances; each Awake appends and only resetWaterManagers empties it.
	/// </summary>
	private static List<WaterManager> wmList = new List<WaterManager>();

	/// <summary>
	/// Set by each Awake from the running level, so every instance shares the last value.
	/// </summary>
	private static LevelConfigurations.LevelType currentLevelType;

	public bool runUpdate
	{
		get;
		set;
	}

	private void Awake()
	{
		wmList.Add(this);
		Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged += OnBannerChanged;
		LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
		currentLevelType = levelManager.GetLevelConfig(levelManager.GetRunningLevel()).levelType;
		runUpdate = true;
		levelColorController = GameObject.Find("LEVEL_Color_Tester").GetComponent<LevelColorTest>();
		// Template object: it stays active while initWater clones it into quads and is then
		// deactivated.
		waterMesh = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Water/WATER_Mesh")) as GameObject;
		waterMesh.GetComponent<MeshRenderer>().material.color = levelColorController.waterFG;
		waterMesh.GetComponent<MeshRenderer>().sortingOrder = 100;
		waterMesh.transform.parent = base.transform;
	}

	public static void resetWaterManagers()
	{
		wmList.Clear();
	}

	private void Start()
	{
		Transform transform = base.transform.FindChild("WATER_Graphics").FindChild("WaterForeground");
		Transform transform2 = base.transform.FindChild("WATER_Graphics");
		float num = -2f;
		// Example: the foreground is scaled 10×4, its parent sits at x=5, y=0, so the rect is x=0,
		// y=0+2−2=0, width 10, height 4.
		waRect = new Rect(transform2.transform.localPosition.x - transform.transform.localScale.x / 2f, transform2.transform.localPosition.y + transform.transform.localScale.y / 2f + num, transform.transform.localScale.x, transform.transform.localScale.y);
		UnityEngine.Object.Destroy(transform.gameObject);
		// Sea-motion values must be set before initWater, because InitSeaMotion reads
		// smWaveFrequency and the others.
		initSeaMotionFGValues();
		initWater();
		StartCoroutine(CoroutineUpdateWater());
	}

	public void initSeaMotionFGValues()
	{
		LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
		LevelPreset.SeaMotionFGType seaMotionFGType = levelManager.GetCurrentPreset(levelManager.GetRunningLevel()).seaMotionFGType;
		// Any type not listed leaves the fields at zero, which yields no sea-motion parts.
		// smWaveFrequency is wave sources per node and smWidth is how many nodes each side a
		// source reaches.
		switch (seaMotionFGType)
		{
		case LevelPreset.SeaMotionFGType.LAKE_STILL:
			smWaveFrequency = 0.008f;
			smMaxVelocity = 0.002f;
			smWidth = 40f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.4f;
			break;
		case LevelPreset.SeaMotionFGType.LAKE_MODERATE:
			smWaveFrequency = 0.01f;
			smMaxVelocity = 0.003f;
			smWidth = 40f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.4f;
			break;
		case LevelPreset.SeaMotionFGType.LAKE_STORM:
			smWaveFrequency = 0.04f;
			smMaxVelocity = 0.12f;
			smWidth = 0f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.5f;
			break;
		case LevelPreset.SeaMotionFGType.RIVER_STILL:
			smWaveFrequency = 0.025f;
			smMaxVelocity = 0.002f;
			smWidth = 30f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.5f;
			break;
		case LevelPreset.SeaMotionFGType.RIVER_MODERATE:
			smWaveFrequency = 0.03f;
			smMaxVelocity = 0.0035f;
			smWidth = 20f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.5f;
			break;
		case LevelPreset.SeaMotionFGType.RIVER_TORRENTIAL:
			smWaveFrequency = 0.03f;
			smMaxVelocity = 0.004f;
			smWidth = 15f;
			smRandomDistance = 0.3f;
			smRandomVelocity = 0.3f;
			break;
		case LevelPreset.SeaMotionFGType.SEA_STILL:
			smWaveFrequency = 0.01f;
			smMaxVelocity = 0.004f;
			smWidth = 46f;
			smRandomDistance = 0.1f;
			smRandomVelocity = 0.3f;
			break;
		case LevelPreset.SeaMotionFGType.SEA_MODERATE:
			smWaveFrequency = 0.02f;
			smMaxVelocity = 0.004f;
			smWidth = 36f;
			smRandomDistance = 0f;
			smRandomVelocity = 0.3f;
			break;
		case LevelPreset.SeaMotionFGType.SEA_STORM:
			smWaveFrequency = 0.02f;
			smMaxVelocity = 0.015f;
			smWidth = 40f;
			smRandomDistance = 0.1f;
			smRandomVelocity = 0.1f;
			break;
		}
	}

	/// <summary>
	/// Builds a polygon from the top-left, one point at each slope start, the top-right at the
	/// accumulated slope offset, then the two bottom corners 12 units lower. Example: size.x 10
	/// gives 31 offsets, so a slope at posX 0.5 samples index 15.
	/// </summary>
	public static Vector2[] CreateWaterAreaColliderVertices(AreaData areaData, Rect waRect)
	{
		float[] array = CreateSlopeOffsetsArray(areaData);
		SlopeData[] slopeDataArray = areaData.slopeDataArray;
		List<Vector2> list = new List<Vector2>();
		list.Add(new Vector2(waRect.x, waRect.y));
		SlopeData[] array2 = slopeDataArray;
		foreach (SlopeData slopeData in array2)
		{
			float x = waRect.x + waRect.width * slopeData.posX;
			int num = (int)((float)array.Length * slopeData.posX);
			float y = waRect.y + array[num];
			list.Add(new Vector2(x, y));
		}
		list.Add(new Vector2(waRect.x + waRect.width, waRect.y + array[array.Length - 1]));
		list.Add(new Vector2(waRect.x + waRect.width, waRect.y + array[array.Length - 1] - 12f));
		list.Add(new Vector2(waRect.x, waRect.y - 12f));
		return list.ToArray();
	}

	private void InitWaterAreaCollider()
	{
		base.gameObject.tag = "WaterAreaCollider";
		base.gameObject.layer = LayerMask.NameToLayer("Water");
		// On rebuilds the existing area collider is kept, so only the first call adds one.
		if (waterAreaCollider != null)
		{
			return;
		}
		SlopeData[] slopeDataArray = areaData.slopeDataArray;
		if (slopeDataArray.Length > 0)
		{
			PolygonCollider2D polygonCollider2D = base.gameObject.AddComponent<PolygonCollider2D>();
			waterAreaCollider = polygonCollider2D;
			polygonCollider2D.SetPath(0, CreateWaterAreaColliderVertices(areaData, waRect));
			polygonCollider2D.isTrigger = true;
		}
		else
		{
			BoxCollider2D boxCollider2D = base.gameObject.AddComponent<BoxCollider2D>();
			waterAreaCollider = boxCollider2D;
			// Centered 6 below the surface with height 12, so its top edge lies exactly at
			// waRect.y.
			boxCollider2D.offset = new Vector2(waRect.x + waRect.width / 2f, waRect.y - 6f);
			boxCollider2D.size = new Vector2(waRect.width, 12f);
			boxCollider2D.isTrigger = true;
		}
	}

	private void InitSeaMotion()
	{
		smParts = new List<SeaMotionPart>();
		// Example: 301 nodes at frequency 0.01 gives 3 parts spaced 100 apart, starting near 0,
		// 100 and 200. If the count rounds to 0 the loop never runs and the division below is
		// skipped.
		int num = Mathf.RoundToInt((float)nodeCount * smWaveFrequency);
		for (int i = 0; i < num; i++)
		{
			SeaMotionPart seaMotionPart = new SeaMotionPart();
			int num2 = nodeCount / num;
			int num3 = i * num2;
			// With smRandomDistance 0.3 and spacing 100 the jitter is an integer from −30 up to
			// 29; a start falling outside the nodes is mirrored to the other side.
			int num4 = UnityEngine.Random.Range(Mathf.RoundToInt((float)(-num2) * smRandomDistance), Mathf.RoundToInt((float)num2 * smRandomDistance));
			if (num3 + num4 >= nodeCount || num3 + num4 < 0)
			{
				seaMotionPart.index = num3 - num4;
			}
			else
			{
				seaMotionPart.index = num3 + num4;
			}
			// Strength lies between smMaxVelocity·(1−smRandomVelocity) and smMaxVelocity.
			seaMotionPart.velocity = smMaxVelocity - UnityEngine.Random.Range(0f, smRandomVelocity * smMaxVelocity);
			smParts.Add(seaMotionPart);
		}
	}

	public static float GetSlopeAreaBottomOffset(AreaData areaData)
	{
		float[] array = CreateSlopeOffsetsArray(areaData);
		return array[array.Length - 1];
	}

	private static float[] CreateSlopeOffsetsArray(AreaData areaData)
	{
		SlopeData[] slopeDataArray = areaData.slopeDataArray;
		// One entry per node for size.x·3 edges. Entry 0 is 0, and each later entry adds angle/270
		// from the last slope whose posX is at or before it. Example: angle −30 drops about 0.111
		// per node. With no slopes it stays all zero.
		int num = Mathf.RoundToInt(areaData.size.x) * 3 + 1;
		float[] array = new float[num];
		if (slopeDataArray.Length == 0)
		{
			return array;
		}
		for (int i = 1; i < num; i++)
		{
			float num2 = 0f;
			float num3 = (float)i / (float)num;
			for (int j = 0; j < slopeDataArray.Length; j++)
			{
				if (num3 >= slopeDataArray[j].posX)
				{
					num2 = slopeDataArray[j].angle;
				}
			}
			float num4 = num2 / 90f / 3f;
			array[i] = array[i - 1] + num4;
		}
		return array;
	}

	private void initWater()
	{
		waterMesh.SetActive(true);
		// Example: width 10 gives 30 edges and 31 nodes. UpdatePhysics indexes yoffsets per node,
		// so areaData.size.x must round to at least this width.
		edgeCount = Mathf.RoundToInt(waRect.width) * 3;
		nodeCount = edgeCount + 1;
		xpositions = new float[nodeCount];
		ypositions = new float[nodeCount];
		initialYPositions = new float[nodeCount];
		velocities = new float[nodeCount];
		accelerations = new float[nodeCount];
		leftDeltas = new float[nodeCount];
		rightDeltas = new float[nodeCount];
		// Example: screen width 20 and area size 50 give min(26, 50)·3 = 78 quads.
		float a = ScreenInfo.screenWidth + 3f + 3f;
		a = Mathf.Min(a, areaData.size.x);
		poCount = Mathf.RoundToInt(a * 3f);
		meshObjects = new GameObject[poCount];
		meshes = new Mesh[poCount];
		verticesBuffer = new Vector3[poCount][];
		colliders = new GameObject[edgeCount];
		for (int i = 0; i < nodeCount; i++)
		{
			ypositions[i] = waRect.y;
			initialYPositions[i] = waRect.y;
			xpositions[i] = waRect.x + waRect.width * (float)i / (float)edgeCount;
			accelerations[i] = 0f;
			velocities[i] = 0f;
		}
		yoffsets = CreateSlopeOffsetsArray(areaData);
		InitWaterAreaCollider();
		InitSeaMotion();
		for (int j = 0; j < poCount; j++)
		{
			meshes[j] = new Mesh();
			meshes[j].MarkDynamic();
			// Quad corners are top-left, top-right, then bottom-left and bottom-right 12 units
			// lower, matching the triangles 0-1-3 and 3-2-0.
			Vector3[] array = new Vector3[4]
			{
				new Vector3(xpositions[j], ypositions[j], -1f),
				new Vector3(xpositions[j + 1], ypositions[j + 1], -1f),
				new Vector3(xpositions[j], ypositions[j] - 12f, -1f),
				new Vector3(xpositions[j + 1], ypositions[j] - 12f, -1f)
			};
			Vector2[] array2 = new Vector2[4]
			{
				new Vector2(0f, 1f),
				new Vector2(1f, 1f),
				new Vector2(0f, 0f),
				new Vector2(1f, 0f)
			};
			Color32[] array3 = new Color32[array.Length];
			for (int k = 0; k < array.Length; k++)
			{
				array3[k] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			}
			int[] triangles = new int[6] { 0, 1, 3, 3, 2, 0 };
			meshes[j].vertices = array;
			meshes[j].colors32 = array3;
			meshes[j].uv = array2;
			meshes[j].triangles = triangles;
			meshes[j].Optimize();
			verticesBuffer[j] = array;
			meshObjects[j] = UnityEngine.Object.Instantiate(waterMesh, new Vector3(0f, 0f, -1f), Quaternion.identity) as GameObject;
			meshObjects[j].GetComponent<MeshFilter>().mesh = meshes[j];
			meshObjects[j].transform.parent = base.transform;
		}
		for (int l = 0; l < edgeCount; l++)
		{
			colliders[l] = new GameObject();
			colliders[l].layer = LayerMask.NameToLayer("Watersurface");
			colliders[l].AddComponent<BoxCollider2D>();
			colliders[l].isStatic = true;
			colliders[l].transform.parent = base.transform;
			// Each collider is centered on its edge, 0.4 below the rest surface plus the slope
			// offset, and scaled to the edge width.
			colliders[l].transform.position = new Vector3(waRect.x + waRect.width * ((float)l + 0.5f) / (float)edgeCount, waRect.y + -0.4f + yoffsets[l], 0f);
			colliders[l].transform.localScale = new Vector3(waRect.width / (float)edgeCount, 1f, 1f);
			colliders[l].GetComponent<BoxCollider2D>().isTrigger = true;
			colliders[l].AddComponent<WaterSplashDetector>();
			colliders[l].name = "WaterSurfaceCollider";
		}
		waterMesh.SetActive(false);
		// Everything starts hidden; the coroutine turns parts on as the camera nears.
		DisableArea();
	}

	public static float GetGlobalCurrentWaterY(float x)
	{
		// Any level type other than the enum's zero value logs an error and returns 0. It also
		// returns 0 when no manager covers x.
		if (currentLevelType != 0)
		{
			Debug.LogError("WaterManager::GetGlobalCurrentWaterY() : WaterManager is not available in underwater and space levels");
			return 0f;
		}
		WaterManager waterManagerByPosX = GetWaterManagerByPosX(x);
		if (waterManagerByPosX != null)
		{
			return waterManagerByPosX.GetCurrentWaterY(x);
		}
		return 0f;
	}

	public static WaterManager GetWaterManagerByPosX(float x)
	{
		for (int i = 0; i < wmList.Count; i++)
		{
			WaterManager waterManager = wmList[i];
			// The first registered manager whose node range contains x wins; both ends are
			// inclusive.
			if (x >= waterManager.GetLeft() && x <= waterManager.GetRight())
			{
				return waterManager;
			}
		}
		return null;
	}

	public float GetLeft()
	{
		return xpositions[0];
	}

	public float GetRight()
	{
		return xpositions[xpositions.Length - 1];
	}

	public float GetCurrentWaterYByIndex(int i)
	{
		return ypositions[i];
	}

	public float GetCurrentWaterY(float x)
	{
		// Left of node 5 it returns node 5's height. Otherwise it returns the first node at or
		// right of x, and past the last-but-one node either the last node's height (sloped) or the
		// flat rest height. At least six nodes are needed.
		if (x < xpositions[5])
		{
			return ypositions[5];
		}
		for (int i = 0; i < xpositions.Length - 1; i++)
		{
			if (xpositions[i] >= x)
			{
				return ypositions[i];
			}
		}
		if (areaData.slopeDataArray.Length > 0)
		{
			return ypositions[ypositions.Length - 1];
		}
		return waRect.y;
	}

	public void ShowWaterDrops(Vector2 pos, WaterSplashObject.SplashType splashType)
	{
		// The splash type's enum value indexes the splashes array; the clone is tinted with the
		// level's splash color and destroyed 0.3 s after its particle lifetime.
		float startLifetime = splashes[(int)splashType].GetComponent<ParticleSystem>().startLifetime;
		Vector3 position = new Vector3(pos.x, pos.y, 0f);
		Quaternion rotation = Quaternion.LookRotation(new Vector3(0f, 1f, 0f));
		GameObject gameObject = UnityEngine.Object.Instantiate(splashes[(int)splashType], position, rotation) as GameObject;
		gameObject.transform.parent = base.transform;
		LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
		Color32 startColor = levelColorController.waterSplashes;
		ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			particleSystem.startColor = startColor;
		}
		UnityEngine.Object.Destroy(gameObject, startLifetime + 0.3f);
	}

	public void ShowWaterHit(float posX, float velocity)
	{
		if (posX >= GetLeft() && posX <= GetRight())
		{
			int num = FindIndexByPosX(posX);
			// Adds straight to the nearest node's velocity; WaterSplashDetector passes a negative
			// value, pushing the surface down.
			velocities[num] += velocity;
		}
	}

	public int FindIndexByPosX(float posX)
	{
		posX = Mathf.Max(0f, posX - xpositions[0]);
		float num = xpositions[xpositions.Length - 1] - xpositions[0];
		// Example: nodes from 0 to 10 with 31 nodes and posX 5.1 give round(30·0.51) = 15.
		// Positions left of the first node clamp to 0 and those past the right clamp to the last
		// index.
		int num2 = Mathf.RoundToInt((float)(xpositions.Length - 1) * (posX / num));
		num2 = Mathf.Min(num2, xpositions.Length - 1);
		return num2;
	}

	private void DisableArea()
	{
		for (int i = 0; i < meshObjects.Length; i++)
		{
			meshObjects[i].SetActive(false);
		}
		for (int j = 0; j < colliders.Length; j++)
		{
			colliders[j].SetActive(false);
		}
	}

	private IEnumerator CoroutineUpdateWater()
	{
		while (true)
		{
			// While runUpdate is false it waits a frame without stepping. Leaving the camera's
			// range hides everything once, with areaActive guarding against repeats.
			if (runUpdate)
			{
				if (ScreenInfo.cameraRight > waRect.x && ScreenInfo.cameraLeft < waRect.x + waRect.width)
				{
					areaActive = true;
					UpdateColliders();
					UpdateSeaMotion();
					UpdatePhysics();
					UpdateMeshes();
				}
				else if (areaActive)
				{
					DisableArea();
					areaActive = false;
				}
				yield return new WaitForSeconds(0.02f);
			}
			else
			{
				yield return null;
			}
		}
	}

	private void UpdateColliders()
	{
		float num = ScreenInfo.cameraLeft - 3f;
		float num2 = ScreenInfo.cameraRight + 3f;
		firstIndex = FindIndexByPosX(num);
		lastIndex = FindIndexByPosX(num2);
		// Walks outward from each window edge, switching colliders off until it meets one already
		// off, so it expects active colliders to form one contiguous run.
		for (int num3 = firstIndex; num3 >= 0; num3--)
		{
			if (colliders[num3].activeSelf)
			{
				colliders[num3].SetActive(false);
				continue;
			}
			break;
		}
		for (int i = lastIndex; i < colliders.Length; i++)
		{
			if (colliders[i].activeSelf)
			{
				colliders[i].SetActive(false);
				continue;
			}
			break;
		}
		// lastIndex itself is excluded; within the window only edges whose left node lies inside
		// the margins are enabled.
		for (int j = firstIndex; j < lastIndex; j++)
		{
			if (xpositions[j] >= num && xpositions[j] <= num2)
			{
				colliders[j].SetActive(true);
			}
			else
			{
				colliders[j].SetActive(false);
			}
		}
	}

	private void UpdateSeaMotion()
	{
		for (int i = 0; i < smParts.Count; i++)
		{
			SeaMotionPart seaMotionPart = smParts[i];
			if (seaMotionPart.index < velocities.Length)
			{
				// The source node gets a quarter of the part's velocity. Neighbors in the inner
				// half of smWidth get a positive push that shrinks with distance, those in the
				// outer half a growing negative one. Example: width 40, v 0.004 gives +0.00075 at
				// j=10 and −0.0015 at j=30.
				velocities[seaMotionPart.index] += seaMotionPart.velocity / 2f * 0.5f;
				for (int j = 1; (float)j <= smWidth; j++)
				{
					float num;
					if ((float)j < smWidth / 2f)
					{
						num = seaMotionPart.velocity / 2f * ((smWidth - (float)j) / smWidth) * 0.5f;
					}
					else
					{
						num = (0f - seaMotionPart.velocity) / 2f * ((float)j / smWidth);
					}
					int num2 = seaMotionPart.index - j;
					int num3 = seaMotionPart.index + j;
					if (num2 >= 0)
					{
						velocities[num2] += num;
					}
					if (num3 >= velocities.Length)
					{
						// Pushes that run past the right end wrap onto nodes at the left end.
						velocities[j - 1] += num;
						continue;
					}
					velocities[num3] += num;
				}
				seaMotionPart.index++;
			}
			else
			{
				// A part that moved past the last node restarts at node 0, so waves keep
				// circulating rightward.
				seaMotionPart.index = 0;
			}
		}
	}

	private void UpdatePhysics()
	{
		float num = 0f;
		for (int i = 0; i < xpositions.Length; i++)
		{
			// Damped spring toward rest height waRect.y+yoffsets[i]; the position moves by the old
			// velocity before the acceleration is added.
			num = 0.02f * (ypositions[i] - waRect.y - yoffsets[i]) + velocities[i] * 0.08f;
			accelerations[i] = 0f - num;
			ypositions[i] += velocities[i];
			velocities[i] += accelerations[i];
		}
		// Eight spreading passes, each pulling neighbors 5% toward a node. Deltas are all computed
		// before any position moves, so the scan direction does not bias the result.
		for (int j = 0; j < 8; j++)
		{
			for (int k = 0; k < xpositions.Length; k++)
			{
				if (k > 0)
				{
					leftDeltas[k] = 0.05f * (ypositions[k] - ypositions[k - 1]);
					velocities[k - 1] += leftDeltas[k];
				}
				if (k < xpositions.Length - 1)
				{
					rightDeltas[k] = 0.05f * (ypositions[k] - ypositions[k + 1]);
					velocities[k + 1] += rightDeltas[k];
				}
			}
			for (int l = 0; l < xpositions.Length; l++)
			{
				if (l > 0)
				{
					ypositions[l - 1] += leftDeltas[l];
				}
				if (l < xpositions.Length - 1)
				{
					ypositions[l + 1] += rightDeltas[l];
				}
			}
		}
	}

	private void UpdateMeshes()
	{
		float num = ScreenInfo.cameraLeft - 3f;
		float num2 = ScreenInfo.cameraRight + 3f;
		int num3 = 0;
		// Finds the edge containing the left margin, defaulting to 0, then clamps so that every
		// quad j, which reads node start+j+1, stays in range. Example: 301 nodes and 78 quads give
		// a start of at most 222.
		for (int i = 0; i < xpositions.Length - 1; i++)
		{
			if (num >= xpositions[i] && num <= xpositions[i + 1])
			{
				num3 = i;
				break;
			}
		}
		num3 = Mathf.Min(xpositions.Length - poCount - 1, num3);
		num3 = Mathf.Max(0, num3);
		for (int j = 0; j < poCount; j++)
		{
			int num4 = num3 + j;
			if (xpositions[num4] >= num && xpositions[num4] <= num2)
			{
				if (!meshObjects[j].activeSelf)
				{
					meshObjects[j].SetActive(true);
				}
				verticesBuffer[j][0].Set(xpositions[num4], ypositions[num4], -1f);
				verticesBuffer[j][1].Set(xpositions[num4 + 1], ypositions[num4 + 1], -1f);
				// Bottoms use the initial rest height, so the base stays flat while the top edge
				// waves.
				verticesBuffer[j][2].Set(xpositions[num4], initialYPositions[num4] - 12f, -1f);
				verticesBuffer[j][3].Set(xpositions[num4 + 1], initialYPositions[num4] - 12f, -1f);
				meshes[j].vertices = verticesBuffer[j];
				meshes[j].RecalculateBounds();
			}
			else if (meshObjects[j].activeSelf)
			{
				meshObjects[j].SetActive(false);
			}
		}
	}

	private void RecreateWater()
	{
		// Destroys the meshes, their objects and the colliders. initWater then rebuilds them at
		// rest with a pool size recalculated from the current screen width.
		for (int i = 0; i < meshes.Length; i++)
		{
			UnityEngine.Object.Destroy(meshes[i]);
		}
		for (int j = 0; j < meshObjects.Length; j++)
		{
			UnityEngine.Object.Destroy(meshObjects[j]);
		}
		for (int k = 0; k < colliders.Length; k++)
		{
			UnityEngine.Object.Destroy(colliders[k]);
		}
		initWater();
	}

	private void OnBannerChanged()
	{
		RecreateWater();
	}

	private void OnDestroy()
	{
		// Unsubscribes only while the ad manager still exists.
		if (Singleton<GlobalAdManager>.SharedInstance() != null)
		{
			Singleton<GlobalAdManager>.SharedInstance().OnBannerChanged -= OnBannerChanged;
		}
	}
}
