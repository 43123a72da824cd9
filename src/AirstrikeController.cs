/*
 * Drives an air-strike bomb that is placed at the top of the camera above a target x and, when the
 * base class's dive step runs, creates an explosion, hides itself and plays splash and underwater
 * explosion sounds. Awake caches the SpriteRenderer, so SetMainSprite and GetMainSprite only work
 * after Awake has run.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AirStrikeController : AirStrikeControllerBase {

    SpriteRenderer mainSpriteRenderer;

    public void SetMainSprite(Sprite sprite) { 
        mainSpriteRenderer.sprite = sprite;
    }

    public SpriteRenderer GetMainSprite() { 
        return mainSpriteRenderer;
    }

    void Awake() {
        mainSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected override void OnDiveIn()
    {
        base.OnDiveIn();
        CreateExplosion();
        dive = true;
        isUnderWater = false;
		this.gameObject.SetActive(false);
        // Integer Random.Range excludes its upper bound, so each sound picks variation suffix 1, 2
        // or 3.
        MasterAudio.PlaySound3DAtVector3("GroupWaterSplashSFX", transform.position, variationName: "SFX_Splash_Dynamite_" + Random.Range(1, 4));
        MasterAudio.PlaySound3DAtVector3("GroupExplosionSFX", transform.position, variationName: "SFX_Explosion_below_" + Random.Range(1, 4));
    }
	
	public override void SetTargetPosition(float x, float y){
		base.SetTargetPosition(x, y);

        // The bomb starts at the target x but at the camera's top edge, with z set to 0; the
        // falling sound follows its transform.
        transform.position = new Vector3(x, ScreenInfo.cameraTop);
        int randomSfx = Random.Range(1, 4);
        MasterAudio.PlaySound3DFollowTransform("GroupSuperpowerSFX", transform, variationName:"SFX_Redneck_Superpower_FallingBomb_" + randomSfx);
	}

}
