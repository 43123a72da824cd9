/*
 * Spawns a batch of fish once the camera edge reaches this spawner, then removes the spawner. Each
 * frame Update compares the spawner's x position with the screen edges from ScreenInfo. When the
 * check passes, Spawn instantiates each non-null prefab the configured number of times, scatters
 * every copy around the spawner and destroys the spawner's GameObject.
 */
using UnityEngine;

[System.Serializable]
public class SpawnItem
{
    [SerializeField]
    public GameObject itemPrefab;
    [SerializeField]
    public int amount;
    public int lifeTime;
    public float spawnDelayPerFish;
    public float spawnDelayPerWave;
}

public class CreateFish : MonoBehaviour
{
    private const int LEFT = -1;
    private const int RIGHT = 1;

    [SerializeField]
    private SpawnItem[] spawnObjects; // per fish

    [SerializeField]
    [Range(0, 5)]
    private float spawnRegion;
    [SerializeField]
    [Range(0.5f, 10)]
    private float objMaxSpeed;

    private GameObject fish;
    /// <summary>
    /// The sign picks the trigger: zero or positive waits for the right camera edge plus 1.5, and
    /// negative waits for the left edge minus 1.5.
    /// </summary>
    [SerializeField]
    [Range(-1, 1)]
    private int directionalBalance = RIGHT;

    private int editorSpwanIndex = -1;

    void Update()
    {
		if (transform.position.x < ScreenInfo.cameraRight + 1.5f && directionalBalance >=0)
        {
            Spawn();
        }

        if (transform.position.x < ScreenInfo.cameraLeft - 1.5f && directionalBalance < 0)
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        for(int i = 0; i < spawnObjects.Length; i++)
        {
            if (spawnObjects[i].itemPrefab == null)
            {
                continue;
            }

            int amount = spawnObjects[i].amount;

            for (int j = 0; j < amount; ++j)
            {
                fish = Instantiate(spawnObjects[i].itemPrefab, transform.position, Quaternion.identity) as GameObject; ;
                fish.name = spawnObjects[i].itemPrefab.name;
                
                //change position randomly in range
                float spawnRoll = Random.Range(-spawnRegion / 2.0f, spawnRegion / 2.0f);
                // One roll shifts x and y by the same amount, and z is forced to 0. With
                // spawnRegion 2 the roll lies in -1..1, so a roll of 0.4 places the fish at
                // (x+0.4, y+0.4, 0), within half the radius the gizmo draws.
                fish.transform.position = new Vector3(transform.position.x + spawnRoll, transform.position.y + spawnRoll, 0.0f);
            }
        }
        
        // Destroy takes effect at the end of the frame, and Update does not run again, so each
        // spawner creates its batch only once.
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        //Display region
        Gizmos.DrawWireSphere(transform.position, spawnRegion);
    }

    #region get&set
    public SpawnItem[] GetSpawnObject()
    {
        return spawnObjects;
    }

    public int GetEditorSpwanIndex()
    {
        return editorSpwanIndex;
    }

    public void SetEditorSpwanIndex(int index)
    {
        editorSpwanIndex = index;
    }

    #endregion
}
