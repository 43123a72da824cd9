/*
 * Shows a short pop-up when a loot item is collected: Create instantiates the prefab from
 * Resources and Init fills its icon and localized name, then ShowAnimation scales it in, holds,
 * scales it out and destroys it. Wall-of-fame collection items get a longer hold, a spinning shine
 * and the board, while other items hide both.
 */
using UnityEngine;
using System.Collections;

public class LootCollectedAnim : MonoBehaviour {
    private GameObject objectParent = null; 
    private GameObject shine = null;
    private GameObject board = null;
    private float stayDuration;

    /// <summary>
    /// Init runs before the caller receives the object, so ShowAnimation can be called straight
    /// after Create.
    /// </summary>
    public static LootCollectedAnim Create(object itemID) {
        GameObject goNGUI = Instantiate(Resources.Load<GameObject>("Prefabs/Level/LootCollectedAnim")) as GameObject;
        LootCollectedAnim obj = goNGUI.GetComponent<LootCollectedAnim>();
        obj.Init(itemID);

        return obj;
    }

    public void Init(object itemID) {
        ItemConfig itemConfig = Singleton<ItemManager>.SharedInstance().GetItemConfig(itemID);

        this.transform.localPosition = Vector3.zero;

        UI2DSprite itemSprite = CalriVel.GetChildByName(this.gameObject, "Item").GetComponent<UI2DSprite>();
        itemSprite.sprite2D = itemConfig.iconSprite;
        itemSprite.MakePixelPerfect();

        UILabel itemName = CalriVel.GetChildByName(this.gameObject, "LabelName").GetComponent<UILabel>();
        itemName.text = galrerel.Language.Get(itemConfig.itemNameMacro);

        objectParent = CalriVel.GetChildByName(this.gameObject, "ObjectParent");
        shine = CalriVel.GetChildByName(this.gameObject, "Shine");
        board = CalriVel.GetChildByName(this.gameObject, "Board");

        if(itemID is ItemConfigurations.WallOfFameCollection) {
            stayDuration = 2.5f;

            shine.SetActive(true);
            // The shine spins one full turn every 5 s and keeps looping until the object is
            // destroyed.
            TweenRotation rotation = UITweener.Begin<TweenRotation>(this.shine, 5.0f);
            rotation.from = shine.transform.localRotation.eulerAngles;
            rotation.to = new Vector3(0.0f, 0.0f,shine.transform.localRotation.eulerAngles.z + 360.0f);
            rotation.style = UITweener.Style.Loop;

            if(this.board != null) {
                this.board.SetActive(true);
            }
        }
        else {
            stayDuration = 0.5f;

            shine.SetActive(false);
            if(this.board != null) {
                this.board.SetActive(false);
            }
        }
    }

    public void ShowAnimation() {
        StartCoroutine(CoroutineAnimation());
    }

    private IEnumerator CoroutineAnimation() {
        // objectParent starts at zero scale and is tweened below.
        objectParent.transform.localScale = Vector3.zero;

        TweenScale.Begin(objectParent, 0.2f/*duration*/, Vector3.one * 1.15f/*scale*/);        
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(objectParent, 0.15f/*duration*/, Vector3.one/*scale*/);        
        // The 0.15 s settle tween runs inside the stayDuration wait, so the whole run lasts 0.2 +
        // stayDuration + 0.15 + 0.5 s: 1.35 s for ordinary items and 3.35 s for wall-of-fame ones.
        yield return new WaitForSeconds(stayDuration);

        TweenScale.Begin(objectParent, 0.15f/*duration*/, Vector3.one * 1.10f/*scale*/);        
        yield return new WaitForSeconds(0.15f);

        TweenScale.Begin(objectParent, 0.2f/*duration*/, Vector3.zero/*scale*/);        
        // The wait is 0.5 s though the shrink takes 0.2 s, so the pop-up sits at zero scale
        // briefly before it is deactivated and destroyed.
        yield return new WaitForSeconds(0.5f);

        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}
