/*
 * Spawns fish over a horizontal zone centred on its own transform and, once spawning is finished,
 * removes fish that have passed the camera's left edge. FishSpawnManager reads SpawnWidth and
 * StartSpawnOffset to decide when to start and finish it, and the despawn coroutine starts only
 * when FinishSpawning switches despawning on.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class FishLevelSpawner : FishSpawnerBase
{
    [Header("FISH SPAWNER")]
    [Space(2)]

    [SerializeField]
    private float spawnWidth = 5f;

    [SerializeField]
    private float activationOffset;

    public float SpawnWidth
    {
        get
        {
            return spawnWidth;
        }
    }

    /// <summary>
    /// How far left of the centre spawning begins: half the width plus activationOffset, so a width
    /// of 5 and an offset of 1 give 3.5.
    /// </summary>
    public float StartSpawnOffset
    {
        get
        {
            return ((spawnWidth * 0.5f) + activationOffset);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        spawnOffsetX = spawnWidth * 0.5f;

        fishSpawnContainer = transform;
    }

    protected override void Start()
    {
        base.Start();
    }

    private IEnumerator UpdateDespawning()
    {
        while (despawnActive)
        {
            CheckDespawnList(activeList);
            CheckDespawnList(inactiveList);

            // The coroutine ends once both lists are empty.
            if (activeList.Count == 0 && inactiveList.Count == 0)
            {
                despawnActive = false;
            }
            else
            {
                yield return new WaitForSeconds(disableCheckInterval);
            }
        }
    }

    private void CheckDespawnList(List<FishController> list)
    {
         
        // Walks backwards so that removing an entry does not skip the one after it.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].GetMyTransform().position.x < ScreenInfo.cameraLeft - disableOffset)
            {
                
                list[i].OnRemoveFish(false);
                list.Remove(list[i]);
            }
        }
    }

    public override void FinishSpawning()
    {
        bool oldValue = despawnActive;
        base.FinishSpawning();

        // Starts the coroutine only when despawning changes from off to on, so repeated calls do
        // not run several despawn loops at once.
        if (oldValue == false && despawnActive == true)
            StartCoroutine(UpdateDespawning());
    }

    protected override void OnSpawnerEmpty()
    {

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(spawnWidth, 5f));
    }
}
