using System;
using UnityEngine;
using static GameWorld;

/// <summary>The level scene's parts for the weapons and super powers, and a start into a level with the player's save data set first.</summary>
public static partial class LevelScenes
{
    /// <summary>The HUD's super power button (SuperPowerAttackButtonGUI), shown when the combo bar is full; it shows the dynamite count too.</summary>
    static void SuperPowerButton(GameObject hud)
    {
        GameObject button = Add(hud, "SuperpowerButton", typeof(UISprite), typeof(BoxCollider));
        Add(button, "SuperPowerFX", typeof(UISprite), typeof(FrameAnimatorNGUICoroutine));
        Add(button, "SuperPowerIcon", typeof(UISprite));
        Add(button, "NGUI_INVENTORY_Weapon/WeaponCount", typeof(UILabel));
        Add(button, "NGUI_INVENTORY_Weapon/WeaponMaxCount", typeof(UILabel));
        Add(button, "NGUI_INVENTORY_Weapon/PlusIcon", typeof(UISprite));
        button.AddComponent<SuperPowerAttackButtonGUI>();
    }

    /// <summary>The spots where the Reaper's dark rain falls (RainAnchorController finds them by name), one above each zone.</summary>
    public static void RainAnchors(int zones)
    {
        for (int i = 0; i < zones; i++)
            Add(null, "anchorRaining").transform.position = new Vector3(FirstZoneX + ZoneStep * i + ZoneWidth / 2f, 14f, 0f);
    }

    /// <summary>As Play, with the save data (the fishing box's slots, the character) set by save after the start and before the level loads.</summary>
    public static LevelController Play(LevelConfigurations.LevelID id, Action<PlayerSaveData> save)
    {
        MenuScenes.Register();
        LevelManager levels = Singleton<LevelManager>.SharedInstance();
        if (!Engine.SceneBuilders.ContainsKey(levels.GetLevelConfig(id).levelFilename))
            Register(levels.GetLevelConfig(id).levelFilename);
        Boot();
        Singleton<UserProfile>.SharedInstance().GetSaveData().tutorialSaveData.tutorialLevelFinished = true;
        save(Player);
        Singleton<LeagueManager>.SharedInstance().SetSelectedCup(levels.GetCupID(id));
        levels.LoadLevel(id);
        for (int frame = 0; frame < 60 * 30 && !(LevelController.instance != null && LevelController.instance.levelstartDone); frame++)
            Engine.Frame();
        return LevelController.instance;
    }
}
