using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressBar : MonoBehaviour 
{
    private SpriteRenderer bar;
    private SpriteRenderer back;
    private Transform barTransform;
	private MeshRenderer meshBar;
	private Vector3 startScale;
	private Vector3 offset = Vector3.zero;
	
	public bool hasMeshRenderer;
	
	public bool isAlreadyCentered = true;

    [SerializeField, Range(0.0f, 1.0f)]
    private float targetAlpha = 1f;
    private float barWidth = 1f;
    
    public List<SpriteRenderer> allSpriteRenderer;
    
    public MeshColorChange meshColor;

	/// <summary>
	/// Gets the width of the bar.
	/// </summary>
	/// <returns>The bar width.</returns>
	public float GetBarWidth(){
		
		return barWidth;
	}


	// Use this for initialization
	void Awake () 
    {
		// Two modes: a mesh bar driven by texture offset, or sprite Bar/Back children driven by
		// scale.
		if(hasMeshRenderer)
		{
			meshBar = CalriVel.GetChildByName(gameObject, "Bar").GetComponent<MeshRenderer>();
		}else{
			bar = CalriVel.GetChildByName(gameObject, "Bar").GetComponent<SpriteRenderer>();
	        back = CalriVel.GetChildByName(gameObject, "Back").GetComponent<SpriteRenderer>();
			allSpriteRenderer.Add(bar);
			// for dynamically moving the bar towards 0 while shrinking
	        if (bar != null)
	        {
                if (!isAlreadyCentered)
                {
                    // Moves the bar's centre left by half its width (plus 0.03) so scaling x
                    // shrinks it toward one end.
                    bar.transform.localPosition = new Vector3(-bar.sprite.bounds.size.x * 0.5f + 0.03f, 0.0f, -0.1f);
                }
                else
                {
                    // Only z is set, putting the bar at -0.1 in front of the back at -0.09.
                    bar.transform.localPosition = new Vector3(bar.transform.localPosition.x, bar.transform.localPosition.y, -0.1f);                    
                }
                bar.sortingOrder = 0;
                barTransform = bar.transform;
	            startScale = barTransform.localScale;
	        }
	        if(back != null) 
            {
                if (!isAlreadyCentered)
                {
                    back.transform.localPosition = new Vector3(-back.sprite.bounds.size.x * 0.5f, 0.0f, -0.09f);
                }
                else
                {
                    back.transform.localPosition = new Vector3(back.transform.localPosition.x, back.transform.localPosition.y, -0.09f);
                }
				allSpriteRenderer.Add(back);
                back.sortingOrder = 0;
	        }
		}
        
        
		// Needs barTransform or meshBar from above.
		SetProgress(1f);

		meshColor = GetComponentInChildren<MeshColorChange>();
        
        if(bar != null)
        {
            // Width comes from the back sprite, not the bar.
            barWidth = back.bounds.size.x;
        }

	}
	
    /// <summary>
    /// Mesh mode: offset = 0.5 - percentage, e.g. 1.0 gives -0.5 and 0.25 gives 0.25. Sprite mode
    /// scales bar x by percentage of its start scale.
    /// </summary>
    public void SetProgress(float percentage)
    {
		if(hasMeshRenderer)
        {
        	//for handling the progress on this type of healthbar:
        	//  - store initial progress of e.g. value 50.0
        	//  - set target value, e.g. 25.0
        	//  - distance to travel is value overflow, e.g. 50.0 - 25.0 = 25.0
        	//  - sprite has normal pivot at center that we want to keep
        	//  - depending on the offset of the shader (i.e. 0.25 = 25%) we divide value overflow by two to get the half amount of shader for movement
        	//		- this accounts for the pivot issue above, because we need to 'reconstruct' the center point after reducing our offset
        	//		- e.g. 0.25 / 2 = 0.125 is half the amount we need to shift
        	//  - after shifting that half part, we also need to add 0.5 to put the progress back in position (because we are still starting at 0)
        	//	- this issue this fixes is the left half of the progress bar moving while shrinking
        	//
        	// hacky, but seems to work fine
            meshBar.material.mainTextureOffset = new Vector2(0.5f - percentage, 0.0f);

        }else{
        barTransform.localScale = new Vector3(percentage * startScale.x, startScale.y, 1.0f);
        }
    }
	
	public void SetBarColor(Color color){
		if(hasMeshRenderer)
		{
			meshBar.material.color = color;
		}else{
	        bar.color = color;
		}
	}
	
	public Color getBarColor(){
		if(hasMeshRenderer)
		{
			return 	meshBar.material.color ;
		}else{
	        return bar.color;
		}
	}

    public void HideProgressBar()
    {
        targetAlpha = 0f;
        
        SetRendererAlpha();
    }

    public void ShowProgressBar()
    {
        targetAlpha = 1f;
        
        
        SetRendererAlpha();
    }

    public bool flashing = false;
    
    public IEnumerator FlashHealthbar()
    {
		// Toggles the mesh bar every 0.25 s until flashing is cleared or the bar is hidden, then
		// leaves it on. Mesh mode only.
		while (flashing && targetAlpha > 0f)
		{
			if(meshBar.enabled == true){
				meshBar.enabled = false;
			}else{
				meshBar.enabled = true;
			}
			yield return new WaitForSeconds(0.25f);
		}
		
		flashing = false;
		
		meshBar.enabled = true;

    }

	public void ReEnableHealthBar(){
		
		meshBar.enabled = true;
	}
	
	
	float alpha;


    /// <summary>
    /// Sets the same alpha on every listed sprite and the mesh colour, keeping their RGB.
    /// </summary>
    private void SetRendererAlpha()
    {
		
		for(int i = 0; i < allSpriteRenderer.Count ; i ++){
	        Color temp = allSpriteRenderer[i].color;
	        alpha = targetAlpha;
	
	        Color c = new Color(
	            temp.r,
	            temp.g,
	            temp.b,
	            alpha);
	        allSpriteRenderer[i].color = c;
		}
		
		if(meshColor != null){
			meshColor.UpdateAlpha(targetAlpha);
		}
    }
    
    public void CreateBossBar(Sprite bossSpriteBack, Sprite bossSpriteIcon)
    {
        GameObject backObj = CalriVel.GetChildByName(gameObject, "Back");
        if (backObj == null)
        {
            return;
        }

        SpriteRenderer backRenderer = backObj.GetComponent<SpriteRenderer>();

        if (bossSpriteBack != null)
        {
            backRenderer.sprite = bossSpriteBack;
        }

        if (bossSpriteIcon != null)
        {
            // The icon sits left of the back: at -0.3 when centred, else 0.3 past the back's left
            // edge, in front of both at z -0.11.
            GameObject bossIcon = new GameObject();
            bossIcon.transform.parent = transform;
            bossIcon.name = "BossIcon";

            if (isAlreadyCentered == true)
            {
               bossIcon.transform.localPosition = new Vector3(-0.3f, 0.0f, -0.11f);
            }
            else
            {
                bossIcon.transform.localPosition = new Vector3((-backRenderer.sprite.bounds.size.x / 2.0f) - 0.3f, 0.0f, -0.11f);
            }
            bossIcon.transform.localScale = Vector3.one;
            SpriteRenderer bossIconRenderer = bossIcon.AddComponent<SpriteRenderer>();
            bossIconRenderer.sprite = bossSpriteIcon;
            bossIconRenderer.sortingLayerName = "Fish";
            bossIconRenderer.sortingOrder = 0;
        }
    }
    
    public void RemoveBackground()
    {
		bar = CalriVel.GetChildByName(gameObject, "Bar").GetComponent<SpriteRenderer>();
        back = CalriVel.GetChildByName(gameObject, "Back").GetComponent<SpriteRenderer>();

		// Afterwards only the bar is faded by Show/HideProgressBar.
		if(back != null){
			allSpriteRenderer.Clear();
			allSpriteRenderer.Add(bar);
			Destroy(back.gameObject);	
		}
    }
}
