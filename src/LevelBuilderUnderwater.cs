/*
 * Builds the visuals for an underwater level. Build checks the area width, loads the base
 * hierarchy and area prefab from Resources, then places and scales the water foreground and a
 * background copy to cover the area. Awake finds the level holders already in the scene, removes
 * bubbles or light rays that the running level's preset turns off, and tints the sky camera and
 * water background from a color tester object. levelBaseParent is shared: Awake takes it from the
 * scene, and CreateBaseHierarchy replaces it with a new instance, which CreateWaterStuff then
 * searches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBuilderUnderwater : MonoBehaviour {

	public enum WaterBgGfx{
		DEFAULT
	};
												
	const float UNIT_SIZE = 100.0f;												
	const float CAM_WIDTH = 14.0f;
	const float CAM_START_OFFSET_X = 11.0f;									
	const float GROUND_TILE_WIDTH = 5.0f;
													
	/// <summary>
	/// Supplies the area's left and bottom edges. Nothing here reassigns it, so the area starts at
	/// the world origin.
	/// </summary>
	private	Vector3 	origin = new Vector3(0f,0f,0f);										
	[SerializeField]
	public 	Vector2 	areaSize;		
	public float camStartOffsetY = 10.0f;
													
	public GameObject waterBgGfx;																
													
	//Water tiles																				
	public Sprite waterGroundTile;													
	public Sprite waterGroundFillTile;												
													
	//Level holder																			
	GameObject levelBaseParent;														
	GameObject levelObjectsParent;													
													
	private LevelPreset levelPreset;
	private LevelColorTest levelColorController;
	private ParallaxCamera parallaxCameras;
	
	// Use this for initialization
	public void Awake () {
      
    // Both holders are looked up by name in the scene. The effect and color steps below need them
    // to exist already, before Build creates its own LEVEL_Base.
    levelBaseParent = GameObject.Find ("LEVEL_Base");
		levelObjectsParent = GameObject.Find ("LEVEL_Objects");
			
		parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
			
		// The preset for the running level decides which underwater effects are kept.
		levelPreset = LevelManager.SharedInstance().GetCurrentPreset(LevelManager.SharedInstance().GetRunningLevel());
			
    OnLevelStartUpdateUnderwaterEffects();
		OnLevelStartSetMiscColors();
  }
	
	public void Build() {
		Debug.Log ("LevelBuilderUnderwater::Build()");
		if(areaSize.x <= 0f){
			Debug.LogError ("areaSize.x <= 0");
			return;
		}
    
    // The width must be a whole number of ground tiles. For example, 20 passes, but 22 gives 22 %
    // 5 = 2 and stops the build.
    if(areaSize.x % GROUND_TILE_WIDTH != 0){
			Debug.LogError ("areaSize.x " + areaSize.x + " % " + GROUND_TILE_WIDTH + " != 0");
			return;
		}
      
    parallaxCameras = Camera.main.GetComponent<ParallaxCamera>();
    // CreateBaseHierarchy must run first, because it sets the levelBaseParent that
    // CreateWaterStuff searches for its Area child.
    CreateBaseHierarchy();
    CreateWaterStuff();
  }
	
	float GetAreaLeft (){              
	  return origin.x;
	}

	float GetAreaBottom (){              
	  return origin.y;
	}
  	
	//Principle hierarchy																
	void CreateBaseHierarchy (){														
	  //Create base hierarchy															
	  levelBaseParent = GameObject.Instantiate(Resources.Load("Prefabs/Level/LevelBuilder/LEVEL_Base")) as GameObject;
		// Renamed so later lookups by name find it without the "(Clone)" suffix that Unity adds.
		levelBaseParent.name = "LEVEL_Base";
		
	  //Create visual area object														
	  GameObject areaHolder = CalriVel.GetChildByName(levelBaseParent, "2 - Areas");			
	  GameObject visualAreaPrefab = GameObject.Instantiate(Resources.Load("Prefabs/Level/LevelBuilder/AREA_Prefab_Underwater")) as GameObject;
	  // Named "Area" because CreateWaterStuff and the color step look it up by this name.
	  visualAreaPrefab.name = "Area";													
	  visualAreaPrefab.transform.parent = areaHolder.transform;							
	}																					
																						
	//Creates the complete water stuff													
	void CreateWaterStuff () {															
		float areaWidth = areaSize.x;
		
    float areaLeft 		= GetAreaLeft();											
		float areaBottom	= GetAreaBottom();											
      
		float waterHeight = areaSize.y;
		
    float scaleBaseHeight = areaSize.y;
      
    GameObject areaobj = CalriVel.GetChildByName(levelBaseParent, "Area");			
		GameObject waterparentgfx = CalriVel.GetChildByName(areaobj, "WATER_Graphics");		
		
    // Centers the water graphics on the area. With origin (0,0) and size (20,10) the center is
    // (10,5), and the existing z is kept.
    waterparentgfx.transform.position =
		new Vector3(areaLeft + areaWidth/2, areaBottom + (areaSize.y/2), 
      waterparentgfx.transform.position.z);

		Transform waterforeground = CalriVel.GetChildByName(waterparentgfx, "WaterForeground").transform;
      
		waterforeground.localPosition = new Vector3(0,0,1);
    // The foreground covers the area by being scaled to its width and height.
    waterforeground.localScale = new Vector3(areaWidth, scaleBaseHeight, waterforeground.localScale.z);
      
    waterforeground.gameObject.isStatic = true;
    
    // Waterbg gfx
    GameObject bgWater = (GameObject) Instantiate(waterBgGfx);
    bgWater.name = "WaterBackground";
    bgWater.transform.parent = waterparentgfx.transform;
    bgWater.transform.localPosition =  new Vector3(0,0,1);
    // The background gets the same width and height as the area, and its z scale is copied from
    // the foreground.
    bgWater.transform.localScale = new Vector3(areaWidth, waterHeight, waterforeground.localScale.z);
    bgWater.isStatic = true;
	}
  
  private void OnLevelStartSetMiscColors(){
    
    levelColorController = GameObject.Find("LEVEL_Color_Tester").GetComponent<LevelColorTest>();

		// The sky and water colors come from the color tester object, which is found by name.
		GameObject.FindGameObjectWithTag ("CameraSky").GetComponent<Camera>().backgroundColor = levelColorController.sky;
		GameObject areaobj = CalriVel.GetChildByName(levelBaseParent, "Area");			
		GameObject waterbg = CalriVel.GetChildByName(areaobj, "WaterBackground");
		
    waterbg.GetComponent<Renderer>().material.color = levelColorController.waterBG; 
	}
  
  	private void OnLevelStartUpdateUnderwaterEffects() {
		
    GameObject ub_bubbles = CalriVel.GetChildByName(levelObjectsParent, "Bubbles");
		GameObject ub_lightrays = CalriVel.GetChildByName(levelObjectsParent, "Lightrays");
			
	  // Effects that the preset turns off are destroyed right away rather than at the end of the
	  // frame.
	  if(!levelPreset.underwaterBubbles){
		  DestroyImmediate(ub_bubbles);
	  }
			
	  if(!levelPreset.underwaterLightrays){
			DestroyImmediate(ub_lightrays);
			}
	}
	  
	  /// <summary>
	  /// Returns false as soon as any listed point is strictly closer than radius. An empty list
	  /// gives true, and a point exactly radius away counts as free.
	  /// </summary>
	  bool CheckFreePosition (List<Vector3> objectList, Vector3 newPos, float radius) {
      
      foreach (Vector3 v in objectList) {
        if (Vector3.Distance(v, newPos) < radius) {
          return false;
        }
      }
      
      return true;
    }
}	
