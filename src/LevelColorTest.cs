/*
 * Holds one editable color per visual layer of a level and writes those colors onto sprite
 * renderers and particle systems in the scene. UpdatePrefabs walks fixed, named hierarchies and
 * tints every renderer it reaches: children of this object, each AreaN container under
 * LEVEL_Base/2 - Areas, and the groups under LEVEL_Objects. The set* flags turn off some of these
 * groups. RestoreOriginalColors resets most public colors to built-in defaults and then calls
 * UpdatePrefabs, so the scene follows. ReadOutColors copies the current colors into two parallel
 * lists of values and field names.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelColorTest : MonoBehaviour
{
    
    /// <summary>
    /// When true, UpdatePrefabs also sets the start color of particle systems under
    /// LEVEL_Objects/Landscape/Middle whose object name contains FX_WaveSurge. It is off by
    /// default, so those systems keep their own color unless enabled.
    /// </summary>
    [SerializeField]
    public bool setWaterSurgeFXColor = false;
    /// <summary>
    /// Looked up by name on every UpdatePrefabs call. The length of its areaDataArray sets how many
    /// AreaN containers are tinted, and its useSecondWaterBg flag adds the WaterBackground2 pass.
    /// </summary>
    LevelBuilderWatersurface  levelBuilder;
    /// <summary>
    /// Parallel to colorNameList. ReadOutColors rebuilds both lists together so that colorList[i]
    /// holds the value of the field whose name is colorNameList[i].
    /// </summary>
    [HideInInspector]
    public List<Color> colorList;
    [HideInInspector]
    public List<string> colorNameList;

    [Header("Sky Colors")]
    [SerializeField]
    public Color sky = new Color(0.27058825f,0.78039217f,0.94509804f,1f);
    [SerializeField]
    public Color clouds = Color.white;
    [SerializeField]
    public Color sunset = Color.white;
    [SerializeField]
    public Color horizon = Color.white;
    [SerializeField]
    public Color luminary = Color.white;

    [HideInInspector]
    public bool saveOriginalsSky = true;
    /// <summary>
    /// These *Original fields are private and are read only by RestoreOriginalColors. That method
    /// first reassigns all of them in CheckOriginalColors, so the initializers written here never
    /// reach the public colors.
    /// </summary>
    Color skyOriginal = new Color(0.023529412f,0.78039217f,0.94509804f,1f);
    Color cloudsOriginal = Color.white;
    Color sunsetNewOriginal = Color.white;
    Color horizonOriginal = Color.white;
    Color luminaryColorOriginal = Color.yellow;

   [Header("Landscape Colors")]
    [SerializeField]
    public Color landscapeBG = Color.white;
    [SerializeField]
    public Color landscapeMiddle = Color.white;
    [SerializeField]
    public Color landscapeMiddleFoam = Color.white;
    [SerializeField]
    public Color landscapeFG = Color.white;
    [SerializeField]
    public Color landscapeTopFG = Color.white;
    [SerializeField]
    public Color nightLightColor = Color.yellow;

    /// <summary>
    /// Gates only the plain Middle sprites. Foam and NightLights sprites are still recolored when
    /// this is false, and RestoreOriginalColors then leaves landscapeMiddle at its current value.
    /// </summary>
    [SerializeField]
    public bool setLandscapeMiddleColors = true;


    

    [HideInInspector]
    public bool saveOriginalsLandscape = true;
    Color landscapeBGOriginal = Color.white;
    Color landscapeMiddleOriginal = Color.white;
    Color landscapeMiddleFoamOriginal = Color.white;
    Color landscapeFGOriginal = Color.white;
    Color landscapeTopFGOriginal = Color.white;

    [Header("Water Colors")]
    [SerializeField]
    public Color waterBG = Color.white;
    [SerializeField]
    public Color waterFG = new Color(0.03529412f,0.95686275f,0.39215687f, 0.3f);
    [SerializeField]
    public Color waterSplashes = Color.white;
    [SerializeField]
    public Color waterSurface = Color.white;
    [SerializeField]
    public Color wavesBack = Color.white;
    [SerializeField]
    public Color waterOverlay = Color.white;
    [SerializeField]
    public Color waterSurgeFX = Color.white;

    [HideInInspector]
    public bool saveOriginalsWater = true;
    /// <summary>
    /// Gates only the FX_WaterSurface particle systems inside each area's water backgrounds. The
    /// WaterSurface sprites under this object receive waterSurface whether this is set or not.
    /// </summary>
    [SerializeField]
    public bool setWaterSurfaceColor = true;
    Color waterBGOriginal = Color.white;
    Color waterFGOriginal = new Color(0.03529412f,0.95686275f,0.39215687f, 0.3f);
    Color waterSplashesOriginal = Color.white;
    Color waterSurfaceOriginal = new Color(0.49019608f,0.95686275f,0.8627451f,0.15686275f);
    Color wavesBackOriginal = Color.white;
    Color waterOverlayOriginal = Color.white;
    Color waterSurgeFXOriginal = Color.white; 

    [Header("Cascade Colors")]
    public bool setCascadeColors = true;
    [SerializeField]
    [Space(24)]
    public Color cascadeBack = Color.white;
    [SerializeField]
    public Color cascadeWater = Color.white;
    [SerializeField]
    public Color cascadeFront = Color.white;
    [SerializeField]
    public Color cascadeFXFoam = Color.white;
    [SerializeField]
    public Color cascadeFXSpecial = Color.white;
    [SerializeField]
    public Color cascadeFXWaterflow = Color.white;

    [HideInInspector]
    public bool saveOriginalsCascades = true;
    Color cascadeBackOriginal = Color.white;
    Color cascadeWaterOriginal = Color.white;
    Color cascadeFrontOriginal = Color.white;
    Color cascadeFXFoamOriginal = Color.white;
    Color cascadeFXSpecialOriginal = Color.white;
    Color cascadeFXWaterflowOriginal = Color.white;

    [Header("Underwater Colors")]
    [SerializeField]
    public Color underWaterGround = Color.white;
    Color underWaterGroundOriginal = Color.white;
    [SerializeField]
    public Color underWaterObjects = Color.white;
    Color underWaterObjectsOriginal = Color.white;
    [SerializeField]
    public Color underWaterLightrays = Color.white;
    Color underWaterLightraysOriginal = Color.white;
    [SerializeField]
    public Color underWaterBubbles = Color.white;
    Color underWaterBubblesOriginal = Color.white;



    [HideInInspector]
    public bool isInitialized = true;
    /// <summary>
    /// Writes the current color fields into the scene in one pass; nothing is cached between calls.
    /// Groups are tinted in the order below, and later writes overwrite earlier ones on the same
    /// renderer, so the step order decides the final color of shared sprites.
    /// </summary>
    public void UpdatePrefabs()
    {
        // Fetched fresh on each call, so a replaced or re-created builder object is picked up
        // without any extra setup.
        levelBuilder = GameObject.Find("LEVEL_Builder_Watersurface").GetComponent<LevelBuilderWatersurface>();
        GameObject clouds = CalriVel.GetChildByName(this.gameObject,"Clouds");
        SpriteRenderer[] skySprites = clouds.GetComponentsInChildren<SpriteRenderer>();
        // The sky background is the SpriteRenderer on this object itself, kept separate from the
        // cloud sprites under its Clouds child.
        SpriteRenderer skyBG = this.GetComponent<SpriteRenderer>();

        // The local GameObject named clouds hides the color field of the same name, so this.clouds
        // is needed here to reach the color.
        foreach(SpriteRenderer sr in skySprites)
        {
            sr.color = this.clouds;
        }
        skyBG.color = sky;

        // GetComponentsInChildren includes the parent object and all active descendants, so every
        // active wave sprite at any depth is tinted.
        GameObject waveBacks = CalriVel.GetChildByName(this.gameObject,"WaterWaves");
        SpriteRenderer[] waveBackSprites = waveBacks.GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer sr in waveBackSprites)
        {
            sr.color = this.wavesBack;
        }

        GameObject waterSurfaceObject = CalriVel.GetChildByName(this.gameObject,"WaterSurface");
        SpriteRenderer[] waterSurfaceObjects = waterSurfaceObject.GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer sr in waterSurfaceObjects)
        {
            sr.color = this.waterSurface;
        }

        // Scene-wide containers. If any of them is missing the method returns here, after the sky,
        // clouds, waves and water-surface sprites under this object have already been recolored.
        GameObject areas = GameObject.Find("LEVEL_Base");
        GameObject areasContainer=  CalriVel.GetChildByName(areas,"2 - Areas");
        GameObject objects = GameObject.Find("LEVEL_Objects");
        if(areas == null || areasContainer == null || objects==null)
        {
            return;
        }
        // Areas are matched by a 1-based name: index 0 tints Area1 and index 2 tints Area3. The
        // builder's area count must therefore match the AreaN children that exist.
        for(int i =0;i<levelBuilder.areaDataArray.Length;i++)
        {
            GameObject container = CalriVel.GetChildByName(areasContainer,"Area" + (i+1));
            GameObject skyContainer = CalriVel.GetChildByName(container,"1 - Sky");
            GameObject landscape = CalriVel.GetChildByName(container,"2 - Landscape");
            SpriteRenderer[] skylines = CalriVel.GetChildByName(landscape,"2 - 1 - Skyline").GetComponentsInChildren<SpriteRenderer>();
            SpriteRenderer[] landscapeBacks = CalriVel.GetChildByName(landscape,"2 - 2 - LandscapeBack").GetComponentsInChildren<SpriteRenderer>();


            GameObject water = CalriVel.GetChildByName(container,"3 - Water");
            GameObject container3_1 = CalriVel.GetChildByName(water,"3 - 1 - WaterObject");
            GameObject[] waterBackgrounds = CalriVel.GetChildrenByName(container3_1,"WaterBackground");
            SpriteRenderer waterForeground = CalriVel.GetChildByName(container3_1,"WaterForeground").GetComponent<SpriteRenderer>();
            // Every sprite under the water object, including the water backgrounds and the
            // foreground fetched just above.
            SpriteRenderer[] sprites = container3_1.GetComponentsInChildren<SpriteRenderer>();



            foreach(SpriteRenderer sr in landscapeBacks)
            {
                sr.color = landscapeBG;
            }


            foreach(SpriteRenderer sr in skylines)
            {
                sr.color = horizon;
            }

            // sunset is written first to every sprite in the water object. The water background
            // and foreground steps below then overwrite their own sprites, so sunset stays only on
            // the remaining ones. If this loop ran after them, the water layers would end up
            // sunset-colored.
            foreach(SpriteRenderer sr in sprites)
            {
                sr.color = sunset;
            }

            foreach(GameObject wb in waterBackgrounds)
            {
                SpriteRenderer sr = wb.GetComponent<SpriteRenderer>();
                sr.color = waterBG;
                // FX_WaterSurface is searched for only when the background has children. Its
                // particle start color then follows waterSurface, the same color used for the
                // WaterSurface sprites.
                if(wb.transform.childCount >0)
                {
                    GameObject wsurface = CalriVel.GetChildByName(wb,"FX_WaterSurface");
                    if(wsurface != null && setWaterSurfaceColor)
                    {
                        ParticleSystem ps = wsurface.GetComponent<ParticleSystem>();
                        ps.startColor = waterSurface;
                    }
                }
            }

            // The second background layer shares waterBG with the first, so one color drives both
            // layers.
            if(levelBuilder.useSecondWaterBg)
            {
                GameObject[] waterBG2 = CalriVel.GetChildrenByName(container3_1,"WaterBackground2");
                foreach(GameObject wgo in waterBG2)
                {
                    SpriteRenderer sr = wgo.GetComponent<SpriteRenderer>();
                    sr.color = waterBG;
                }   
            }

            // Runs after the sunset loop on purpose, so the foreground ends up with waterFG.
            waterForeground.color = waterFG;

            GameObject container5 = CalriVel.GetChildByName(container,"5 - 1 - Top");

            // An empty top container is skipped; otherwise every sprite in it gets landscapeTopFG.
            if(container5.transform.childCount >0)
            {
                SpriteRenderer[] topSprites = container5.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer sr in topSprites)
                {
                    sr.color = landscapeTopFG;
                }
            }

            GameObject underwater = CalriVel.GetChildByName(container,"4 - Underwater");
            // Uses the same underWaterGround color as the ParallaxGround sprites tinted near the
            // end of the method.
            SpriteRenderer[] ground = CalriVel.GetChildByName(underwater,"4 - 1 - Ground").GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sr in ground)
            {
                sr.color = underWaterGround;
            }

        }

       

        // From here on the pass covers the shared objects under LEVEL_Objects, which are tinted
        // once rather than per area.
        GameObject landscapeObject = CalriVel.GetChildByName(objects,"Landscape");

        SpriteRenderer[] landscapeMiddleSprites = CalriVel.GetChildByName(landscapeObject,"Middle").GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] landscapeFrontSprites = CalriVel.GetChildByName(landscapeObject,"Front").GetComponentsInChildren<SpriteRenderer>();



        GameObject waterFrontTiles = CalriVel.GetChildByName(objects,"WaterFrontTiles");
        GameObject overlay = CalriVel.GetChildByName(objects,"Overlay");



        foreach(SpriteRenderer sr in landscapeMiddleSprites)
        {

            // A sprite is skipped when its own name or its parent's name contains nocolor. This
            // test runs before the tag test, so a nocolor night light also keeps its color.
            if(sr.transform.parent.name.Contains("nocolor")  || sr.transform.name.Contains("nocolor"))
            {
                continue;
            }


            // Sprites tagged NightLights take nightLightColor and skip the foam and middle rules
            // below.
            if( sr.CompareTag("NightLights"))
            {
                sr.color = nightLightColor;
                continue;
            }        
            // Only a parent named exactly FX_Foam selects the foam color, and that color is
            // applied whether or not setLandscapeMiddleColors is set.
            if(sr.transform.parent.gameObject.name != "FX_Foam")
            {
                if(setLandscapeMiddleColors)
                {
                    sr.color = landscapeMiddle;
                }
            }
            else
            {
                sr.color = landscapeMiddleFoam;
            }
        }

        if(setWaterSurgeFXColor)
        {
            // Matches by substring, so any particle system under Middle whose name contains
            // FX_WaveSurge is tinted, whatever else its name holds.
            ParticleSystem[] pss = CalriVel.GetChildByName(landscapeObject,"Middle").GetComponentsInChildren<ParticleSystem>();
            if(pss != null && pss.Length>0)
            {
                for(int i=0;i<pss.Length;i++)
                {
                    ParticleSystem ps = pss[i];
                    if(ps.gameObject.name.Contains("FX_WaveSurge"))
                    {
                        ps.startColor = waterSurgeFX;
                    }
                }
            }
        }



        foreach(SpriteRenderer sr in landscapeFrontSprites)
        {
            // The same nocolor opt-out as the Middle loop; every other front sprite gets
            // landscapeFG.
            if(sr.transform.parent.name.Contains("nocolor")  || sr.transform.name.Contains("nocolor"))
            {
                continue;
            }
            sr.color = landscapeFG;
        }


        // WaterFrontTiles share waterFG with each area's WaterForeground, so changing one color
        // affects both.
        if(waterFrontTiles.transform.childCount >0)
        {
            SpriteRenderer[] sprites = waterFrontTiles.GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sr in sprites)
            {
                sr.color = waterFG;
            }
        }

        // Overlay sprites are tinted only when the container has children.
        if(overlay.transform.childCount >0)
        {
            SpriteRenderer[] sprites = overlay.GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sr in sprites)
            {
                sr.color = waterOverlay;
            }
        }

        GameObject cascades = CalriVel.GetChildByName(objects,"Cascades");

        // The cascade groups are looked up by name under Cascades. Back, water, front and special
        // are sprite groups. Foam and waterflow are particle groups, and only their start color is
        // set.
        if(cascades.transform.childCount >0 && setCascadeColors) 
        {
            GameObject[] cbacks = CalriVel.GetChildrenByName(cascades,"CASCADE_0_Back");
            GameObject[] cwaters = CalriVel.GetChildrenByName(cascades,"CASCADE_1_Water");
            GameObject[] cfronts = CalriVel.GetChildrenByName(cascades,"CASCADE_2_Front");
            GameObject[] cspecFx = CalriVel.GetChildrenByName(cascades,"CASCADE_FX_Special");
            GameObject[] cfoamFx = CalriVel.GetChildrenByName(cascades,"CASCADE_FX_Foam");
            GameObject[] cwaterFx = CalriVel.GetChildrenByName(cascades,"CASCADE_FX_Waterflow");

            foreach(GameObject go in cbacks)
            {
                SpriteRenderer[] sprites = go.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer sr in sprites)
                {
                    sr.color = cascadeBack;
                }
            }
            foreach(GameObject go in cwaters)
            {
                SpriteRenderer[] sprites = go.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer sr in sprites)
                {
                    sr.color = cascadeWater;
                }
            }
            foreach(GameObject go in cfronts)
            {
                SpriteRenderer[] sprites = go.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer sr in sprites)
                {
                    sr.color = cascadeFront;
                }
            }
            foreach(GameObject go in cspecFx)
            {
                SpriteRenderer[] sprites = go.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer sr in sprites)
                {
                    sr.color = cascadeFXSpecial;
                }
            }
            foreach(GameObject go in cfoamFx)
            {
                // Setting a particle system's start color affects particles emitted from then on;
                // particles already alive keep their color.
                ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
                foreach(ParticleSystem ps in particles)
                {
                    ps.startColor = cascadeFXFoam;
                }
            }
            foreach(GameObject go in cwaterFx)
            {
                ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
                foreach(ParticleSystem ps in particles)
                {
                    ps.startColor = cascadeFXWaterflow;
                }
            }
        }

        // ParallaxGround reuses underWaterGround, the same color as each area's 4 - 1 - Ground
        // sprites.
        GameObject underWater = CalriVel.GetChildByName(objects,"Underwater");
        GameObject underWaterFX = CalriVel.GetChildByName(underWater,"FX");
        SpriteRenderer[] underWaterGroundSprites = CalriVel.GetChildByName(underWater,"ParallaxGround").GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer sr in underWaterGroundSprites)
        {
            sr.color = underWaterGround;
        }

        ParticleSystem[] uwPs = CalriVel.GetChildByName(underWaterFX,"Bubbles").GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in uwPs)
        {
            ps.startColor = underWaterBubbles;
        }    

        // Lightrays may be absent or empty, and both cases are skipped.
        GameObject uwLightRays = CalriVel.GetChildByName(underWaterFX,"Lightrays");

        if(uwLightRays != null && uwLightRays.transform.childCount>0)
        {
            SpriteRenderer[] uwSprites = uwLightRays.GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sr in uwSprites)
            {
                sr.color = underWaterLightrays;
            }
        }   

        // Underwater detail sprites all receive underWaterObjects.
        SpriteRenderer[] uwdetails  = CalriVel.GetChildByName(underWater,"Details").GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer sr in uwdetails)
        {
            sr.color = underWaterObjects;
        }
    }

    /// <summary>
    /// Sets every *Original field to a fixed default: white for most, yellow for the luminary, and
    /// fixed RGBA constants for sky, waterFG and waterSurface. The sky and waterFG constants equal
    /// the initializers of the public sky and waterFG fields.
    /// </summary>
    void CheckOriginalColors()
    {

        skyOriginal = new Color(0.27058825f,0.78039217f,0.94509804f,1f);
        cloudsOriginal = Color.white;
        sunsetNewOriginal = Color.white;
        horizonOriginal = Color.white;
        luminaryColorOriginal = Color.yellow;
        landscapeBGOriginal = Color.white;
        landscapeMiddleOriginal = Color.white;
        landscapeMiddleFoamOriginal = Color.white;
        landscapeFGOriginal = Color.white;
        landscapeTopFGOriginal = Color.white;

        waterBGOriginal = Color.white;
        waterFGOriginal = new Color(0.03529412f,0.95686275f,0.39215687f, 0.3f);
        waterSplashesOriginal = Color.white;
        waterSurfaceOriginal = new Color(0.49019608f,0.95686275f,0.8627451f,0.15686275f);
        wavesBackOriginal = Color.white;
        cascadeBackOriginal = Color.white;
        cascadeWaterOriginal = Color.white;
        cascadeFrontOriginal = Color.white;

        cascadeFXFoamOriginal = Color.white;

        cascadeFXSpecialOriginal = Color.white;


        cascadeFXWaterflowOriginal = Color.white;
        underWaterGroundOriginal = Color.white;
        underWaterObjectsOriginal = Color.white;
        underWaterBubblesOriginal = Color.white;
        underWaterLightraysOriginal = Color.white;
        waterOverlayOriginal = Color.white;
        waterSurgeFXOriginal = Color.white;


    }
    /// <summary>
    /// Resets only the colors assigned below and then reapplies them to the scene. luminary,
    /// nightLightColor, waterSplashes and the six cascade colors keep their current values.
    /// landscapeMiddle is reset only when setLandscapeMiddleColors is true, matching how
    /// UpdatePrefabs applies it.
    /// </summary>
    public void RestoreOriginalColors(bool initialized)
    {
        // Must run first, because the *Original fields are read right after it.
        CheckOriginalColors();
        this.sky = skyOriginal;

        this.clouds= cloudsOriginal;

        this.horizon = horizonOriginal;

        this.sunset = sunsetNewOriginal;

        this.landscapeBG= landscapeBGOriginal;

        this.landscapeMiddleFoam = landscapeMiddleFoamOriginal;

        if(setLandscapeMiddleColors)
        {
            this.landscapeMiddle = landscapeMiddleOriginal;

        }

        this.landscapeFG = landscapeFGOriginal;

        this.landscapeTopFG = landscapeTopFGOriginal;

        this.waterBG = waterBGOriginal;

        this.waterFG = waterFGOriginal;

        this.wavesBack = wavesBackOriginal;

        this.waterSurface = waterSurfaceOriginal;


        this.waterOverlay = waterOverlayOriginal;
        this.underWaterGround = underWaterGroundOriginal;
        this.underWaterObjects = underWaterObjectsOriginal;
        this.underWaterBubbles = underWaterBubblesOriginal;
        this.underWaterLightrays= underWaterLightraysOriginal;
        this.waterSurgeFX = waterSurgeFXOriginal ;
        // Pushes the restored values to the scene. Without this call only the field values would
        // change, not the renderers.
        UpdatePrefabs();
    }
    /// <summary>
    /// Rebuilds the two lists as 28 index-aligned pairs in a fixed order; for example, index 0 is
    /// nightLightColor and index 1 is sky. Color is a struct, so the lists hold copies and do not
    /// follow later field edits until this runs again.
    /// </summary>
    public void ReadOutColors()
    {
        // Reuses the existing lists when they already hold entries, otherwise allocates new ones.
        // Both lists are emptied or replaced together, so no stale pairs remain.
        if(colorList.Count>0)
        {
            colorList.Clear();
            colorNameList.Clear();
        }
        else
        {
            this.colorList = new List<Color>();
            this.colorNameList = new List<string>();
        }

        colorList.Add(nightLightColor);
        colorNameList.Add("nightLightColor");

        colorList.Add(sky);
        colorNameList.Add("sky");

        colorList.Add(clouds);
        colorNameList.Add("clouds");

        colorList.Add(sunset);
        colorNameList.Add("sunset");

        colorList.Add(horizon);
        colorNameList.Add("horizon");

        colorList.Add(luminary);
        colorNameList.Add("luminary");

        colorList.Add(landscapeBG);
        colorNameList.Add("landscapeBG");

        colorList.Add(landscapeMiddle);
        colorNameList.Add("landscapeMiddle");

        colorList.Add(landscapeMiddleFoam);
        colorNameList.Add("landscapeMiddleFoam");

        colorList.Add(landscapeFG);
        colorNameList.Add("landscapeFG");

        colorList.Add(landscapeTopFG);
        colorNameList.Add("landscapeTopFG");

        colorList.Add(waterBG);
        colorNameList.Add("waterBG");

        colorList.Add(waterFG);
        colorNameList.Add("waterFG");

        colorList.Add(waterSplashes);
        colorNameList.Add("waterSplashes");

        colorList.Add(waterSurface);
        colorNameList.Add("waterSurface");

        colorList.Add(wavesBack);
        colorNameList.Add("wavesBack");

        colorList.Add(cascadeBack);
        colorNameList.Add("cascadeBack");

        colorList.Add(cascadeWater);
        colorNameList.Add("cascadeWater");

        colorList.Add(cascadeFront);
        colorNameList.Add("cascadeFront");

        colorList.Add(cascadeFXFoam);
        colorNameList.Add("cascadeFXFoam");

        colorList.Add(cascadeFXSpecial);
        colorNameList.Add("cascadeFXSpecial");

        colorList.Add(cascadeFXWaterflow);
        colorNameList.Add("cascadeFXWaterflow");

        colorList.Add(underWaterGround);
        colorNameList.Add("underWaterGround");

        colorList.Add(underWaterObjects);
        colorNameList.Add("underWaterObjects");

        colorList.Add(underWaterBubbles);
        colorNameList.Add("underWaterBubbles");

        colorList.Add(underWaterLightrays);
        colorNameList.Add("underWaterLightrays");

        colorList.Add(waterOverlay);
        colorNameList.Add("waterOverlay");

        colorList.Add(waterSurgeFX);
        colorNameList.Add("waterSurgeFX");

        // Each Add is paired with a name, so the counts differ only if an edit adds one without
        // the other. The mismatch is logged, not thrown.
        if(colorList.Count != colorNameList.Count)
        {
            Debug.Log("WRONG LIST SIZES! colorList " + colorList.Count + " nameList " + colorNameList.Count);
        }
    }
}
