using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameWorld;

/// <summary>
/// The weapons and super powers in a built level, used as the player uses them: dynamite from the HUD's weapon button,
/// special weapons from the inventory's slots (the fishing box's save data), the super power from the HUD's button.
/// </summary>
public class WeaponTests
{
    const LevelConfigurations.LevelID Level = LevelConfigurations.LevelID.CANYON_LEVEL_01;

    /// <summary>Steers the boat into the next fishing zone whose start lies ahead, and lets its fish swim in.</summary>
    static void ToZone(LevelController level, int zone)
    {
        LevelScenes.Steer(20f, () => level.boatController.transform.position.x >= LevelScenes.FirstZoneX + LevelScenes.ZoneStep * zone + 2f);   // it slides on about 2
        Engine.Run(2f);
    }

    static void Press(string button)
    {
        GameObject.Find(button).SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        Engine.Frame();
        GameObject.Find(button).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The fish of the zone (the pooled fish wait far below the level).</summary>
    static FishController[] Fish() => UnityEngine.Object.FindObjectsOfType<FishController>().Where(f => f.transform.position.y > -100f).ToArray();

    /// <summary>The weapons that LevelPoolManager counts as in use.</summary>
    static GameObject[] InUse() => ((IList)typeof(LevelPoolManager).GetField("weaponInUseList", BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(Singleton<LevelPoolManager>.SharedInstance())).Cast<LevelPoolManager.PoolData>().Select(p => p.go).ToArray();

    [Fact]
    public void DynamiteFromTheWeaponButtonKillsFishAndGoesBackToThePool() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(Level);
        int log = Engine.Log.Count;
        ToZone(level, 0);
        int dynamite = Player.fishingBox.currentDynamite;
        GameObject thrown = InUse().Single();

        Press("ButtonWeapon");
        bool killed = false; // seen dead, before the boat collects it
        for (int frame = 0; frame < 6 * 60; frame++, Engine.Frame())
            killed |= Fish().Any(f => f.GetFishState() == FishController.State.DEAD);

        Assert.True(killed);
        Assert.Equal(dynamite - 1, Player.fishingBox.currentDynamite);
        Assert.DoesNotContain(thrown, InUse());
        Assert.Single(InUse());
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// The HUD's joystick held down, at rest and up as the weapon button is pressed (ThrowDynamiteHandlingNGUI reads its Y): the
    /// short, the normal and the far throw, each dynamite going into the water further from the boat. The UI camera takes a unit a
    /// pixel, as NGUI's UIRoot scales the UI, so that a thumb's 60 pixels reach the joystick's radius.
    /// </summary>
    [Fact]
    public void TheJoystickHeldDownOrUpMakesTheThrowShortOrFar() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(Level);
        int log = Engine.Log.Count;
        ToZone(level, 0);
        Camera ui = GameObject.Find("UICamera").GetComponent<Camera>();
        ui.orthographicSize = 360f;
        GameObject stick = GameObject.Find("Joystick");
        int dynamite = Player.fishingBox.currentDynamite;
        Vector2 centre = ui.WorldToScreenPoint(stick.transform.parent.position);
        var distances = new System.Collections.Generic.List<float>();
        foreach (float drag in new[] { -60f, 0f, 60f })
        {
            for (int frame = 0; frame < 60 * 5 && !level.charController.CanThrow(); frame++)
                Engine.Frame();
            GameObject held = InUse().Single(w => w.transform.parent != null);
            UICamera.currentCamera = ui;
            UICamera.currentTouch = new UICamera.MouseOrTouch();
            UICamera.currentTouchID = 1;
            UICamera.lastTouchPosition = centre;
            stick.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
            UICamera.lastTouchPosition = centre + new Vector2(0f, drag);
            stick.SendMessage("OnDrag", new Vector2(0f, drag), SendMessageOptions.RequireReceiver);
            float boatX = level.boatController.transform.position.x;
            Press("ButtonWeapon");
            stick.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
            Func<Vector3> at = () => held.transform.position;
            for (int frame = 0; frame < 60 * 3 && (held.transform.parent != null || at().y > WaterManager.GetGlobalCurrentWaterY(at().x)); frame++)
                Engine.Frame();
            distances.Add(at().x - boatX);
        }

        Assert.True(distances[0] < distances[1] && distances[1] < distances[2], string.Join(", ", distances));
        Assert.Equal(dynamite - 3, Player.fishingBox.currentDynamite);
        AssertNoFaultsSince(log);
    });

    [Fact]
    public void WithoutDynamiteTheWeaponButtonOpensTheDynamitePopup() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(Level, p => p.fishingBox.currentDynamite = 0);
        int log = Engine.Log.Count;
        ToZone(level, 0);

