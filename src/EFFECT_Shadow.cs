/*
 * Keeps a black shadow sprite on the water surface under its parent, fading it out as the water
 * lies further below.
 */
using UnityEngine;

public class EFFECT_Shadow : MonoBehaviour 
{
    [SerializeField]
    Sprite shadowSprite;
    float yPosition;
    float alpha;
    SpriteRenderer spr;
    float distance;

	// Use this for initialization
	void Start () 
    {
        // Needs a SpriteRenderer on the same object.
        spr = GetComponent<SpriteRenderer>();
        spr.sprite = shadowSprite;
	}


    //--
    //-- LateUpdate, Shadow will be moved along with the Water Y function during gameplay.
    //--
    void LateUpdate()
    {
        yPosition = WaterManager.GetGlobalCurrentWaterY(transform.position.x);
        distance = transform.localPosition.y;

        // distance is last frame's offset from parent to water. Alpha is 1 - |d|/10 clamped to
        // 0.2..1: -4 gives 0.6, -12 clamps to 0.2, and above 0 the shadow is hidden.
        if (distance <= 0)
        {
            alpha = (1f - Mathf.Abs(distance) / 10f);
            alpha = Mathf.Clamp(alpha, 0.2f, 1f);
        }
        else
        {
            alpha = 0f;
        }

        // Moves the shadow to the water height; alpha was computed from the previous offset, so it
        // lags one frame.
        transform.localPosition = new Vector3(0f, yPosition - transform.parent.transform.position.y, 0f);
        spr.color = new Color(0f, 0f, 0f, alpha);
    }
}
