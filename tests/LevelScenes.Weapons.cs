using UnityEngine;
using static GameWorld;

/// <summary>The level scene's parts for the weapons and super powers.</summary>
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
}
