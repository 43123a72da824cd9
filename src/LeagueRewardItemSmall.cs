/*
 * Fills a small reward tile. A purely numeric description goes to the number-font money label, and
 * any other text goes to the regular label. The reward sprite is then scaled down so it fits the
 * background minus padding and the label's height.
 */
using UnityEngine;

public class LeagueRewardItemSmall : MonoBehaviour {
    
    public string rewardDescription;
    public Sprite rewardSprite;
    public bool unlockable;

    [SerializeField]
    private UILabel label;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private UISprite lockSprite;
    
    private GameObject moneyLabelObject;
    private HGNumberfont moneyLabel;

    void Awake() {
        // The child is looked up in Awake so that Start can rely on it; a missing "MoneyLabel"
        // child makes GetComponent fail.
        moneyLabelObject = CalriVel.GetChildByName(gameObject, "MoneyLabel");
        moneyLabel = moneyLabelObject.GetComponent<HGNumberfont>();
    }

    void Start () {
        int amount;

        if (int.TryParse(rewardDescription, out amount)) {
            moneyLabel.SetLabel(rewardDescription, false);
            label.text = string.Empty;
        }
        else {
            moneyLabelObject.SetActive(false);
            label.text = rewardDescription;
        }

        spriteRenderer.sprite = rewardSprite;
        lockSprite.gameObject.SetActive(unlockable);

        UISprite bg = transform.Find("BG").GetComponent<UISprite>();
        float w = bg.width;
        float h = bg.height;

        // This trims 30 units of padding from each axis, and the label height is then also taken
        // from the height.
        w -= 30;
        h -= 30;
        h -= label.height;

        float scale = 1;
        float spriteW = spriteRenderer.sprite.bounds.size.x * 100;
        float spriteH = spriteRenderer.sprite.bounds.size.y * 100;
        // Example: a 200x150 background with a 30-high label leaves 170x90; a 340x60 sprite gives
        // scale 0.5, and its height already fits, so 0.5 stays.
        if (spriteW > w) {
            scale = w / spriteW;
        }
        if (spriteH > h) {
            scale = Mathf.Min(scale, h / spriteH);
        }

        // Each axis is offset by half the sprite's size minus its bounds center, then multiplied
        // by the fit scale, so the scaled sprite stays aligned with the tile.
        spriteRenderer.transform.localPosition = new Vector3((spriteW / 2 - (spriteRenderer.sprite.bounds.center.x * 100.0f)) * scale , (spriteH / 2 - (spriteRenderer.sprite.bounds.center.y * 100.0f)) * scale , spriteRenderer.transform.localPosition.z);
        spriteRenderer.transform.localScale *= scale;

    }
}
