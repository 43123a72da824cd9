/*
 * Runs a boss fish attack that reveals a row of spawned objects under the water. The fish either
 * swims to each spot in turn, reveals them all where it stands, or reveals them and then swims to
 * one spot to heal. Start builds one container per spawn point below the water line, instantiates
 * the hidden prefab in each, and collects its LifetimeObject and DestroyableObject components;
 * entry i of those lists is then read as spawn point i. StartBehaviour leads to CheckSpawnpoints,
 * which starts the monitoring coroutines and then either the movement chain (driven by
 * ReachedDestinationPosition) or SpawnObjects. FinishBehaviour and CancelBehaviour both end in
 * FinishSpawning, and CheckBossAlive fades everything out once the boss zone is over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishSpawnObjectsBehaviour : FishBehaviourNormal
{
    /// <summary>
    /// Number of spawn points Start builds; ReachedDestinationPosition also treats spawnAmount - 1
    /// as the last index of the move-and-spawn chain.
    /// </summary>
    public int spawnAmount = 3;
    public GameObject spawnObject;
    public float spawnObjectLifetime;
    public float spawnObjectHealth;
    /// <summary>
    /// Heal mode: the objects appear in place, then the fish swims to one of them to heal. Start
    /// clears both this and moveToSpotsToSpawn if both are set.
    /// </summary>
    public bool moveToSpotForHeal = false;
    public bool useCamShake;

    /// <summary>
    /// Added to the spawn point's y when the fish picks its destination next to a spot.
    /// </summary>
    public float spawnedObjectOffsetY;

    public string[] movementSounds;
    public bool animationBasedSoundUse;
    public float soundStartDelay;

    private bool searchTarget = true;
    private bool searchActive = false;

    [SerializeField]
    private float searchTargetTime = 6.0f;

    private BoatController boatController;

    public SpawnPointObject[] spawnPoints;
    /// <summary>
    /// Move-and-spawn mode: each object is revealed only when the fish reaches its spot.
    /// </summary>
    public bool moveToSpotsToSpawn = true;

    /// <summary>
    /// Spot the fish is heading to. ReachedDestinationPosition advances it, and both modes wrap it
    /// back to 0.
    /// </summary>
    private int currentSpawnPointIndex = 0;

    private Vector2 startPosition;

    private CameraShake camShake;

    private ParticleSystem healFX;
    private GameObject healFXObj;

    /// <summary>
    /// Lifetime components found under each container, indexed like spawnPoints.
    /// </summary>
    private List<LifetimeObject> ltos;

    private List<DestroyableObject> desObjs;

    /// <summary>
    /// Set by FinishSpawning. While it is true, CheckBehaviour skips counting the active objects
    /// and clears it on that same frame.
    /// </summary>
    private bool lastObjectSpawned;

    /// <summary>
    /// Set by CancelBehaviour. It is cleared on enable, or by the next StartBehaviour call, which
    /// still refuses to start that time.
    /// </summary>
    private bool behaviourHasBeenCancelled;

    private BossZone bz;

    public string soundGroup = "GroupBossSFX";
    public string prepareSound = string.Empty;
    public float prepareSoundPitch = 1.0f;
    public string spawnSpotReachedSound = string.Empty;

    private bool playingMovementSounds = false;
    public float movementSoundDelay = 0.2f;

    /// <summary>
    /// One spawn point: its container transform, its sprite renderers, and a colour array in the
    /// same order that the fades write alpha into.
    /// </summary>
    [System.Serializable]
    public class SpawnPointObject
    {
        public Transform spawnPointTransform;
        public SpriteRenderer[] spawnPointRenderers;
        public Color[] rendererColors;
    }

    /// <summary>
    /// Caches the boat, the main camera's shake component and the BossZone of a parent. Both
    /// LevelController.instance and Camera.main must exist by the time Awake runs.
    /// </summary>
    void Awake()
    {
        base.Awake();

        boatController = LevelController.instance.boatController;

        camShake = Camera.main.gameObject.GetComponent<CameraShake>();

        ltos = new List<LifetimeObject>();

        desObjs = new List<DestroyableObject>();
        bz = GetComponentInParent<BossZone>();
    }

    void Start()
    {
        if(spawnAmount > 0)
        {
            // A zero or negative spawnAmount gives an empty array, so no points are built and the
            // loops over spawnPoints do nothing.
            spawnPoints = new SpawnPointObject[spawnAmount];
        }
        else
        {
            spawnPoints = new SpawnPointObject[0];
        }

        for(int i = 0; i < spawnPoints.Length; i++)
        {
            spawnPoints[i] = new SpawnPointObject();

            GameObject spawnPointContainer = new GameObject();
            spawnPointContainer.name = "SpawnObjectContainer";
            // The container hangs from the fish's grandparent, so it stays put while the fish
            // swims.
            spawnPointContainer.transform.parent = this.transform.parent.parent;

            if(spawnAmount > 1)
            {
                // Centres of equal screen slices. For example, screenWidth 30, cameraLeft -15 and
                // spawnAmount 3 give slices 10 wide, so the x values are -10, 0 and 10. The y
                // value is 4.5 below the water at the fish's x.
                spawnPointContainer.transform.position = new Vector3(
                ScreenInfo.cameraLeft + ScreenInfo.screenWidth / spawnAmount * (i + 1) - ScreenInfo.screenWidth / spawnAmount / 2,
                WaterManager.GetGlobalCurrentWaterY(transform.position.x) - 4.5f, 0);
            }
            else
            {
                // A single spot goes a quarter screen width in from the edge opposite the fish, so
                // the fish has to cross the screen.
                if(transform.position.x < ScreenInfo.cameraCenter.x)
                {
                    spawnPointContainer.transform.position = new Vector3(
                        ScreenInfo.cameraRight - (ScreenInfo.screenWidth / 4),
                        WaterManager.GetGlobalCurrentWaterY(transform.position.x) - 4.5f, 0);
                }
                else
                {
                    spawnPointContainer.transform.position = new Vector3(
                        ScreenInfo.cameraLeft + (ScreenInfo.screenWidth / 4),
                        WaterManager.GetGlobalCurrentWaterY(transform.position.x) - 4.5f, 0);
                }
            }
            spawnPoints[i].spawnPointTransform = spawnPointContainer.transform;
            GameObject spawnObjectChild = Instantiate<GameObject>(spawnObject);
            spawnObjectChild.transform.parent = spawnPoints[i].spawnPointTransform;
            spawnObjectChild.transform.localPosition = new Vector3(0, 0, 50);
            // The components are looked up while the child is still active, because
            // GetComponentInChildren skips inactive objects by default.
            if (spawnPoints[i].spawnPointTransform.GetComponentInChildren<LifetimeObject>() != null)
            {
                ltos.Add(spawnPoints[i].spawnPointTransform.GetComponentInChildren<LifetimeObject>());
            }
            spawnPoints[i].spawnPointRenderers = spawnPoints[i].spawnPointTransform.GetComponentsInChildren<SpriteRenderer>();
            spawnPoints[i].rendererColors = new Color[spawnPoints[i].spawnPointRenderers.Length];
            // Stores each renderer's colour with alpha 0 and applies it, so the object starts
            // invisible and the fades can reuse the array.
            for(int j = 0; j < spawnPoints[i].rendererColors.Length; j++)
            {
                spawnPoints[i].rendererColors[j] = spawnPoints[i].spawnPointRenderers[j].color;
                spawnPoints[i].rendererColors[j].a = 0;
                spawnPoints[i].spawnPointRenderers[j].color = spawnPoints[i].rendererColors[j];
            }
            if(spawnPoints[i].spawnPointTransform.GetComponentInChildren<DestroyableObject>() != null)
            {
                desObjs.Add(spawnPoints[i].spawnPointTransform.GetComponentInChildren<DestroyableObject>());
            }

            // Kept inactive until SpawnObjects or ReachedDestinationPosition reveals it.
            spawnObjectChild.SetActive(false);
        }

        if(moveToSpotForHeal && moveToSpotsToSpawn)
        {
            Debug.LogError("FISH CAN'T MOVE TO SPAWNSPOT TO CREATE OBJECT AND MOVE THERE AGAIN TO HEAL!");
            moveToSpotForHeal = false;
            moveToSpotsToSpawn = false;
        }

        // healFXObj is only assigned by SetSpawnValues, so the heal effect exists only if that
        // call came before Start.
        if(moveToSpotForHeal && healFXObj != null)
        {
            GameObject healFXObject = Instantiate<GameObject>(healFXObj);
            healFXObject.transform.SetParent(this.transform);
            healFXObject.transform.localScale = Vector3.one;
            healFXObject.transform.localPosition = Vector3.zero;
            healFX = healFXObject.GetComponent<ParticleSystem>();
        }
    }

    private void OnEnable()
    {
        behaviourHasBeenCancelled = false;
    }

    public override bool StartBehaviour()
    {
        // Refuses to start while already active, just after a cancel, or while the boat is sinking
        // or sunk.
        if (!isBehaviourActive && !behaviourHasBeenCancelled && !boatController.isSunken && !boatController.isSinking)
        {
            base.StartBehaviour();
            searchActive = true;

            startPosition = new Vector2(transform.position.x, transform.position.y);

            if (soundGroup != string.Empty && prepareSound != string.Empty)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1, prepareSoundPitch, 0, prepareSound);
            }

            if (searchActive)
            {
                fishMovement.CanDelecerate = false;
                CheckSpawnpoints();
            }
            else
            {
                ResetValues();
            }
            return searchActive;
        }
        else
        {
            // Clearing the flag here means only one start is refused after a cancel.
            if (behaviourHasBeenCancelled)
            {
                behaviourHasBeenCancelled = false;
            }
            return false;
        }
    }

    /// <summary>
    /// Starts the per-frame check and the boss-zone watcher, then the mode-specific work. Each call
    /// starts another copy of both coroutines.
    /// </summary>
    void CheckSpawnpoints()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }
        StartCoroutine(CheckBehaviour());

        StartCoroutine(CheckBossAlive());

        if (moveToSpotsToSpawn)
        {
            MoveAlongSpawnpoints();
        }
        else
        {
            StartCoroutine(SpawnObjects());

            if (moveToSpotForHeal)
            {
                // In heal mode the objects are revealed by SpawnObjects while the fish already
                // swims to the current spot.
                fishState = FishController.State.SPECIALBEHAVIOUR;
                MoveAlongSpawnpoints();

                if(movementSounds != null && movementSounds.Length > 0)
                {
                    playingMovementSounds = true;
                    // Started by string name so that FinishSpawning can stop it with StopCoroutine
                    // by the same name.
                    StartCoroutine("PlayUnderwaterMovementSounds");
                }
            }
        }
    }

    /// <summary>
    /// Sends the fish to the spot at currentSpawnPointIndex. It swims at behaviourMaxSpeed when
    /// spawning and at 1.0 when going to heal.
    /// </summary>
    void MoveAlongSpawnpoints()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }
        searchActive = true;
        isBehaviourActive = true;
        if (moveToSpotsToSpawn)
        {
            fishMovement.SetMaxSpeed(behaviourMaxSpeed);
        }
        else
        {
            fishMovement.SetMaxSpeed(1.0f);
        }
        fishMovement.CanDelecerate = false;
        fishMovement.isDestinationReachable = true;

        float offset = 0f;
        // Stops one unit short of the spot on the fish's side. A fish at x 5 heading for a spot at
        // x 0 gets offset 1 and a target x of 1.
        if(transform.position.x > spawnPoints[currentSpawnPointIndex].spawnPointTransform.position.x)
        {
            offset = 1.0f;
        }
        else
        {
            offset = -1.0f;
        }

        fishMovement.SetNewDestinationPosition(new Vector2(spawnPoints[currentSpawnPointIndex].spawnPointTransform.position.x + offset, spawnPoints[currentSpawnPointIndex].spawnPointTransform.position.y + spawnedObjectOffsetY), 0.0f);

        if (moveToSpotForHeal)
        {
            anim.SetBool(animHash.fishStateBrawlBool, true);
        }
    }

    /// <summary>
    /// Does one pass over all points. Each object whose child is inactive, or whose lifetime object
    /// is not alive, is activated, given health and lifetime, and followed by a camera shake and a
    /// one-second wait.
    /// </summary>
    IEnumerator SpawnObjects()
    {
        // With a single spot in heal mode, the spot is moved again to the side opposite the fish's
        // current position, since the fish may have moved since Start.
        if(moveToSpotForHeal && spawnAmount == 1)
        {
            if(transform.position.x < ScreenInfo.cameraCenter.x)
            {
                spawnPoints[0].spawnPointTransform.position = new Vector3(
                        ScreenInfo.cameraRight - (ScreenInfo.screenWidth / 4),
                        WaterManager.GetGlobalCurrentWaterY(transform.position.x) - 4.5f, 0);
            }
            else
            {
                spawnPoints[0].spawnPointTransform.position = new Vector3(
                        ScreenInfo.cameraLeft + (ScreenInfo.screenWidth / 4),
                        WaterManager.GetGlobalCurrentWaterY(transform.position.x) - 4.5f, 0);
            }
        }

        searchActive = true;
        while (searchActive && isBehaviourActive && !behaviourHasBeenCancelled)
        {
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                if (desObjs != null && desObjs.Count > 0)
                {
                    if (!desObjs[i].gameObject.activeSelf)
                    {
                        desObjs[i].gameObject.SetActive(true);
                    }
                }

                // Every point gets a fade each pass, even one already shown; the fade first resets
                // its alpha to 0.
                StartCoroutine("FadeSpawnObject", i);
                if (ltos != null && ltos.Count > 0)
                {
                    ltos[i].gameObject.SetActive(true);
                    if (!ltos[i].GetIsAlive())
                    {
                        if (!ltos[i].gameObject.activeSelf || !spawnPoints[i].spawnPointTransform.GetChild(0).gameObject.activeSelf)
                        {
                            spawnPoints[i].spawnPointTransform.GetChild(0).gameObject.SetActive(true);
                            ltos[i].gameObject.SetActive(true);
                            SetItemValue(i, spawnPoints[i].spawnPointTransform.gameObject);
                            if (useCamShake)
                            {
                                camShake.ShakeCamera(0.5f, 60.0f, 0.75f);
                            }
                            yield return new WaitForSeconds(1.0f);
                        }
                    }
                }
                else if(!spawnPoints[i].spawnPointTransform.GetChild(0).gameObject.activeSelf)
                {
                    spawnPoints[i].spawnPointTransform.GetChild(0).gameObject.SetActive(true);
                    SetItemValue(i, spawnPoints[i].spawnPointTransform.gameObject);
                    if (useCamShake)
                    {
                        camShake.ShakeCamera(0.5f, 60.0f, 0.75f);
                    }
                    yield return new WaitForSeconds(1.0f);
                }
            }
            // Ends the while loop after one full pass over the points.
            searchActive = false;
            yield return null;
        }
    }

    /// <summary>
    /// Checks each frame whether the behaviour should end, and keeps running until it becomes
    /// inactive or is cancelled.
    /// </summary>
    IEnumerator CheckBehaviour()
    {
        while (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            yield return null;

            int currentActive = 0;
            bool spawnedObjectsActive = false;
            if (!lastObjectSpawned)
            {
                for (int i = 0; i < spawnPoints.Length; i++)
                {
                    // Child 0 is the instantiated prefab, so this counts the revealed objects.
                    if (spawnPoints[i].spawnPointTransform.GetChild(0).gameObject.activeSelf)
                    {
                        currentActive++;
                    }
                }
            }
            if (currentActive > 0)
            {
                spawnedObjectsActive = true;
            }

            if (currentActive == 0 && lastObjectSpawned)
            {
                lastObjectSpawned = false;
                spawnedObjectsActive = false;
            }

            // && binds tighter than ||, so a sinking or sunk boat is enough to finish on its own.
            if (boatController.isSinking || boatController.isSunken || spawnedObjectsActive && lastObjectSpawned && !moveToSpotForHeal)
            {
                FinishBehaviour();
            }
            // In heal mode, if the object at the target spot is destroyed before the fish arrives,
            // the behaviour ends there.
            if (moveToSpotForHeal && desObjs != null && desObjs.Count > 0)
            {
                if (desObjs[currentSpawnPointIndex].GetIsDestroyed())
                {
                    FinishBehaviour();
                }
            }
        }
        
    }

    /// <summary>
    /// Polls the boss zone every 0.1 seconds and fades out all spawned objects once it reports
    /// being over.
    /// </summary>
    IEnumerator CheckBossAlive()
    {
        while (!bz.GetBossZoneOver())
        {
            yield return new WaitForSeconds(0.1f);
        }

        DespawnEverything();
    }

    /// <summary>
    /// Called when the fish reaches the destination set by MoveAlongSpawnpoints. An arrival while
    /// inactive or cancelled cancels the behaviour instead.
    /// </summary>
    public override void ReachedDestinationPosition()
    {
        if (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            if (moveToSpotsToSpawn)
            {
                if (ltos != null && ltos.Count > 0)
                {
                    ltos[currentSpawnPointIndex].gameObject.SetActive(true);
                }

                // Reveals this spot's object and gives it health and lifetime, matching what
                // SpawnObjects does in the other mode.
                spawnPoints[currentSpawnPointIndex].spawnPointTransform.GetChild(0).gameObject.SetActive(true);

                if (desObjs != null && desObjs.Count > 0)
                {
                    if (!desObjs[currentSpawnPointIndex].gameObject.activeSelf)
                    {
                        desObjs[currentSpawnPointIndex].gameObject.SetActive(true);
                    }
                }

                StartCoroutine("FadeSpawnObject", currentSpawnPointIndex);
                SetItemValue(currentSpawnPointIndex, spawnPoints[currentSpawnPointIndex].spawnPointTransform.gameObject);
                if (useCamShake)
                {
                    camShake.ShakeCamera(0.5f, 60.0f, 0.75f);
                }

                // The brawl bool is set at the first spot and stays on through the chain until
                // FinishSpawning clears it. The trigger fires at every spot.
                if(currentSpawnPointIndex == 0)
                {
                    anim.SetBool(animHash.fishStateBrawlBool, true);
                }
                anim.SetTrigger(animHash.fishStateBrawlTrigger);

                // With spawnAmount 3, indices 0 and 1 move on to the next spot; at index 2 the
                // behaviour finishes and the index resets to 0.
                if (currentSpawnPointIndex == spawnAmount - 1)
                {
                    searchActive = false;
                    FinishBehaviour();
                    currentSpawnPointIndex = 0;
                }
                else
                {
                    currentSpawnPointIndex++;
                    fishState = FishController.State.SPECIALBEHAVIOUR;
                    MoveAlongSpawnpoints();
                }

                if (soundGroup != string.Empty && spawnSpotReachedSound != string.Empty && spawnSpotReachedSound != null)
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1, null, 0, spawnSpotReachedSound);
                }
            }

            if (moveToSpotForHeal)
            {
                // Arriving in heal mode heals the fish and removes the object at this spot with
                // 1000 damage.
                fishController.HealFish();
                if(healFX != null)
                {
                    healFX.Clear();
                    healFX.Play();
                }
                if(desObjs != null && desObjs.Count > 0)
                {
                    if (!desObjs[currentSpawnPointIndex].GetIsDestroyed())
                    {
                        desObjs[currentSpawnPointIndex].ReceiveDamage(1000.0f);
                    }
                }
                searchActive = false;
                FinishBehaviour();

                // Moves to the next spot for the next heal, wrapping: with two points the index
                // goes 0, 1, 0.
                currentSpawnPointIndex++;
                if (currentSpawnPointIndex > spawnPoints.Length - 1)
                {
                    currentSpawnPointIndex = 0;
                }

                playingMovementSounds = false;

                if (soundGroup != string.Empty && spawnSpotReachedSound != string.Empty && spawnSpotReachedSound != null)
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1, null, 0, spawnSpotReachedSound);
                }
            }
        }
        else
        {
            CancelBehaviour();
        }
    }

    public override void CancelBehaviour()
    {
        // The flag is set before FinishSpawning runs, so FinishSpawning gives no new destination
        // after a cancel.
        behaviourHasBeenCancelled = true;
        base.CancelBehaviour();
        fishMovement.CanDelecerate = true;
        FinishSpawning();
    }

    protected override void FinishBehaviour()
    {
        base.FinishBehaviour();
        fishMovement.CanDelecerate = true;
        FinishSpawning();
    }

    /// <summary>
    /// Puts the fish back in its normal state and flags lastObjectSpawned. Unless the behaviour was
    /// cancelled or the boss zone is over, the fish swims toward a point 3 units ahead in its
    /// current direction and 3 below the water surface.
    /// </summary>
    void FinishSpawning()
    {
        searchActive = false;
        isBehaviourActive = false;
        anim.SetBool(animHash.fishStateBrawlBool, false);

        Vector3 newDestination = myTranform.position;
        if (fishMovement.FishMoveDirection == FishMovement.FishDirection.RIGHT)
        { 
            newDestination.x += 3.0f;
        }
        else
        {
            newDestination.x -= 3.0f;
        }

        newDestination.y = fishMovement.GetWaterSurfaceWithOffsetY(true) - 3.0f;

        fishMovement.SetMaxSpeed(fishMovement.GetMaxSpeed());
        fishController.SetFishState(FishController.State.NORMAL, true);
        fishMovement.CanDelecerate = true;
        if (bz != null && !bz.GetBossZoneOver() && !behaviourHasBeenCancelled)
        {
            fishMovement.SetNewDestinationPosition(newDestination, 0.4f);
        }
        lastObjectSpawned = true;

        if (playingMovementSounds)
        {
            StopCoroutine("PlayUnderwaterMovementSounds");
            playingMovementSounds = false;
        }
    }

    /// <summary>
    /// Copies a full set of attack settings. spawnObject, spawnAmount, the mode flags and
    /// healFXSystem only take effect if this runs before Start, which reads them once. Only the
    /// first impact sound is used.
    /// </summary>
    public void SetSpawnValues(GameObject spawnItemObject, int amount, float health, float lifetime, bool moveAndSpawn, bool moveAndHeal, bool isEarthquake, float offsetY,
                               GameObject healFXSystem, string thisSoundGroup, string thisPrepareSound, string[] attackSounds, string[] impactSound, float preparePitch, float attackSoundDelay, bool useAnimSoundDelay, float startDelay)
    {
        spawnObject = spawnItemObject;
        spawnAmount = amount;
        spawnObjectHealth = health;
        spawnObjectLifetime = lifetime;
        moveToSpotsToSpawn = moveAndSpawn;
        moveToSpotForHeal = moveAndHeal;
        useCamShake = isEarthquake;

        healFXObj = healFXSystem;

        spawnedObjectOffsetY = offsetY;

        soundGroup = thisSoundGroup;
        prepareSound = thisPrepareSound;
        movementSounds = attackSounds;
        if(impactSound != null && impactSound.Length > 0)
        {
            spawnSpotReachedSound = impactSound[0];
        }
        prepareSoundPitch = preparePitch;
        movementSoundDelay = attackSoundDelay;
        animationBasedSoundUse = useAnimSoundDelay;
        soundStartDelay = startDelay;
    }
    
    /// <summary>
    /// Applies the configured health and lifetime to the components at this spawn point's index.
    /// </summary>
    void SetItemValue(int index, GameObject item)
    {
        if(desObjs != null && desObjs.Count > 0)
        {
            desObjs[index].SetHealth(spawnObjectHealth);
        }

        if(ltos != null && ltos.Count > 0)
        {
            ltos[index].SetLifeTime(spawnObjectLifetime);
        }
    }

    /// <summary>
    /// Sets alpha to 0, waits one frame, reads the renderer colours again, then raises alpha at 2
    /// per second to 1, which takes about half a second.
    /// </summary>
    IEnumerator FadeSpawnObject(int index)
    {
        for (int j = 0; j < spawnPoints[index].spawnPointRenderers.Length; j++)
        {
            spawnPoints[index].rendererColors[j].a = 0;
            spawnPoints[index].spawnPointRenderers[j].color = spawnPoints[index].rendererColors[j];
        }
        yield return null;

        for(int j = 0; j < spawnPoints[index].rendererColors.Length; j++)
        {
            spawnPoints[index].rendererColors[j] = spawnPoints[index].spawnPointRenderers[j].color;
        }

        float alphaValue = 0;
        float targetAlpha = 1;
        bool isFading = true;
        while (isFading)
        {
            if (alphaValue != targetAlpha)
            {
                alphaValue += Time.deltaTime * 2;
            }
            else
            {
                // The loop ends on the frame after alpha has been clamped to exactly 1, so the
                // last step always writes full opacity.
                isFading = false;
            }

            if (alphaValue < 0)
            {
                alphaValue = 0;
            }
            if (alphaValue > 1)
            {
                alphaValue = 1;
            }

            for (int j = 0; j < spawnPoints[index].spawnPointRenderers.Length; j++)
            {
                spawnPoints[index].rendererColors[j].a = alphaValue;
                spawnPoints[index].spawnPointRenderers[j].color = spawnPoints[index].rendererColors[j];
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fades the points one after another at 4 alpha per second, about a quarter second each, then
    /// deactivates each container. Three points take about three quarters of a second.
    /// </summary>
    IEnumerator FadeOutSpawnObjects()
    {
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            for (int j = 0; j < spawnPoints[i].rendererColors.Length; j++)
            {
                spawnPoints[i].rendererColors[j] = spawnPoints[i].spawnPointRenderers[j].color;
            }

            if (ltos != null && ltos.Count > 0)
            {
                // The lifetime object is switched off before its sprites fade.
                ltos[i].SetObjectActive(false);
            }
            float alphaValue = 1;
            float targetAlpha = 0;
            bool isFading = true;
            while (isFading)
            {
                if (alphaValue != targetAlpha)
                {
                    alphaValue -= Time.deltaTime * 4;
                }
                else
                {
                    isFading = false;
                }

                if (alphaValue < 0)
                {
                    alphaValue = 0;
                }

                for (int j = 0; j < spawnPoints[i].spawnPointRenderers.Length; j++)
                {
                    spawnPoints[i].rendererColors[j].a = alphaValue;
                    spawnPoints[i].spawnPointRenderers[j].color = spawnPoints[i].rendererColors[j];
                }
                yield return null;
            }
            spawnPoints[i].spawnPointTransform.gameObject.SetActive(false);
        }
    }

    void DespawnEverything()
    {
        StartCoroutine(FadeOutSpawnObjects());
    }

    /// <summary>
    /// Plays random movement sounds at pitch 0.9 to 1.1 while playingMovementSounds is true. The
    /// gap between sounds is either movementSoundDelay or is derived from the animation.
    /// </summary>
    private IEnumerator PlayUnderwaterMovementSounds()
    {
        int firstAnimHash = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
        float waitingTime = 0f;
        float extraTime = 0f;
        while (playingMovementSounds)
        {
            if (movementSounds.Length > 0)
            {
                if(soundStartDelay > 0)
                {
                    yield return new WaitForSeconds(soundStartDelay);
                }
                string randomSound = movementSounds[Random.Range(0, movementSounds.Length)];
                float randomPitch = Random.Range(0.9f, 1.1f);
                if (soundGroup != string.Empty && randomSound != string.Empty)
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroup, transform.position, 1, randomPitch, 0, randomSound);
                }
                if (!animationBasedSoundUse)
                {
                    yield return new WaitForSeconds(movementSoundDelay);
                }
                else
                {
                    // Waits until the animator leaves the state recorded when the coroutine
                    // started, adding up the time spent waiting.
                    while (firstAnimHash == anim.GetCurrentAnimatorStateInfo(0).shortNameHash)
                    {
                        extraTime += Time.deltaTime;
                        yield return null;
                    }
                    // Example: a state length of 1 s, a clip at 60 fps, anim.speed 1, extraTime
                    // 0.2 and soundStartDelay 0.1 give 1 × 60 / 60 / 1 − 0.2 − 0.1 = 0.7 s.
                    // Negative results become 0.
                    waitingTime = (((anim.GetCurrentAnimatorStateInfo(0).length * anim.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate) / 60) / anim.speed) - extraTime - soundStartDelay;
                    if (waitingTime < 0)
                    {
                        waitingTime = 0;
                    }
                    extraTime = 0f;
                    yield return new WaitForSeconds(waitingTime);
                }
            }
            else
            {
                // With an empty sound list, yielding a frame stops the loop from blocking while
                // the flag is still true.
                yield return null;
            }
        }
    }
}
