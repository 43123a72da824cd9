/*
 * Plays a scripted scene at the ScenarioObject children. In Awake it spawns one fish prefab per
 * spot, pins each fish to its spot and applies the spot's attachments. While the scene is playing,
 * Update copies spot scale to each fish body and triggers a timed sequence of animation steps.
 * LateUpdate ends the scene when a fish enters a disrupting state, copies spot rotation and moves
 * items after the fish. StopSituation restores the fish and tears down the attachments, particles,
 * special objects, animations, audio, items and dancing scripts. The fish data, spots and scenario
 * objects are parallel arrays that share one index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FishSituations : MonoBehaviour
{

    /// <summary>
    /// When the last animation step has played, restart from step 0 instead of stopping the scene.
    /// </summary>
    [SerializeField]
    private bool loopScenario;
    [Header("Fish for Scenario:")]
    [Tooltip("Drag the fish that should be instantiated when the scenario starts.")]

    [SerializeField]
    public GameObject[] instantiateFish;

    /// <summary>
    /// Instantiated once in Awake under this object's parent. playParticles and stopParticles
    /// choose whether it is shown or hidden on start or on finish.
    /// </summary>
    [SerializeField]
    [Header("Assign Scenario Particles")]
    private GameObject particleEffect;
    [SerializeField]
    private PlayParticles playParticles;
    [SerializeField]
    private PlayParticles stopParticles;


    [SerializeField]
    [Header("Assign Special Objects")]
    [Tooltip("e.g.: Pokercards. Objects will be deactivated when the scenario stops")]
    private GameObject[] specialObjects;

    [Header("Assign Animations")]
    [Tooltip("e.g.: Scenario Movement. Animation stops when scenario stops")]
    [SerializeField]
    private Animation[] assignedAnimations;

    [Header("Test only")]
    [SerializeField]
    [Tooltip("Set the Always Update Rotation function for the fishes")]
    private bool alwaysUpdateRotation;

    [Tooltip("Script for animation of the base Object e.g Totem, BBQ")]
    [Header("Base Object animation script")]
    [SerializeField]
    private FishSituationBase baseObjectScript;

    [Header("DEBUG ONLY")]
    [SerializeField]
    private bool stopScenario;

    [Range(0.5f, 10)]
    public float timePerAnimation = 2;

    [SerializeField]
    private bool instantiateObjects = true;


    [SerializeField]
    private Vector3 spawnAreaOffset = Vector3.zero;
    /// <summary>
    /// Living-area width given to every spawned fish, and the width of the gizmo box.
    /// </summary>
    private float maxLivingArea = 10;

    [SerializeField]
    private bool startScenario;

    /// <summary>
    /// Null until InstantiateAssignedFish builds it. Entry i belongs to scenarioSpots[i] and
    /// scenarioObjects[i].
    /// </summary>
    private ScenarioFishData[] scenarioFishDataArray;

    public enum PlayParticles { NOT, ONSTART, ONFINISH };

    private GameObject[] scenarioObjects;
    private SpriteRenderer[] scenarioObjectPreviews;

    private GameObject[] scenarioObjectItems;
    /// <summary>
    /// Starting local position of each item, later used as its offset from the fish body it
    /// follows.
    /// </summary>
    private Vector3[] scenarioObjectItemPos;

    private ScenarioSpot[] scenarioSpots;

    private bool scenarioIsPlaying;

    private float animationTimer;

    /// <summary>
    /// Index of the next animation step, counted against the first spot's animation list.
    /// </summary>
    private int currentScene = 0;
    private bool isRunning;
    /// <summary>
    /// Makes ScareFishes act only once.
    /// </summary>
    private bool scared;

    private bool once = true;



    private InSightAudioController audioController;
    private GameObject scenarioFX;

    private FishSituationDancing[] dancingSituations;
    private void Awake()
    {
        // Spots and items are found by child name. The spot arrays below are sized from the
        // ScenarioObject children.
        scenarioObjects = CalriVel.GetChildrenByName(this.gameObject, "ScenarioObject");
        scenarioObjectItems = CalriVel.GetChildrenByName(this.gameObject, "ScenarioItem");

        scenarioObjectItemPos = new Vector3[scenarioObjectItems.Length];

        scenarioSpots = new ScenarioSpot[scenarioObjects.Length];
        scenarioObjectPreviews = new SpriteRenderer[scenarioObjects.Length];

        for (int i = 0; i < scenarioObjects.Length; i++)
        {
            scenarioSpots[i] = scenarioObjects[i].GetComponent<ScenarioSpot>();
            scenarioObjectPreviews[i] = scenarioObjects[i].GetComponent<SpriteRenderer>();

            // The spot's sprite is removed so the spot itself is not drawn at runtime.
            if(scenarioObjectPreviews[i] != null)
            {
                Destroy(scenarioObjectPreviews[i]);
            }
        }

        // Item positions are stored before anything moves them, so they act as fixed offsets.
        for (int i = 0; i < scenarioObjectItems.Length; i++)
        {
            scenarioObjectItemPos[i] = scenarioObjectItems[i].transform.localPosition;
        }

        // Needs scenarioObjects and scenarioSpots filled first, because each fish is placed on its
        // spot and configured from it.
        InstantiateAssignedFish();

        if (baseObjectScript != null)
        {
            baseObjectScript.StartScenario();
        }
        audioController = GetComponentInParent<InSightAudioController>();

        if(particleEffect != null)
        {
            // The effect is positioned at the parent's origin, not at this object.
            scenarioFX = Instantiate(particleEffect);
            scenarioFX.transform.parent = this.transform.parent;
            scenarioFX.transform.localPosition = Vector3.zero;
        }

        dancingSituations = GetComponentsInChildren<FishSituationDancing>();
    }

    private void Update()
    {
        if (scenarioIsPlaying)
        {

            // Loops over the fish data, but the same index is used for the spot, the spot's object
            // and the fish.
            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                ScenarioSpot scenarioSpot = scenarioSpots[i];

                // Copying the spot's scale every frame lets an animated spot resize its fish body.
                if (scenarioSpot.GetFishScaling())
                {
                    scenarioFishDataArray[i].scenarioFishBody.localScale = scenarioObjects[i].transform.localScale;
                }
            }
          
            HandleAnimation();
        }

        if (stopScenario)
        {
            stopScenario = false;
            StopSituation();
        }
    }

    private void LateUpdate()
    {
        if(scenarioIsPlaying)
        {
            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                FishController fishController = scenarioFishDataArray[i].scenarioFishController;
                // Any of these five states ends the scene and frightens every fish. StopSituation
                // clears scenarioIsPlaying, and ScareFishes sets scared, so later fish in the same
                // loop cannot repeat either call.
                switch (fishController.GetFishState())
                {
                    case FishController.State.FROZEN:
                    case FishController.State.CONFUSED:
                    case FishController.State.INLOVE:
                    case FishController.State.DEAD:
                    case FishController.State.FEAR:
                        StopSituation();
                        ScareFishes();

                        break;

                }

                // Done in LateUpdate, so the spot's rotation is read after this frame's Update
                // calls and copied onto the fish body.
                if (scenarioSpots[i].GetFishRotation())
                    scenarioFishDataArray[i].scenarioFishBody.localRotation = scenarioSpots[i].transform.localRotation;
            

            }

            for (int i = 0; i < scenarioSpots.Length; i++)
            {
                // Item i follows fish i, so items are matched to spots by index.
                if (scenarioSpots[i].itemFollowsFish)
                {
                    HandleItemAnimation(i);
                }
            }
        }

        if (stopScenario)
        {
            stopScenario = false;
            StopSituation();
        }
    }



    public void InstantiateAssignedFish()
    {
        // A fish count that differs from the spot count aborts setup: no fish data is built, yet
        // Awake continues, so later loops over the fish data would meet a null array.
        if (instantiateFish.Length != scenarioObjects.Length)
        {
            Debug.LogError("Fish count does not match the scenario spots!");
            return;
        }

        if (instantiateObjects && instantiateFish == null)
        {
            instantiateObjects = false;
        }

        if (instantiateObjects && instantiateFish != null)
        {
            scenarioFishDataArray = new ScenarioFishData[instantiateFish.Length];
            // The living area is centred on this object plus spawnAreaOffset, with y replaced by
            // each spot's height. For example, an object at (0,0,0) with offset (2,1,0) and a spot
            // at y 3 gives a centre of (2,3,0) and a width of 10.
            Vector3 position = transform.position + spawnAreaOffset;

            for (int i = 0; i < instantiateFish.Length; i++)
            {

                GameObject spawnedObj = Instantiate(instantiateFish[i]);

                scenarioFishDataArray[i] = new ScenarioFishData();

                FishController fishController = spawnedObj.GetComponent<FishController>();
                FishMovement fishMovement = spawnedObj.GetComponent<FishMovement>();
                FishCustomization fishCustomization = spawnedObj.GetComponent<FishCustomization>();
                spawnedObj.transform.parent = this.transform;
                spawnedObj.transform.position = scenarioObjects[i].transform.position;

                position.y = scenarioObjects[i].transform.position.y;
                fishMovement.UpdateLivingAreaWidth(maxLivingArea);

                fishMovement.UpdateLivingArea(position);

                // The fish is spawned first and then bound to its spot, with the spot's can-move
                // and can-change-direction flags.
                fishController.OnSpawn(null);
                fishController.OnSituationStarted(scenarioObjects[i].transform, scenarioSpots[i].GetCanMove(), scenarioSpots[i].GetCanChangeDireciton());

                //only Z position
                if (scenarioSpots[i].GetFishZPosition())
                {
                    var position2 = scenarioObjects[i].transform.position;
                    fishController.GetMyTransform().position = new Vector3(position2.x, position2.y, position2.z);
                }

                if (!scenarioSpots[i].GetCanMove())
                {
                    fishMovement.stopMovement = true;
                }


                fishMovement.AlwaysUpdateAngle = alwaysUpdateRotation;
                // Each fish starts facing its spot's lookDirection.
                fishMovement.ForceDirection(scenarioSpots[i].lookDirection, true);

                scenarioFishDataArray[i].scenarioFish = spawnedObj;
                // The "BodyGO" child is the transform that scaling, rotation and item following
                // act on.
                scenarioFishDataArray[i].scenarioFishBody = CalriVel.GetChildByName(spawnedObj, "BodyGO").transform;
                scenarioFishDataArray[i].scenarioFishController = fishController;
                scenarioFishDataArray[i].scenarioFishMovement = fishMovement;
                // Read after the optional move to the spot, so StopSituation puts the fish back at
                // this depth.
                scenarioFishDataArray[i].spawnZ = fishController.GetMyTransform().position.z;

                if (fishCustomization != null)
                {
                    // Every attachment point whose type matches one of the spot's attachments gets
                    // a renderer, the sprite and, if one is set, an object. When several spot
                    // attachments match one point, the last match's sprite remains.
                    for (int attIndex = 0; attIndex < fishCustomization.attachmentPoints.Length; attIndex++) {
                        for (int attIndexSP = 0; attIndexSP < scenarioSpots[i].attachments.Length; attIndexSP++)
                        {
                            if (fishCustomization.attachmentPoints[attIndex].attachmentType == scenarioSpots[i].attachments[attIndexSP].type)
                            {
                                fishCustomization.attachmentPoints[attIndex].CreateAttachmentRenderer();
                                fishCustomization.attachmentPoints[attIndex].SetSprite(scenarioSpots[i].attachments[attIndexSP].sprite);
                                fishCustomization.attachmentPoints[attIndex].UpdateRenderer();
                                if(scenarioSpots[i].attachments[attIndexSP].obj != null)
                                {
                                    fishCustomization.attachmentPoints[attIndex].SetObj(scenarioSpots[i].attachments[attIndexSP].obj);
                                    fishCustomization.attachmentPoints[attIndex].CreateObj();
                                }
                            }
                        }
                    }
                        
                }
            }
        }

        // Set only when fish data was built, so Update and LateUpdate never index a missing fish
        // data array.
        scenarioIsPlaying = scenarioFishDataArray != null;
    }

    /// <summary>
    /// Only the first call does anything, because isRunning is set here and not cleared anywhere in
    /// this class. It handles only the ONSTART particles; the fish were already placed in Awake.
    /// </summary>
    public void StartScenario()
    {
        if (!isRunning)
        {
            if (playParticles == PlayParticles.ONSTART)
            {
                EmitParticles();
            }

            if (stopParticles == PlayParticles.ONSTART)
            {
                StopParticles();
            }

            isRunning = true;
        }
    }

    public void StopSituation()
    {

        // StopSituation clears scenarioIsPlaying later in this block, so calling it again does
        // nothing.
        if (scenarioIsPlaying)
        {

            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                GameObject spawnedObj = scenarioFishDataArray[i].scenarioFish;
                FishCustomization fishCustomization = spawnedObj.GetComponent<FishCustomization>();


                FishController fishController = scenarioFishDataArray[i].scenarioFishController;

                // Restores each fish's depth to the z it had at spawn before the fish is released.
                Vector3 position = fishController.GetMyTransform().position;
                position.z = scenarioFishDataArray[i].spawnZ;
                fishController.GetMyTransform().position = position;

                fishController.OnSituationFinished();
                //update Angle Reset
                if (scenarioSpots[i].GetFishRotation())
                    scenarioFishDataArray[i].scenarioFishMovement.ResetUpdateAngle = true;

                // As in spawning, a missing FishCustomization skips this loop.
                for (int attIndex = 0; fishCustomization != null && attIndex < fishCustomization.attachmentPoints.Length; attIndex++)
                {
                    for (int attIndexSP = 0; attIndexSP < scenarioSpots[i].attachments.Length; attIndexSP++)
                    {
                        // Attachments marked keepAttachment stay on the fish. For the others the
                        // sprite is cleared and the point's first child object is destroyed.
                        if (scenarioSpots[i].attachments[attIndexSP].keepAttachment == false && fishCustomization.attachmentPoints[attIndex].attachmentType == scenarioSpots[i].attachments[attIndexSP].type)
                        {

                            fishCustomization.attachmentPoints[attIndex].SetSprite(null);
                            fishCustomization.attachmentPoints[attIndex].UpdateRenderer();

                            if (fishCustomization.attachmentPoints[attIndex].transform.childCount > 0)
                            {
                                Destroy(fishCustomization.attachmentPoints[attIndex].transform.GetChild(0).gameObject);
                            }

                        }
                    }
                }
                
            }

            // Clears the rotation and scaling flags on every spot, so no copying stays switched
            // on.
            for (int i = 0; i < scenarioSpots.Length; i++)
            {
                scenarioSpots[i].SetFishRotation(false);
                scenarioSpots[i].SetFishScaling(false);

            }

            if (playParticles == PlayParticles.ONFINISH)
            {
                EmitParticles();
            }

            if (stopParticles == PlayParticles.ONFINISH)
            {
                StopParticles();
            }

            if (specialObjects != null && specialObjects.Length > 0)
            {
                for (int arrayInt = 0; arrayInt < specialObjects.Length; arrayInt++)
                {
                    if(specialObjects[arrayInt] != null)
                    {
                        // Emission is switched off before the object is deactivated.
                        if(specialObjects[arrayInt].GetComponent<ParticleSystem>() != null)
                        {
                            specialObjects[arrayInt].GetComponent<ParticleSystem>().enableEmission = false;
                        }
                        specialObjects[arrayInt].SetActive(false);
                    }
                
                }
            }

            if (assignedAnimations.Length > 0)
            {
                for (int i = 0; i < assignedAnimations.Length; i++)
                {
                    assignedAnimations[i].Stop();
                }
            }

            // Cleared before the items are removed, so Update and LateUpdate stop touching the
            // fish and items from the next frame.
            scenarioIsPlaying = false;

            if (audioController != null)
            {
                audioController.StopSoundNow();
            }

            StopScenarioItems();

            if(dancingSituations != null && dancingSituations.Length > 0)
            {
                for (int i = 0; i < dancingSituations.Length; i++)
                {
                    dancingSituations[i].DisableScript();
                }
            }
        }
    }

    /// <summary>
    /// The timer starts at 0, so the first step fires on the first playing frame. With
    /// timePerAnimation 2 and three steps, triggers fire at about 0, 2 and 4 seconds. At about 6
    /// seconds the index reaches 3, and the scene loops or stops.
    /// </summary>
    private void HandleAnimation()
    {
        animationTimer -= Time.deltaTime;

        if (animationTimer <= 0)
        {

            // The step count comes from spot 0, so every other spot needs at least as many
            // animation entries.
            if (currentScene < scenarioSpots[0].animations.Length)
            {
                for (int j = 0; j < scenarioFishDataArray.Length; j++)
                {
                    // The spot turns its animation entry into an Animator parameter id. A result
                    // of 0 means no trigger for that fish in this step.
                    int sceneVal = scenarioSpots[j].MatchAnimations(scenarioSpots[j].animations[currentScene]);

                    if (sceneVal != 0)
                    {
                        scenarioFishDataArray[j].scenarioFishController.anim.SetTrigger(sceneVal);
                    }
                }

                animationTimer = timePerAnimation;
                currentScene++;
            }
            else
            {
                if (loopScenario)
                {
                    currentScene = 0;
                    animationTimer = timePerAnimation;
                }
                else
                {
                    StopSituation();
                }
            }
        }
    }

    private void HandleItemAnimation(int index)
    {
        // The item keeps its starting offset from the fish body. A body at (0,0.5,0) and an item
        // start of (1,0,0) give (1,0.5,0).
        scenarioObjectItems[index].transform.localPosition = scenarioFishDataArray[index].scenarioFishBody.localPosition + scenarioObjectItemPos[index];
    }

    private void EmitParticles()
    {
        // Tests particleEffect because scenarioFX exists only when an effect was assigned in
        // Awake.
        if (particleEffect != null)
        {
            scenarioFX.SetActive(true);
        }
    }

    private void StopParticles()
    {
        if (particleEffect != null)
        {
            scenarioFX.SetActive(false);
        }

    }

    //Additional functions
    //Activates and deactivates the spawned fishes of the scenario
    public void ActivateFish()
    {
        if (scenarioIsPlaying)
        {
            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                scenarioFishDataArray[i].scenarioFish.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the fish now but only requests the stop, so StopSituation runs in the next Update or
    /// LateUpdate.
    /// </summary>
    public void DeactivateFish()
    {
        if (scenarioIsPlaying)
        {
            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                scenarioFishDataArray[i].scenarioFish.SetActive(false);
            }
        }
        stopScenario = true;
    }

    private void StopScenarioItems()
    {
        for (int i = 0; i < scenarioObjectItems.Length; i++)
        {

            // Each item sinks and fades in its own coroutine.
            StartCoroutine(RemoveItem(i));
        }
    }

    private void ScareFishes()
    {
        if (!scared)
        {
            for (int i = 0; i < scenarioFishDataArray.Length; i++)
            {
                // Every fish is frightened away from this object's x position.
                scenarioFishDataArray[i].scenarioFishController.InstantFear(transform.position.x);
            }

            scared = true;
        }
    }

    /// <summary>
    /// The fade runs alongside the sink. The item moves down 1 unit per second until it is 2 units
    /// below its start, about 2 seconds, and is then destroyed.
    /// </summary>
    private IEnumerator RemoveItem(int item)
    {
        StartCoroutine(FadeOutItem(item));

        Vector3 startPosition = scenarioObjectItems[item].transform.localPosition;

        float movementY = 0;

        while (scenarioObjectItems[item].transform.localPosition.y > startPosition.y - 2)
        {
            movementY += Time.deltaTime;

            scenarioObjectItems[item].transform.localPosition = new Vector3(startPosition.x, startPosition.y - movementY, startPosition.z);

            yield return null;
        }

        Destroy(scenarioObjectItems[item]);

    }

    private IEnumerator FadeOutItem(int item)
    {

        SpriteRenderer sr = scenarioObjectItems[item].GetComponent<SpriteRenderer>();

        if (sr)
        {
            float alphaValue = sr.color.a;

            // Alpha falls by 1 per second, so a fully opaque item reaches 0 after about 1 second,
            // before the sink destroys it.
            while(alphaValue > 0)
            {

                alphaValue -= Time.deltaTime;

                // If the item has already been destroyed, the fade ends instead of writing to it.
                if(scenarioObjectItems[item] != null)
                {
                    sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alphaValue);
                }
                else
                {
                    alphaValue = 0;
                }
               
                yield return null;
            }
        }
    }

    /// <summary>
    /// Unlike the other fish methods it does not check scenarioIsPlaying, so it also works after
    /// the scene stopped. It needs the fish data to have been built.
    /// </summary>
    public void RetrieveFishToFishPool()
    {
        for (int i = 0; i < scenarioFishDataArray.Length; i++)
        {
            scenarioFishDataArray[i].scenarioFishController.OnRemoveFish(true);
        }

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        // Draws the living area given to the fish: maxLivingArea wide, centred on the spawn area
        // offset.
        Gizmos.DrawWireCube(transform.position + spawnAreaOffset, new Vector3(maxLivingArea, 1));
    }

    public bool GetScenarioIsPlaying()
    {
        return scenarioIsPlaying;
    }

    /// <summary>
    /// Per-fish record kept at the same index as its spot.
    /// </summary>
    public class ScenarioFishData
    {
        public GameObject scenarioFish;
        public Transform scenarioFishBody;
        public FishController scenarioFishController;
        public FishMovement scenarioFishMovement;
        public float spawnZ;
    }
}
