/*
 * Keeps a flickering reflection at the height of the leftmost remaining "AreaEnd" object and fades
 * it by horizontal distance to that object. Near it, the reflection jumps to the next area end's
 * height; once it is far again, the first entry is dropped.
 */
using UnityEngine;

public class ReflectionController : MonoBehaviour 
{
	private SpriteRenderer[] spriteRenderer;
	private Animator[] animator;
	private GameObject[] areaEnds;
	private GameObject[] sortetWaterfalls;

	[SerializeField]
	[Range(0.0f,1.0f)]
	private float alpha;

	SpriteRenderer mySprite;
	bool updated = false;

	float offsetY = 0.0f;
	float offsetX = 0.0f;
	float sign = 1f;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
		areaEnds = GameObject.FindGameObjectsWithTag("AreaEnd");
		mySprite = GetComponentInChildren<SpriteRenderer>();
		SortList();
		// Puts the sprite half its height plus 8 units above an area end.
		offsetY = mySprite.GetComponent<Renderer>().bounds.size.y*0.5f + 8 ;
		offsetX = transform.position.x - Camera.main.transform.position.x;

        if (areaEnds.Length > 0)
        {
            transform.position = new Vector3(Camera.main.transform.position.x + (ScreenInfo.screenWidth * 0.3f), areaEnds[0].transform.position.y + offsetY, 0);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        //fade out alpha
		if(areaEnds.Length > 0 && areaEnds[0] != null)
		{
			// Alpha reaches 1 at 30 units of distance; 15 units gives 0.5.
			alpha = Mathf.Abs(transform.position.x - areaEnds[0].transform.position.x)/30f;
		}
		alpha = Mathf.Clamp(alpha, 0, 1); 

        // Within 1.5 units (alpha 0.05) the sprite moves once to the next area end's height, or
        // far upward when that entry is null. updated blocks repeats until alpha passes 0.5 again.
        if (alpha <= 0.05f & !updated)
        {
            if (areaEnds.Length > 1)
            {
                if (areaEnds[1] != null)
                {
                    transform.position = new Vector3(transform.position.x, areaEnds[1].transform.position.y + offsetY, 0);
                }
                else
                {
                    transform.position = Vector3.up * 1000;
                }
            }
            updated = true;
        }

        if (alpha > 0.5f && updated)
        {
            UpdateWaterfallList();
            updated = false;
        }
	}

	void LateUpdate()
	{
        if (spriteRenderer.Length > 0)
        {
            for (int i = 0; i < spriteRenderer.Length; i++)
            {
				// sign alternates per renderer, so neighbouring sprites flicker in opposite phase,
				// between 0.4 and 1.6 times alpha.
				sign = sign*-1;
				SpriteRenderer sr = spriteRenderer[i];
                float a = alpha * (sign * Mathf.Sin(Time.timeSinceLevelLoad*8f)*0.6f+1f);
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
            }
            }
    }

	void UpdateWaterfallList()
	{
		GameObject tmp;
		GameObject tmp2 = null;

        // Shifts every entry one slot toward the front, dropping the first and leaving null at the
        // end: [A, B, C] becomes [B, C, null].
        for (int i = areaEnds.Length-1; i >= 0; i--)
        {
            tmp = areaEnds[i];
            areaEnds[i] = tmp2;
            tmp2 = tmp;
        }
	}

	void SortList()
	{
		GameObject tmp;
		// Bubble sort by x, so areaEnds[0] is the leftmost.
		for (int k = 0; k < areaEnds.Length; k++) 
		{
			for (int l = 0; l < areaEnds.Length-1; l++) 
			{
				if(areaEnds[l].transform.position.x > areaEnds[l+1].transform.position.x && areaEnds[l] != null)
				{
					tmp = areaEnds[l+1]; 
					areaEnds[l+1] = areaEnds[l];
					areaEnds[l] = tmp;
				}
			}
		}
	}

	void PrintWaterfallList()
	{
	}

    public void UpdateOffset()
    {
        offsetX = transform.position.x - Camera.main.transform.position.x;
    }
}
