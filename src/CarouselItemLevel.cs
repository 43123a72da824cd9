/*
 * Shows one level card in the level carousel with two content groups: the current level and an old
 * level overlay used during a flip. Create sets cupID and itemID before Init, finds both groups
 * and hides the old one. SetContent fills either group's labels and icon from the level and cup
 * configs. ShowNewLevelAnimation flips the card three times, toggling the old group each time the
 * card is edge-on.
 */
using UnityEngine;
using System.Collections;

public class CarouselItemLevel : CarouselItem {

    public CupConfig.CupID cupID {get; set;}

    // CarouselItemLevel specific widgets
    public UISprite sprLevelIcon {get; set;}
    
    public UILabel labelLevelname {get; set;}
    public UILabel labelScenarioname {get; set;}
    
    /// <summary>
    /// Second content group, hidden except when SetOldLevel or the flip animation shows it.
    /// </summary>
    private GameObject oldLevelParent;
    private GameObject currentLevelParent;

    //--------------------------------------
    // INITIALIZE
    //--------------------------------------

    public static CarouselItemLevel Create(CupConfig.CupID cupID, LevelConfigurations.LevelID levelID, MenuScreenBase menuScreenBase){
        var prefab = Resources.Load<GameObject>("Prefabs/Menu/CarouselWidget/CarouselItemLevel");
        GameObject go = Instantiate(prefab) as GameObject;

        CarouselItemLevel carouselItemLevel = go.GetComponent<CarouselItemLevel>();
        carouselItemLevel.cupID = cupID;
        carouselItemLevel.itemID = levelID;

        carouselItemLevel.Init(menuScreenBase);

        carouselItemLevel.currentLevelParent = CalriVel.GetChildByName(carouselItemLevel.gameObject, "CurrentLevelParent");
        carouselItemLevel.oldLevelParent = CalriVel.GetChildByName(carouselItemLevel.gameObject, "OldLevelParent");
        carouselItemLevel.oldLevelParent.SetActive(false);

        carouselItemLevel.SetContent(carouselItemLevel.currentLevelParent, cupID, levelID);
        return carouselItemLevel;
    }

    override protected void Init(MenuScreenBase msb){
        // Both flags are cleared before base.Init because level cards use neither an item config
        // nor an unlock condition.
        hasItemConfigAvailable = false;
        hasUnlockCondition = false;
        base.Init(msb);
    }

    public void SetCurrentLevel(LevelConfigurations.LevelID levelID){
        // Keeps itemID in step with the level shown in the current group.
        itemID = levelID;
        SetContent(currentLevelParent, cupID, levelID);
    }

    public void SetOldLevel(LevelConfigurations.LevelID levelID){
        oldLevelParent.SetActive(true);
        SetContent(oldLevelParent, cupID, levelID);
    }

    private void SetContent(GameObject parentGO, CupConfig.CupID cupID, LevelConfigurations.LevelID levelID){
        LevelConfig levelConfig = Singleton<LevelManager>.SharedInstance().GetLevelConfig(levelID);
        // The index is one-based over the cup's level count, so the third level of a five-level
        // cup reads 3/5.
        string levelIndex = (Singleton<LevelManager>.SharedInstance().GetCupLevelIndex(cupID, levelID) + 1) + "/" + Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupLevels.Count;

        CalriVel.GetChildByName(parentGO, "LabelLevelIndex").GetComponent<UILabel>().text = levelIndex;
        CalriVel.GetChildByName(parentGO, "LabelLevelname").GetComponent<UILabel>().text = levelConfig.levelName;
        // The scenario label shows the cup's name.
        CalriVel.GetChildByName(parentGO, "LabelScenarioname").GetComponent<UILabel>().text = Singleton<LeagueManager>.SharedInstance().GetCupConfig(cupID).cupName;
        CalriVel.GetChildByName(parentGO, "LevelIcon").GetComponent<UISprite>().spriteName = levelConfig.levelPreviewGFX;
    }

    public void ShowNewLevelAnimation(){
        StartCoroutine(CoroutineNewLevelAnim());
    }

    private IEnumerator CoroutineNewLevelAnim(){
        float subDuration = 0.1f;
        // origScale is captured once so every unflip returns the card to its starting scale.
        Vector3 origScale = transform.localScale;

        // Scaling x and z to 0 while keeping y turns the card edge-on. The old group is hidden,
        // shown and hidden again at the three edge-on moments, so the last flip settles on the
        // current level.
        TweenScale.Begin(gameObject, subDuration *1.5f, new Vector3(0, transform.localScale.y, 0));

        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1, null, 0f, "SFX_Spinning_Levelcards");

        yield return new WaitForSeconds(subDuration * 1.5f);
        oldLevelParent.SetActive(false);
        TweenScale.Begin(gameObject, subDuration, origScale);

        yield return new WaitForSeconds(subDuration);
        TweenScale.Begin(gameObject, subDuration, new Vector3(0, transform.localScale.y, 0));

        yield return new WaitForSeconds(subDuration);
        oldLevelParent.SetActive(true);
        TweenScale.Begin(gameObject, subDuration, origScale); 

        yield return new WaitForSeconds(subDuration);
        TweenScale.Begin(gameObject, subDuration *1.5f, new Vector3(0, transform.localScale.y, 0));

        yield return new WaitForSeconds(subDuration * 1.5f);
        oldLevelParent.SetActive(false);
        // The final unflip takes three sub-durations, so the whole sequence lasts about 0.9 s: 0.6
        // s of waits plus 0.3 s.
        TweenScale.Begin(gameObject, subDuration * 3f, origScale);    
    }
    
    //--------------------------------------
    // PUBLIC
    //--------------------------------------
    override public void OnItemClicked(){
        base.OnItemClicked();
    }
}
