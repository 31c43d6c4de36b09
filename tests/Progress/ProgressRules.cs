/*
 * Tests of goal picking, unlocking, customization, saved data and the tutorial. Each test boots a
 * fresh world through World.Start or World.Play, often writing PlayerPrefs such as "Unlocked
 * <name>" or "Goal Item Name" in the callback so the boot reads them. It then drives the game with
 * host commands and World.Run or StandIn.Frame, and asserts on the ManagerData and ManagerContent
 * statics and the UI. Locked and Flags read the current ManagerContent instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ProgressJobs;

public class ProgressRules : World
{
    /// <summary>
    /// Reads ManagerContent.instance on every use instead of caching it, so after each World.Start
    /// it returns the new world's instance.
    /// </summary>
    static ManagerContent Content { get { return ManagerContent.instance; } }

    /// <summary>
    /// Names of every entry whose isUnlocked is false, in the group order items, poses, skins,
    /// characters, arenas. ToList takes the snapshot at call time, so unlocks written while
    /// iterating the result do not change it.
    /// </summary>
    static IEnumerable<string> Locked()
    {
        ManagerContent c = Content;
        return c.items.Where(e => !e.isUnlocked).Select(e => e.name).Concat(c.poses.Where(e => !e.isUnlocked).Select(e => e.name))
            .Concat(c.skins.Where(e => !e.isUnlocked).Select(e => e.name)).Concat(c.characters.Where(e => !e.isUnlocked).Select(e => e.name))
            .Concat(c.arenas.Where(e => !e.isUnlocked).Select(e => e.name)).ToList();
    }

    /// <summary>
    /// The five willUnlock flags in the same group order as Locked; for example, index 4 is the
    /// arena flag and index 1 the pose flag.
    /// </summary>
    static bool[] Flags()
    {
        ManagerContent c = Content;
        return new[] { c.willUnlockItem, c.willUnlockPose, c.willUnlockSkin, c.willUnlockCharacter, c.willUnlockArena };
    }

    [Fact]
    public void Content_GoalOnlyFromLockedEntriesWithOneFlag()
    {
        World.Start();
        // Unlocks every locked name except Desert and Sitting, so those two are the only goals
        // left to pick.
        foreach (string name in Locked().Except(new[] { "Desert", "Sitting" })) PlayerPrefs.SetInt("Unlocked " + name, 1);
        for (int i = 0; i < 20; i++)
        {
            Commands.Execute("call ManagerContent.GetNewGoal");
            Assert.Contains(ManagerData.goalItemID, new[] { 24, 9 });
            // Id 24 is the arena Desert, as the next test pairs it with "Arena", so only the arena
            // flag may be set; id 9 must set only the pose flag.
            Assert.Equal(ManagerData.goalItemID == 24 ? new[] { false, false, false, false, true } : new[] { false, true, false, false, false }, Flags());
        }
    }

    [Fact]
    public void Content_SavedGoalRestoredWithItsFlag()
    {
        // Each tuple holds a saved goal id, the index of its one true flag, its souls required,
        // and its shown name and group.
        foreach ((int id, int flag, int souls, string name, string group) in new[] { (24, 4, 15, "Desert", "Arena"), (29, 0, 25, "Soroka", "Weapon"), (27, 2, 15, "Woodpecker Costume", "Clothes") })
        {
            World.Start(() => PlayerPrefs.SetInt("Goal Item Name", id));
            World.Run(0.1f);
            Assert.Equal(id, ManagerData.goalItemID);
            // For flag 4 this yields false, false, false, false, true.
            Assert.Equal(Enumerable.Range(0, 5).Select(f => f == flag), Flags());
            Assert.Equal((souls, name, group), (ManagerContent.goalSoulsRequired, ManagerContent.goalNameToShow, ManagerContent.goalGroupToShow));
        }
    }

    [Fact]
    public void Content_VideoWatchedToTheEndUnlocksTheGoal()
    {
        World.Play(() => PlayerPrefs.SetInt("Goal Item Name", 20));
        ManagerData.souls = 3;
        Commands.Execute("call ManagerUserInterface.EnablePauseMenu");
        Commands.Execute("call UIPause.WatchVideoAd");
        // The pause menu's video request must show ad 128.
        Assert.Contains(128, Ads.shownAds);
        // Closing with false changes nothing: the goal stays 20, the souls stay 3, Bottler stays
        // locked and no Unlocks panel appears.
        Ads.nonSkippableVideoCallbacks.onNonSkippableVideoClosed(false);
        World.Run(0.1f);
        Assert.Equal((20, 3, 0), (ManagerData.goalItemID, ManagerData.souls, PlayerPrefs.GetInt("Unlocked Bottler")));
        Assert.False(Shown("Unlocks"));
        // Closing with true unlocks the goal (20 is Bottler), spends the souls, picks a new goal
        // and shows the Unlocks panel.
        Ads.nonSkippableVideoCallbacks.onNonSkippableVideoClosed(true);
        World.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocked Bottler"));
        Assert.Equal(0, ManagerData.souls);
        Assert.NotEqual(20, ManagerData.goalItemID);
        UIUnlocks panel = World.Find<UIUnlocks>("Unlocks");
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal(("YOU'VE UNLOCKED NEW ENEMY", "Bottler"), (panel.title.text, panel.itemName.text));
        Assert.False(Shown("Tutorial Unlocks"));
        Assert.False(PlayerPrefs.HasKey("Unlocked Something"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Content_UnlocksOnlyWhenReadyAndNeverInDemo()
    {
        World.Start(() => PlayerPrefs.SetInt("Saw Tutorial", 1));
        ManagerData.souls = 99;
        World.Run(1);
        int goal = ManagerData.goalItemID;
        // Setting the ready flag before StartPlaying has no effect during these 4 seconds.
        ManagerGameplay.instance.isReadyForNextArena = true;
        World.Run(4);
        Assert.Equal((goal, 99), (ManagerData.goalItemID, ManagerData.souls));
        // Once playing, the earlier ready flag takes effect and the 99 souls are spent within 3
        // seconds.
        Commands.Execute("call ManagerGameplay.StartPlaying");
        World.Run(3);
        Assert.Equal(0, ManagerData.souls);
        goal = ManagerData.goalItemID;
        ManagerData.souls = 99;
        World.Run(1);
        // Without the ready flag, the souls stay and the goal is unchanged.
        Assert.Equal((goal, 99), (ManagerData.goalItemID, ManagerData.souls));
        ManagerGameplay.instance.isReadyForNextArena = true;
        // A single frame with the flag set is enough to unlock and move to a new goal.
        StandIn.Frame();
        Assert.Equal(0, ManagerData.souls);
        Assert.NotEqual(goal, ManagerData.goalItemID);
    }

    [Fact]
    public void Content_GoalResetAndEverythingUnlocked()
    {
        World.Play();
        ManagerData.souls = 3;
        // A new goal resets the souls to 0, and the UI text follows.
        Commands.Execute("call ManagerContent.GetNewGoal");
        Assert.Equal(0, ManagerData.souls);
        Assert.Equal("0", UIGameplay.instance.souls.text);
        // Only the current goal stays locked, so reaching its souls unlocks the last entry.
        foreach (string name in Locked().Where(n => n != ManagerContent.goalNameToShow)) PlayerPrefs.SetInt("Unlocked " + name, 1);
        ManagerData.souls = ManagerContent.goalSoulsRequired;
        ManagerGameplay.instance.isReadyForNextArena = true;
        World.Run(0.5f);
        // With nothing left to pick, the goal id becomes -1.
        Assert.Equal(-1, ManagerData.goalItemID);
        Assert.Empty(Locked());
        Assert.True(Shown("Tutorial Unlocked Everything"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocked Everything"));
        Assert.Contains("Everything is unlocked, wait for the next game update\n", Commands.Execute("screen"));
        Assert.False(Shown("Goal Reset Button"));
        ManagerData.souls = 50;
        World.Run(0.5f);
        // With goal -1, the souls are no longer spent.
        Assert.Equal((-1, 50), (ManagerData.goalItemID, ManagerData.souls));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Content_RandomUnlockedNeverLocked()
    {
        World.Start(() => { PlayerPrefs.SetInt("Unlocked Desert", 1); PlayerPrefs.SetInt("Unlocked Bottler", 1); });
        // A fixed seed makes the 40 picks repeatable; each pick must be an unlocked name, and
        // Forest and Dolly appear alongside the two unlocked at boot.
        Random.InitState(3);
        Assert.Equal(new[] { "Desert", "Forest" }, Enumerable.Range(0, 40).Select(_ => Content.GetRandomUnlockedArena().name).Distinct().OrderBy(n => n));
        Assert.Equal(new[] { "Bottler", "Dolly" }, Enumerable.Range(0, 40).Select(_ => Content.GetRandomUnlockedCharacter().name).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void Customization_BackNeverNothingAndTwoHandedBlocksFront()
    {
        UICustomization ui = Room(() => PlayerPrefs.SetInt("Unlocked Boomboster", 1));
        Character character = Object.FindObjectOfType<Character>();
        // Equips a front weapon and keeps it in front so that its removal can be checked below.
        ui.ChangeFrontWeapon(1);
        Item front = character.frontArm.item;
        Assert.Equal(new[] { 3 }, Press("BackWeapon", () => ManagerData.selectedBackItemIndex, -1));
        Assert.Equal((0, "Nothing", ui.inactiveColor), (ManagerData.selectedFrontItemIndex, ui.frontWeaponName.text, ui.frontWeaponArrowRightButton.color));
        // The front arm holds no item, and the former front item still exists but is detached from
        // the character and from any parent.
        Assert.True(!character.frontArm.item && front && !front.character && !front.transform.parent);
        Assert.Equal(new[] { 0, 0 }, Press("FrontWeapon", () => ManagerData.selectedFrontItemIndex, 1, -1));
        Assert.Equal(new[] { 1, 3, 1 }, Press("BackWeapon", () => ManagerData.selectedBackItemIndex, -1, -1, 1));
        Assert.Equal(Color.white, ui.frontWeaponName.color);
        Assert.Equal(new[] { 1, 0 }, Press("FrontWeapon", () => ManagerData.selectedFrontItemIndex, 1, 1));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Customization_SkinsWithoutThePartAreSkipped()
    {
        UICustomization ui = Room(() => PlayerPrefs.SetInt("Unlocked Woodpecker Costume", 1));
        Character character = Object.FindObjectOfType<Character>();
        Assert.Equal(new[] { 3 }, Press("Head", () => ManagerData.selectedHeadSkinIndex, 1));
        // Skin 3's sprite 11 must be the one drawn on the front head.
        Assert.Same(Prefabs.Skins[3][11], character.GetComponentsInChildren<SpriteRenderer>(true).First(r => r.name == "Front Head Skin").sprite);
        // Face, Hands and Feet stay at 0 because the unlocked costume has no part for them.
        Assert.Equal(new[] { 0 }, Press("Face", () => ManagerData.selectedFaceSkinIndex, 1));
        Assert.Equal(new[] { 0 }, Press("Hands", () => ManagerData.selectedHandsSkinIndex, -1));
        Assert.Equal(new[] { 0 }, Press("Feet", () => ManagerData.selectedFeetSkinIndex, 1));
        Assert.Equal(new[] { 3 }, Press("Legs", () => ManagerData.selectedLegsSkinIndex, -1));
        Assert.Equal(new[] { "Woodpecker Costume", "Nothing", "Nothing" }, new[] { ui.headName, ui.faceName, ui.feetName }.Select(t => t.text));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Data_DefaultsSavedValuesAndSaveOnPause()
    {
        World.Start();
        // The fallback of -9 tells a missing key apart from a stored 0.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0 }, new[] { "Difficulty", "Sounds", "Music", "Joystick", "Selected B Item", "Selected F Item", "Souls" }.Select(k => PlayerPrefs.GetInt(k, -9)));
        Assert.True(ManagerData.isUsingJoystick);
        Assert.False(ManagerAudio.instance.soundsSource.mute);
        World.Start(() =>
        {
            foreach ((string key, int value) in new[] { ("Souls", 9), ("Selected B Item", 6), ("Selected Torso Skin", 2), ("Joystick", 0), ("Sounds", 0), ("Music", 0) })
                PlayerPrefs.SetInt(key, value);
        });
        World.Run(0.1f);
        Assert.Equal((9, 6), (ManagerData.souls, ManagerData.selectedBackItemIndex));
        // Torso skin 2 is shown through its sprite 7 in slot 1 of the selected torso sprites.
        Assert.Same(Prefabs.Skins[2][7], ManagerData.selectedTorsoSkinSprites[1]);
        Assert.False(ManagerData.isUsingJoystick);
        Assert.True(ManagerAudio.instance.soundsSource.mute && ManagerAudio.instance.musicSource.mute);
        ManagerData.souls = 11;
        // Souls set after boot reach PlayerPrefs through the application pause.
        StandIn.SendApplicationPause(true);
        StandIn.PrefsPath = StandIn.PrefsPath;
        Assert.Equal(11, PlayerPrefs.GetInt("Souls"));
    }

    [Fact]
    public void Tutorial_DeclineAndOneTimeHints()
    {
        World.Start();
        World.Run(3);
        Commands.Execute("call ManagerGameplay.StartPlaying");
        World.Run(3);
        Commands.Execute("call UITutorial.DeclineTutorial");
        // Declining ends the tutorial, marks it seen, switches to the gameplay UI and leaves every
        // enemy limb at full health.
        Assert.False(ManagerGameplay.instance.isTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("Saw Tutorial"));
        Assert.True(!Shown("Tutorial Greeting") && Shown("Gameplay") && Shown("Controls") && Shown("Pause Button"));
        Assert.All(World.Enemy.activeLimbs, l => Assert.Equal(ManagerSettings.characterLimbHealth, l.health));
        Assert.Equal(0, StandIn.ExceptionCount);
    }
}