        Press("ButtonWeapon");
        Engine.Run(1f);

        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupDynamite>());
        Assert.Empty(InUse());
        Assert.DoesNotContain(Fish(), f => f.GetFishState() == FishController.State.DEAD);
        AssertNoFaultsSince(log);
    });

    /// <summary>A button of the gamepad pressed for a frame and let go, as a player taps it.</summary>
    static void Tap(InControl.InputControl button)
    {
        button.SetPressed(true);
        Engine.Frame();
        Engine.Frame();
        button.SetPressed(false);
    }

    /// <summary>
    /// A gamepad attached in the level (InControl): Action1 throws the dynamite, Action3 uses the selected slot's special weapon,
    /// and once the combo bar is full Action3 starts the super power instead.
    /// </summary>
    [Fact]
    public void AGamepadThrowsUsesTheSlotAndStartsTheSuperPower() => GameWorld.Run(() =>
    {
        LevelController level = LevelScenes.Play(Level, p =>
        {
            p.fishingBox.currentBoxID = FishingBoxManager.FishingBoxID.LEVEL_3;
            p.fishingBox.SetSlotData(0, WeaponID.SMELLY_BOOT);
        });
        int log = Engine.Log.Count;
        var pad = new InControl.InputDevice("Gamepad");
        InControl.InputManager.AttachDevice(pad);
        ToZone(level, 0);
        int dynamite = Player.fishingBox.currentDynamite;

        Tap(pad.Action1);
        Engine.Run(1f);
        Assert.Equal(dynamite - 1, Player.fishingBox.currentDynamite);
        Tap(pad.Action3);
        Engine.Run(1f);
        Assert.Null(Player.fishingBox.GetSlotData(0));
        Assert.Contains(InUse(), w => w.GetComponent<Weapon>().GetWeaponID() == WeaponID.SMELLY_BOOT);
        Engine.Run(5f);
        level.comboManager.IncreaseCombo(level.charConfig.GetComboPoints());
        Engine.Run(1f);
        Tap(pad.Action3);
        Engine.Run(0.5f);

        Assert.False(level.comboManager.ComboActive);
        Assert.False(level.charController.IsSuperPowerFinished);
        Assert.Equal(dynamite - 1, Player.fishingBox.currentDynamite);
        AssertNoFaultsSince(log);
    });

    /// <summary>
    /// Three special weapons in the fishing box's slots (a box of three), each used from the inventory's first slot in a zone of
    /// its own as the player clicks it: the heavy throw, the states the zone's fish go through until the weapon is back in the
    /// pool, the slot emptied in the save data, no dynamite spent and no error. The most health one fish lost is kept in lost.
    /// </summary>
    static FishController.State[][] UseSpecialWeapons(params WeaponID[] weapons) => UseSpecialWeapons(p => { }, out _, weapons);

    static FishController.State[][] UseSpecialWeapons(Action<PlayerSaveData> save, out float[] lost, params WeaponID[] weapons)
    {
        LevelScenes.Register("CANYON_Level_01", weapons.Length);
        LevelController level = LevelScenes.Play(Level, p =>
        {
            save(p);
            p.fishingBox.currentBoxID = FishingBoxManager.FishingBoxID.LEVEL_3;
            for (int i = 0; i < weapons.Length; i++)
                p.fishingBox.SetSlotData(i, weapons[i]);
        });
        int log = Engine.Log.Count;
        int dynamite = Player.fishingBox.currentDynamite;
        var seen = new FishController.State[weapons.Length][];
        lost = new float[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            ToZone(level, i);
            FishController[] fish = Fish();
            float[] health = fish.Select(f => f.GetCurrentHealth()).ToArray();
            var states = new System.Collections.Generic.HashSet<FishController.State>();
            Click(Child(level.charController.InventorySystem, "NGUI_INVENTORY_Slot1"));
            Func<bool> inUse = () => InUse().Any(w => w.GetComponent<Weapon>().GetWeaponID() == weapons[i]);
            // A weapon still at work after 30 s (the cat's rage): the player moves on, and the cat swims off behind the boat.
            for (int frame = 0; frame < 60 * 60 && (frame < 60 || inUse()); frame++)
            {
                Input.SetKey(KeyCode.RightArrow, frame > 60 * 30);
                Engine.Frame();
                states.UnionWith(Fish().Select(f => f.GetFishState()));
            }
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.False(inUse(), weapons[i] + " back in the pool");
            Assert.Equal(weapons.Length - i - 1, Enumerable.Range(0, 3).Count(s => Player.fishingBox.GetSlotData(s) != null));
            seen[i] = states.ToArray();
            lost[i] = fish.Select((f, n) => health[n] - f.GetCurrentHealth()).Max();
        }
        Assert.Equal(dynamite, Player.fishingBox.currentDynamite);
        Assert.Equal(1f, Time.timeScale);
        AssertNoFaultsSince(log);
        return seen;
    }

    [Fact]
    public void TheFridgeFreezesTheCameraStunsTheToasterShocks() => GameWorld.Run(() =>
    {
        FishController.State[][] seen = UseSpecialWeapons(WeaponID.FRIDGE, WeaponID.CAMERA, WeaponID.TOASTER);
        Assert.Contains(FishController.State.FROZEN, seen[0]);
        Assert.Contains(FishController.State.CONFUSED, seen[1]);
        Assert.Contains(FishController.State.CONFUSED, seen[2]);
    });

    [Fact]
    public void TheGunsAndTheMinisubFire() => GameWorld.Run(() =>
    {
        FishController.State[][] seen = UseSpecialWeapons(p => { }, out float[] lost, WeaponID.SQUIRREL, WeaponID.MINIGUN, WeaponID.SUBMARINE);
        Assert.True(lost[0] > 0f, "the squirrel's bullets hit a fish");
        Assert.True(lost[1] > 0f, "the minigun's bullets hit a fish as it sinks through the zone's fish");
        Assert.Contains(FishController.State.DEAD, seen[2]);
    });

    [Fact]
    public void TheBootTheNukeAndTheSushiBombExplode() => GameWorld.Run(() =>
    {
        FishController.State[][] seen = UseSpecialWeapons(WeaponID.SMELLY_BOOT, WeaponID.NUKE, WeaponID.SUSHI_BOMB);
        Assert.All(seen, s => Assert.Contains(FishController.State.DEAD, s));
    });

    /// <summary>The Metaler's SUPER_SPECIALS skill at its top level doubles a special weapon's damage: the boot (damage 2) takes more from a fish.</summary>
    [Fact]
    public void TheSuperSpecialsSkillRaisesASpecialWeaponsDamage() => GameWorld.Run(() =>
    {
        UseSpecialWeapons(p =>
        {
            p.selectedCharacterID = CharacterConfig.CharacterID.METALER;
            Singleton<UserProfile>.SharedInstance().GetSaveData().characterSaveData.SetSkillLevel(CharacterConfig.CharacterID.METALER, 0, 10);
        }, out float[] lost, WeaponID.SMELLY_BOOT);
        Assert.True(lost[0] > 2f, "lost " + lost[0]);
    });

    /// <summary>The cat's rage kills; the sexy fish and the jack-in-the-box draw the zone's fish in (FishAttractor: INLOVE) before they go off.</summary>
    [Fact]
    public void TheCatRagesTheSexyFishAndTheJackDrawFishIn() => GameWorld.Run(() =>
    {
        FishController.State[][] seen = UseSpecialWeapons(WeaponID.CAT, WeaponID.SEXYFISH, WeaponID.JUMPINGJACK);
        Assert.Contains(FishController.State.DEAD, seen[0]);
        Assert.Contains(FishController.State.INLOVE, seen[1]);
        Assert.Contains(FishController.State.INLOVE, seen[2]);
    });

    /// <summary>
    /// Each character's super power, each in its own world (the character passed in POWER_CHARACTER): the combo bar full (filled
    /// as each kill fills it, FishController's IncreaseCombo) shows the super power button; its press starts the power (the
    /// HipHopper's beats, the Metaler's lightning, the Schoolgirl's unicorn, the Reaper's dark rain at the level's rain anchors
    /// with its poison clouds, the Redneck's air strike: bombs dropped as the aircraft's shadow crosses the screen), which hurts
    /// the zone's fish with no dynamite thrown; the power's end gives the throw back.
    /// </summary>
    [Fact]
    public void TheSuperPowerButtonStartsThePowerWhichHurtsFishAndGivesTheThrowBack()
    {
        foreach (string character in new[] { "METALER/Metaler", "SCHOOLGIRL/Schoolgirl", "REAPER/Reaper", "HIPHOPPER/HipHopper", "REDNECK/Redneck" })
        {
            Environment.SetEnvironmentVariable("POWER_CHARACTER", character);
            GameWorld.Run(() =>
            {
                string[] power = Environment.GetEnvironmentVariable("POWER_CHARACTER").Split('/');
                var id = Enum.Parse<CharacterConfig.CharacterID>(power[0]);
                LevelScenes.Register("CANYON_Level_01", 1, () => LevelScenes.RainAnchors(1));
                LevelController level = LevelScenes.Play(Level, p => p.selectedCharacterID = id);
                int log = Engine.Log.Count;
                ToZone(level, 0);
                int dynamite = Player.fishingBox.currentDynamite;
                FishController[] fish = Fish();
                float health = fish.Sum(f => f.GetCurrentHealth());

                level.comboManager.IncreaseCombo(level.charConfig.GetComboPoints());
                Engine.Run(1f);
                Assert.True(level.comboManager.ComboActive);
                Press("SuperpowerButton");
                Engine.Run(0.5f);
                Assert.False(level.charController.CanThrow(), id + " blocks the throw");
                for (int frame = 0; frame < 60 * 12 && !level.charController.CanThrow(); frame++)
                    Engine.Frame();
                Engine.Run(2f);

                Assert.True(fish.Sum(f => f.GetCurrentHealth()) < health, id + " hurts the fish");
                Assert.True(level.charController.CanThrow(), id + " gives the throw back");
                Assert.False(level.comboManager.ComboActive);
                Assert.Equal(dynamite, Player.fishingBox.currentDynamite);
                AssertNoFaultsSince(log);
            });
        }
    }
}
