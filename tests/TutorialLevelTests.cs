using System.Linq;
using UnityEngine;
using Xunit;
using static GameWorld;
using static LevelScenes;

/// <summary>The tutorial level (TUTORIAL_Level), the first level of a new player.</summary>
public class TutorialLevelTests
{
    static TutorialPopup Popup => Object.FindObjectOfType<TutorialPopup>();

    static float lastX, stillFrames;

    /// <summary>True once the marker has left its start and stood still for a second.</summary>
    static bool Still(Transform marker)
    {
        stillFrames = marker.localPosition.x == lastX ? stillFrames + 1 : 0;
        lastX = marker.localPosition.x;
        return stillFrames > 60 && lastX > -16f;
    }

    /// <summary>A trigger across the river at x that the boat sails through, with the tutorial's component on it.</summary>
    static T Trigger<T>(string name, float x) where T : Component
    {
        GameObject trigger = Add(null, name);
        trigger.transform.position = new Vector3(x, 8f, 0f);
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 40f);
        return trigger.AddComponent<T>();
    }

    /// <summary>
    /// The tutorial scene's own objects: the dynamite popup's trigger, the lake where the camera holds at a chest whose loot
    /// is a special weapon, the inventory popup's trigger past it; the opponent reaches the last zone at once.
    /// </summary>
    static void TutorialScene()
    {
        GameObject.Find("LevelController").GetComponent<LevelController>().levelTimeMinutes = 0f;
        ShowTutorialPopup dynamite = Trigger<ShowTutorialPopup>("TutorialDynamitePopup", 3f);
        dynamite.tutorialPopupPrefab = Resources.Load<GameObject>("Prefabs/Tutorial/POPUP_Tutorial_Throw");
        dynamite.isDynamitePopup = true;
        DestroyableObject chest = LevelScenes.Chest(11f, 2f, "Untagged");
        Set(chest, "lootObject", Resources.Load<GameObject>("Prefabs/Tutorial/LOOT_Tutorial_SpecialWeapon"));
        Trigger<TutorialChestHandler>("TutorialChestHandler", 6f).chestObj = chest.gameObject;
    }

    [Fact]
    public void ANewPlayersFirstStartPlaysTheTutorialLevelToItsEnd() => Run(() =>
    {
        MenuScenes.Register();
        LevelScenes.Register("TUTORIAL_Level", 2, TutorialScene);
        Boot();
        int log = Engine.Log.Count;
        for (int frame = 0; frame < 60 * 30 && Object.FindObjectOfType<AnalyticsPopup>() == null; frame++)
            Engine.Frame();
        Engine.Run(1f);
        Click(Object.FindObjectOfType<AnalyticsPopup>().transform.Find("ButtonOk").gameObject);
        Engine.Run(1f);
        Click(GameObject.Find("ButtonStart_Touch"));
        for (int frame = 0; frame < 60 * 30 && !(LevelController.instance != null && LevelController.instance.levelstartDone); frame++)
            Engine.Frame();
        Assert.Equal("TUTORIAL_Level", Application.loadedLevelName);
        LevelController level = LevelController.instance;
        FishingBoxSaveData box = Player.fishingBox;
        int full = box.currentDynamite;
        DestroyableObject chest = Object.FindObjectOfType<DestroyableObject>();

        // throwing is held until the dynamite popup, which pauses the level until it is closed
        Throw();
        Wait(1f);
        Assert.Equal(full, box.currentDynamite);
        Steer(5f, () => Popup != null);
        Assert.Equal("T_TUTORIAL_POPUP_THROW_1", Child(Popup, "LabelText").GetComponent<UILabel>().text);
        Assert.True(level.isPaused);
        Assert.True(UserProfile.SharedInstance().GetSaveData().tutorialSaveData.GetHintFinished(TutorialHint.HintID.POPUP_WEAPON_THROW));
        Click(Child(Popup, "ButtonClose"));
        Wait(1f);
        Assert.False(level.isPaused);

        // at the lake the camera holds on the chest; dynamite breaks it and its loot floats up, to the inventory's popup
        Transform camera = Camera.main.transform;
        Steer(20f, () => GameObject.Find("TutorialChestHandler") == null);
        float held = camera.position.x;
        for (int i = 0; i < 5 && !chest.GetIsDestroyed(); i++)
        {
            Throw();
            Wait(2f);
        }
        Assert.True(chest.GetIsDestroyed());
        Assert.Equal(held, camera.position.x);
        Steer(8f, () => Popup != null);
        Assert.Equal("T_TUTORIAL_POPUP_INVENTORY_1", Child(Popup, "LabelText").GetComponent<UILabel>().text);
        Click(Child(Popup, "ButtonClose"));
        Steer(2f);
        Assert.Equal(WeaponID.NUKE, Player.fishingBox.GetSlotData(0));
        Assert.True(camera.position.x > held + 1f);

        // the last dynamite thrown, the box is full again
        box.currentDynamite = 1;
        Throw();
        Wait(1f);
        Assert.Equal(full, box.currentDynamite);

        // the opponent stops at the last zone and waits there, and so does the level's clock
        Transform opponent = GameObject.Find("OpponentMarker").transform;
        Wait(30f, () => Still(opponent));
        float x = opponent.localPosition.x;
        float left = level.GetCurrentTimeLeft();
        Wait(3f);
        Assert.Equal((left, x), (level.GetCurrentTimeLeft(), opponent.localPosition.x));
        Assert.True(left > 0f);

        // the goal ends the tutorial: its results, the tutorial done, and back to the menu
        Steer(20f, () => level.levelresultsStarted);
        Wait(1f);
        Assert.Equal(galrerel.Language.Get("T_TUTORIAL_FINISHED"), Child(GameObject.Find("NGUI_UI_Root").transform, "LabelHeader").GetComponent<UILabel>().text);
        GameObject back = null;
        for (int frame = 0; frame < 60 * 30 && back == null; frame++, Engine.Frame())
            back = GameObject.Find("ButtonBackToMenu");
        Assert.True(UserProfile.SharedInstance().GetSaveData().tutorialSaveData.tutorialLevelFinished);
        Click(back);
        Engine.Run(3f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.IsType<MenuScreenSelectScenario>(Object.FindObjectOfType<DFLMenuManager>().currentMenuScreen);
        AssertNoFaultsSince(log);
    });
}
