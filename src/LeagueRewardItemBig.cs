/*
 * Shows a localized reward text and sprite, recenters the sprite on its bounds, and makes a glow
 * pulse around its starting scale.
 */
using UnityEngine;

public class LeagueRewardItemBig : MonoBehaviour {
    
    public string rewardDescription;
    public Sprite rewardSprite;

    [SerializeField]
    private UILabel label;
    [SerializeField]
    private SpriteRenderer sprite;
    [SerializeField]
    private UISprite lockSprite;
    [SerializeField]
    private GameObject glow;

    private Vector3 glowScale;

    void Start () {
        label.text = galrerel.Language.Get(rewardDescription);
        sprite.sprite = rewardSprite;
        glowScale = glow.transform.localScale;

        // The sprite's bounds center is multiplied by 100 and subtracted, so the visible center
        // sits at the parent's origin.
        sprite.transform.localPosition -= (sprite.sprite.bounds.center *100);
    }
	
	void Update () {
        // Sin stays between -1 and 1, so the glow swings between 0.95 and 1.05 of the scale
        // captured in Start.
        glow.transform.localScale =
            glowScale
            * (1 + Mathf.Sin(Time.timeSinceLevelLoad) * 0.05f);
    }
}
