/*
 * Follows the player's progress across scenes: starting play from the menu, the customisation
 * room, unlocking the goal item with souls, the tutorial sequence, the ads schedule and what
 * survives a restart. Tests drive the game with Commands.Execute strings and World.Run, read
 * visible text through the screen command, and read what the ads client recorded through Ads. Room
 * and Press are shared helpers: Room reaches the customisation scene through the pause menu, and
 * Press clicks a Change button once per step, reading the selected index after each click.
 */
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class ProgressJobs : World
{
    /// <summary>
    /// The cast throws InvalidCastException if the current ads client is of another type.
    /// </summary>
    internal static AndroidAppodealClient Ads { get { return (AndroidAppodealClient)Appodeal.client; } }

    /// <summary>
    /// True only when the named object and all its parents are active.
    /// </summary>
    internal static bool Shown(string name) { return World.Find<Transform>(name).gameObject.activeInHierarchy; }

    [Fact]
    public void StartPlaying()
    {
        // With the tutorial marked seen, StartPlaying goes straight to play in scene 2, and the
        // banner shown on the start screen is hidden there.
        World.Start(() => PlayerPrefs.SetInt("Saw Tutorial", 1));
        World.Run(3);
        Assert.True(Ads.isBannerShown);
        Commands.Execute("call ManagerGameplay.StartPlaying");
        World.Run(3);
        Assert.False(Ads.isBannerShown);
        Assert.Equal(2, ManagerScene.instance.currentSceneIndex);
        Assert.Equal("This is you", World.Player.name);
        Assert.True(World.Player.isPlayer);
        Assert.Equal("Dolly", World.Enemy.name);
        Assert.False(Shown("Demo"));
        Assert.True(Shown("Gameplay") && Shown("Controls"));
        // The enemy's name appears on its own line of screen text.
        Assert.Contains("Dolly\n", Commands.Execute("screen"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    /// <summary>A seen-tutorial player in the customisation room, reached through the pause menu.</summary>
    internal static UICustomization Room(System.Action prefs)
    {
        World.Play(prefs);
        Commands.Execute("call ManagerUserInterface.EnablePauseMenu");
        Commands.Execute("call UIPause.EditCharacter");
        World.Run(3);
        return Object.FindObjectOfType<UICustomization>();
    }

    /// <summary>
    /// Returns one index per step, read after that step's click, so the array follows the sequence
    /// of clicks.
    /// </summary>
    internal static int[] Press(string row, System.Func<int> index, params int[] steps)
    {
        return steps.Select(s => { Commands.Execute("call UICustomization.Change" + row + " " + s); return index(); }).ToArray();
    }

    [Fact]
    public void CustomizationRoom()
    {
        UICustomization ui = Room(() =>
        {
            foreach (string n in new[] { "Bottle", "Lying", "Santa Claus Costume" }) PlayerPrefs.SetInt("Unlocked " + n, 1);
        });
        Assert.Equal(1, ManagerScene.instance.currentSceneIndex);
        // Indices jump and wrap rather than move by one; each -1 after a +1 returns to the earlier
        // value, as in 6, 1, 6.
        Assert.Equal(new[] { 6, 1, 6, 1, 6 }, Press("BackWeapon", () => ManagerData.selectedBackItemIndex, 1, 1, -1, -1, 1));
        Assert.Equal(new[] { 1, 6, 0, 6, 1 }, Press("FrontWeapon", () => ManagerData.selectedFrontItemIndex, 1, 1, 1, -1, -1));
        Assert.Equal(new[] { 4, 0, 4 }, Press("Pose", () => ManagerData.selectedPoseIndex, 1, 1, -1));
        Assert.Equal(new[] { 2, 0, 2 }, Press("Torso", () => ManagerData.selectedTorsoSkinIndex, 1, 1, -1));
        Assert.Equal(new[] { "Bottle", "Pulalker", "Lying", "Santa Claus Costume" }, new[] { ui.backWeaponName, ui.frontWeaponName, ui.poseName, ui.torsoName }.Select(t => t.text));
        // Setting the name input saves the name at once, before Apply.
        Commands.Execute("set UICustomization.nameInput Zed");
        Assert.Equal("Zed", PlayerPrefs.GetString("Name"));
        Commands.Execute("call UICustomization.Apply");
        World.Run(3);
        Assert.Equal(2, ManagerScene.instance.currentSceneIndex);
        Character player = World.Player;
        Assert.Equal("Zed", player.name);
        Assert.StartsWith("Bottle", player.backArm.item.name);
        Assert.StartsWith("Pulalker", player.frontArm.item.name);
        Assert.Equal("Lying", StandIn.AnimatorState(player.animator));
        // Torso index 2 must put sprite 7 of skin set 2 on the chest.
        Assert.Same(Prefabs.Skins[2][7], player.GetComponentsInChildren<SpriteRenderer>(true).First(r => r.name == "Chest Skin").sprite);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    /// <summary>
    /// Maps the goal group to the word shown in the unlock banner.
    /// </summary>
    static readonly Dictionary<string, string> Titles = new Dictionary<string, string>
    {
        ["Weapon"] = "WEAPON", ["Pose"] = "POSE", ["Clothes"] = "SKIN", ["Enemy"] = "ENEMY", ["Arena"] = "ARENA",
    };

    [Fact]
    public void Progress()
    {
        World.Play();
        int goal = ManagerData.goalItemID;
        string name = ManagerContent.goalNameToShow, title = "YOU'VE UNLOCKED NEW " + Titles[ManagerContent.goalGroupToShow];
        Assert.NotEqual(-1, goal);
        Assert.Equal(0, PlayerPrefs.GetInt("Unlocked " + name));
        Assert.Contains(" / " + ManagerContent.goalSoulsRequired + "\n", Commands.Execute("screen"));
        // One soul short of the goal, so this break completes it: the item unlocks, souls reset to
        // 0 and a new goal is chosen.
        ManagerData.souls = ManagerContent.goalSoulsRequired - 1;
        BreakGem(World.Enemy);
        World.Run(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocked " + name));
        Assert.Equal(0, ManagerData.souls);
        Assert.NotEqual(goal, ManagerData.goalItemID);
        Assert.Contains(title + "\n" + name + "\n", Commands.Execute("screen"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    /// <summary>
    /// The hint name follows the word Tutorial in the command's argument.
    /// </summary>
    internal static void Close(string hint) { Commands.Execute("call UITutorial.CloseChosenTutorial Tutorial " + hint); }

    [Fact]
    public void Tutorial()
    {
        World.Start();
        World.Run(3);
        Commands.Execute("call ManagerGameplay.StartPlaying");
        World.Run(3);
        Assert.True(Shown("Tutorial Greeting") && !Shown("Gameplay"));
        Commands.Execute("call UITutorial.AcceptTutorial");
        Assert.True(Shown("Tutorial Shooting") && !Shown("Tutorial Greeting"));
        Close("Shooting");
        World.Run(4.5f);
        // After 4.5 s of play the jumping hint appears with the jump buttons; one jump and 1 s
        // later comes the slow-motion hint.
        Assert.True(Shown("Tutorial Jumping") && Shown("Jump Buttons"));
        Close("Jumping");
        Commands.Execute("call UIControls.JumpLeft");
        World.Run(1);
        Assert.True(Shown("Tutorial Slow Motion"));
        Close("Slow Motion");
        World.Run(2.5f);
        Assert.True(Shown("Tutorial Goal") && Shown("Gameplay"));
        Close("Goal");
        World.Run(0.5f);
        Assert.True(Shown("Tutorial Souls Collection"));
        Assert.True(ManagerGameplay.instance.isTutorial);
        Close("Souls Collection");
        World.Run(0.5f);
        // Closing the last hint ends tutorial mode, saves Saw Tutorial and shows the pause button;
        // every enemy limb is left at health 1.
        Assert.False(ManagerGameplay.instance.isTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("Saw Tutorial"));
        Assert.True(Shown("Pause Button"));
        Assert.All(World.Enemy.activeLimbs, l => Assert.Equal(1, l.health));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Ads_BannerInterstitialAndVideo()
    {
        // Two rounds before ads with one already played makes this win due; ad code 3 must be
        // recorded only after it, and the counter resets to 0.
        World.Play(() => { PlayerPrefs.SetInt("Rounds Before Ads", 2); PlayerPrefs.SetInt("Rounds Played", 1); PlayerPrefs.SetInt("Collected First Soul", 1); });
        Assert.Equal(Appodeal.BANNER_TOP, Ads.shownAds[0]);
        Assert.True(Ads.isTesting);
        // The scene's ManagerAds is registered as the callback object for non-skippable video.
        Assert.Same(Object.FindObjectOfType<ManagerAds>(), Ads.nonSkippableVideoCallbacks);
        Assert.DoesNotContain(3, Ads.shownAds);
        BreakGem(World.Enemy);
        World.Run(6);
        Assert.True(World.Player && !World.Player.isDefeated);
        Assert.Contains(3, Ads.shownAds);
        Assert.Equal(0, PlayerPrefs.GetInt("Rounds Played"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void KeptAcrossRestart()
    {
        World.Play();
        BreakGem(World.Enemy);
        World.Run(3);
        int goal = ManagerData.goalItemID;
        Commands.Execute("call ManagerUserInterface.EnablePauseMenu");
        Commands.Execute("call UIPause.ChangeLanguage");
        Commands.Execute("set UIPause.sliderHealth 7");
        Commands.Execute("set UIPause.soundsToggle off");
        Commands.Execute("set UIPause.joystickToggle off");
        // Restart reloads the game; souls, the goal and each pause setting changed above must come
        // back from storage.
        World.Restart();
        World.Run(1);
        Assert.Equal(1, ManagerData.souls);
        Assert.Equal(goal, ManagerData.goalItemID);
        Assert.Equal("Russian", ManagerSettings.language);
        Assert.Equal(7, ManagerSettings.characterLimbHealth);
        Assert.True(ManagerAudio.instance.soundsSource.mute);
        Assert.False(ManagerData.isUsingJoystick);
        Assert.Equal(0, StandIn.ExceptionCount);
    }
}
