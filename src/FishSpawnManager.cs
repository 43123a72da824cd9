/*
 * Starts and finishes the child FishLevelSpawner zones as the camera passes them. Awake sorts the
 * spawners left to right and sums their spawn limits. A coroutine checks the unfinished spawners
 * every spawnerCheckInterval seconds. Finished spawners are swapped below minIndex, and the loop
 * ends once every spawner has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FishSpawnManager : MonoBehaviour
{

    [SerializeField]
    private float spawnerCheckInterval = 0.2f;

    private FishLevelSpawner[] fishSpawners;

    [Tooltip("Automatically adds all FishSpawner as children")]
    int totalFishSpawnLimit;

    private void Awake()
    {
        fishSpawners = GetComponentsInChildren<FishLevelSpawner>();
        // Sorts by world x so the spawners are ordered left to right.
        Array.Sort(fishSpawners, delegate (FishLevelSpawner fs1, FishLevelSpawner fs2)
        {
            return fs1.transform.position.x.CompareTo(fs2.transform.position.x);
        });

        for (int i = 0; i < fishSpawners.Length; i++)
        {
            totalFishSpawnLimit += fishSpawners[i].FishSpawnLimit;
        }
    }

    private void Start()
    {
         StartCoroutine(UpdateFishSpawner());

    }

    private IEnumerator UpdateFishSpawner()
    {
        yield return null;
        int minIndex = 0;
        int maxLength = fishSpawners.Length;

        while (minIndex != maxLength)
        {
            // Only slots from minIndex up hold unfinished spawners. The spawner swapped into slot
            // i was already checked in this pass.
            for (int i = minIndex; i < maxLength; i++)
            {
                float spawnPosX = fishSpawners[i].transform.position.x;
                // For a spawner at x 20 with width 5 and offset 1, the left border is 16.5 and the
                // right border is 22.5.
                float leftSpawnBorder = spawnPosX - fishSpawners[i].StartSpawnOffset;
                float rightSpawnBorder = spawnPosX + (fishSpawners[i].SpawnWidth * 0.5f);

                // Starts when the camera's right edge reaches the left border, unless the spawner
                // is already spawning or despawning.
                if (leftSpawnBorder <= ScreenInfo.cameraRight && !fishSpawners[i].spawnerActive && !fishSpawners[i].despawnActive)
                {
                    fishSpawners[i].StartSpawning();
                }
                else if (ScreenInfo.cameraLeft > rightSpawnBorder)
                {
                    fishSpawners[i].FinishSpawning(); // Off screen fish - destroy/deactivate
                    // Finished spawners are moved below minIndex, so zones may be passed in any order.
                    FishLevelSpawner finishedSpawner = fishSpawners[i];
                    fishSpawners[i] = fishSpawners[minIndex];
                    fishSpawners[minIndex] = finishedSpawner;
                    ++minIndex;
                }
            }
            yield return new WaitForSeconds(spawnerCheckInterval);
        }
    }

    public int GetFishSpawnerCount()
    {
        return fishSpawners.Length;
    }

    public int GetTotalFishSpawnLimit()
    {
        return totalFishSpawnLimit;
    }

}
