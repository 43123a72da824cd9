/*
 * Animates every child of this object as a wave. Awake records each child's start position, scale
 * and a random phase. A coroutine then runs forever, waking every 0.02 to 0.03 seconds. Each time
 * it squashes each child's height with a sine and slides the child sideways around its start with
 * a cosine.
 */
using UnityEngine;
using System.Collections;

public class MenuWorldWaveAnimator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] waves;

    [SerializeField]
    private float xSpeed = 1.0f;

    [SerializeField]
    private float aSpeed = 1.0f;

    [SerializeField]
    private Vector3[] startPos;

    [SerializeField]
    private float[] startVal;

    [SerializeField]
    private bool randomizeSize;
    private float timer = 0.0f;

    private Vector3[] startScale;

    void Awake()
    {
        // The arrays are sized to the child count here, but the loop reads transform.childCount on
        // every tick, so children must not be added after Awake.
        startPos = new Vector3[transform.childCount];
        startVal = new float[transform.childCount];
        startScale = new Vector3[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            startPos[i] = transform.GetChild(i).transform.localPosition;
            // The integer overload of Range makes the phase a whole number from 0 to 179, which
            // Sin and Cos then use as radians.
            startVal[i] = Random.Range(0, 180);

            if (randomizeSize)
            {
                startScale[i] = transform.GetChild(i).transform.localScale + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.2f, 0.4f), 0);

            }
            else
            {
                startScale[i] = transform.GetChild(i).transform.localScale;
            }
        }
    }

    void Start()
    {
        StartCoroutine(CoroutineUpdateWaves());
    }

    IEnumerator CoroutineUpdateWaves()
    {
        while (true)
        {
            timer += Time.deltaTime;

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                float alpha = Mathf.Sin(startVal[i] + (timer * aSpeed));
                float xx = Mathf.Cos(startVal[i] + (timer * xSpeed));

                // Negative sine values are clamped to 0, so each wave flattens completely for half
                // of its cycle.
                child.transform.localScale = new Vector3(startScale[i].x, startScale[i].y * Mathf.Max(0, alpha), 1);

                if (xSpeed > 0)
                {
                    // The offset swings up to 1 unit either way along x; with xSpeed at 0 or
                    // below, the child keeps its position.
                    child.transform.localPosition = startPos[i] + (Vector3.right * -xx);
                }
            }

            yield return new WaitForSeconds(Random.Range(0.02f, 0.03f));
        }
    }
}
