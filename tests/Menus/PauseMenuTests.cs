/*
 * Exercises the pause menu through Do command strings: opening it stops time, and its buttons,
 * toggles and sliders change language, shaking, limb health, sounds, joystick, music track,
 * bounce, difficulty and ads rounds, each change checked in the settings and data statics, in
 * PlayerPrefs and in the scene. OpenPause is the shared entry: it enables the menu, waits 0.1 s
 * and returns the UIPause component. Other tests cover labels in both languages, fighter renaming
 * on a language switch, bounce carried into a new arena, values restored when the menu starts, and
 * how the startup language is chosen.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Menus;

public class PauseMenuTests : World
{
    /// <summary>
    /// The short wait lets the menu come up before it is looked up by name; callers then expect the
    /// time scale at 0.
    /// </summary>
    static UIPause OpenPause()
    {
        Do("call ManagerUserInterface.EnablePauseMenu");
        Do("wait 0.1");
        return World.Find<UIPause>("Pause");
    }

    [Fact]
    public void PauseMenu()
    {
        World.Play(() => PlayerPrefs.SetString("Language", "English"));
        UIPause pause = OpenPause();
        Assert.Equal(0f, Time.timeScale);
        Do("call UIPause.ChangeLanguage");
        Do("call UIPause.SwitchShaking");
        Do("set UIPause.sliderHealth 7");
        Do("set UIPause.soundsToggle off");
        Do("set UIPause.joystickToggle off");
        Do("call UIPause.NextTrack");
        // Slider value 7 goes straight into characterLimbHealth; joystick off lands in ManagerData
        // and sounds off as a mute on the sound source.
        Assert.Equal(7, ManagerSettings.characterLimbHealth);
        Assert.False(ManagerData.isUsingJoystick);
        Assert.True(ManagerAudio.instance.soundsSource.mute);
        Assert.Equal("Track 2", ManagerAudio.instance.musicSource.clip.name);
        // Command names with spaces are passed whole to Do.
        Do("call UIPause.Open Credits");
        Assert.True(pause.credits.activeSelf);
        Do("call UIPause.Close Credits");
        Assert.False(pause.credits.activeSelf);
        Do("call UIPause.Twitter");
        Do("call UIPause.Blog");
        // Each social button records its address in StandIn.OpenedUrls, in click order.
        Assert.Equal(new[] { "https://twitter.com/ExampleStudio", "https://vk.com/examplestudio" }, StandIn.OpenedUrls);
        Do("call UIPause.Continue");
        Assert.False(pause.gameObject.activeSelf);
        Assert.False(ManagerTime.instance.isPaused);
        // Continue hides the menu and unpauses at once, but the scale is checked at 1 only after a
        // wait.
        Do("wait 1");
        Assert.Equal(1f, Time.timeScale);

        OpenPause();
        // Resetting clears the Saw Tutorial flag, and after 3 s the game is back in tutorial mode
        // with the greeting shown.
        Do("call UIPause.ResetTutorial");
        Do("wait 3");
        Assert.Equal(0, PlayerPrefs.GetInt("Saw Tutorial"));
        Assert.True(ManagerGameplay.instance.isTutorial);
        Assert.True(World.Find<UITutorial>("Tutorial").greeting.activeInHierarchy);

        OpenPause();
        Do("call UIPause.Quit");
        Assert.True(StandIn.QuitRequested);
        // The language was switched at the start, so the prefs file written by Quit must hold the
        // new value.
        string saved = File.ReadAllText(StandIn.PrefsPath);
        Assert.Contains("Russian", saved);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void LabelsInBothLanguages()
    {
        World.Play(() => PlayerPrefs.SetString("Language", "English"));
        UIPause pause = OpenPause();
        // The screen command returns the visible text, searched for each expected label.
        string en = Do("screen");
        foreach (string text in new[] { "Change Language", "Turn On Shaking", "Continue", "The game is in development", "one", "This is you", "Dolly" })
            Assert.Contains(text, en);
        // The blog button is hidden in English and shown after the switch.
        Assert.False(pause.blogButton.activeSelf);
        Do("call UIPause.ChangeLanguage");
        Do("call UIPause.SwitchShaking");
        Do("wait 0.1");
        string ru = Do("screen");
        foreach (string text in new[] { "Сменить язык", "Выключить тряску", "Продолжить", "Игра находится в разработке", "одна", "Это Вы", "Кукленок" })
            Assert.Contains(text, ru);
        // No English label may remain, and the enemy's own name is localized too.
        Assert.DoesNotContain("Continue", ru);
        Assert.True(pause.blogButton.activeSelf);
        Assert.Equal("Кукленок", World.Enemy.name);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ChangeLanguage_RenamesFightersFromSavedNameOrPlaceholder()
    {
        // The player takes the saved name; each switch rereads the name at that moment, and an
        // empty name falls back to the localized self label.
        World.Play(() => { PlayerPrefs.SetString("Language", "Russian"); PlayerPrefs.SetString("Name", "Bob"); });
        Assert.Equal("Bob", World.Player.name);
        Assert.Equal("Кукленок", World.Enemy.name);
        OpenPause();
        PlayerPrefs.SetString("Name", "Alice");
        Do("call UIPause.ChangeLanguage");
        Assert.Equal("English", ManagerSettings.language);
        Assert.Equal("Alice", World.Player.name);
        Assert.Equal("Dolly", World.Enemy.name);
        PlayerPrefs.SetString("Name", "");
        Do("call UIPause.ChangeLanguage");
        Assert.Equal("Это Вы", World.Player.name);
    }

    [Fact]
    public void UIPause_BounceStepsAndDifficultyLabels()
    {
        World.Play(() => PlayerPrefs.SetString("Language", "English"));
        UIPause pause = OpenPause();
        Collider2D right = GameObject.Find("Right").GetComponent<Collider2D>();
        // Steps 1, 2, 3 give bounciness 0, 1, 2 and knockback 25, 50, 100, each kept in settings,
        // PlayerPrefs and the right wall's physics material.
        foreach ((int step, float bounce, float knockback) in new[] { (1, 0f, 25f), (2, 1f, 50f), (3, 2f, 100f) })
        {
            Do("set UIPause.sliderBounce " + step);
            Assert.Equal(bounce, ManagerSettings.boundariesBounciness);
            Assert.Equal(knockback, ManagerSettings.projectilesKnockback);
            Assert.Equal(bounce, PlayerPrefs.GetFloat("Boundaries Bounce"));
            Assert.Equal(knockback, PlayerPrefs.GetFloat("Projectiles Knockback"));
            Assert.Equal(bounce, right.sharedMaterial.bounciness);
        }
        // Difficulty 0, 1, 2 read none, one, all; the order 0, 2, 1 makes every step a real
        // change.
        foreach ((int value, string label) in new[] { (0, "none"), (2, "all"), (1, "one") })
        {
            Do("set UIPause.sliderDifficulty " + value);
            Assert.Equal(label, pause.difficulty.text);
            Assert.Equal(value, PlayerPrefs.GetInt("Difficulty"));
        }
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void UIPause_BounceHoldsInTheNextArena()
    {
        World.Play();
        OpenPause();
        // Step 1 sets bounciness 0; after another arena loads, the walls are new colliders yet
        // still carry it.
        Do("set UIPause.sliderBounce 1");
        Do("call UIPause.Continue");
        Collider2D wall = ScreenBoundaries.leftCollider;
        Do("call ManagerGameplay.LoadNextRandomUnlockedArena");
        Do("wait 3");
        Assert.NotEqual(wall, ScreenBoundaries.leftCollider);
        Assert.Equal(0f, ScreenBoundaries.leftCollider.sharedMaterial.bounciness);
    }

    [Fact]
    public void UIPause_StartRestoresStoredSettings()
    {
        World.Play();
        // The first opening of the menu writes a default of 5 rounds before ads.
        Assert.False(PlayerPrefs.HasKey("Rounds Before Ads"));
        OpenPause();
        Assert.Equal(5, PlayerPrefs.GetInt("Rounds Before Ads"));

        // Bounciness 2 is in effect at startup; opening the menu sets the bounce slider to 2, and
        // step 2 maps to bounciness 1 in settings and on the walls.
        World.Play(() =>
        {
            PlayerPrefs.SetFloat("Projectiles Knockback", 50f);
            PlayerPrefs.SetFloat("Boundaries Bounce", 2f);
            PlayerPrefs.SetInt("Rounds Before Ads", 3);
            PlayerPrefs.SetInt("Difficulty", 2);
            PlayerPrefs.SetInt("Music", 0);
        });
        Assert.Equal(2f, ManagerSettings.boundariesBounciness);
        UIPause pause = OpenPause();
        Assert.Equal(2f, pause.sliderBounce.value);
        Assert.Equal(1f, ManagerSettings.boundariesBounciness);
        Assert.Equal(1f, ScreenBoundaries.leftCollider.sharedMaterial.bounciness);
        Assert.Equal(3f, pause.sliderAds.value);
        Assert.Equal(2f, pause.sliderDifficulty.value);
        // Music 0 shows as the music toggle off, while sounds, never stored, stay on.
        Assert.True(pause.soundsToggle.isOn);
        Assert.False(pause.musicToggle.isOn);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ManagerSettings_LanguageFromSystemOrSaved()
    {
        // With nothing saved the system language decides, Russian giving Russian and anything else
        // English; a saved Russian wins over the system, and an unsupported saved value falls back
        // to English.
        foreach ((SystemLanguage system, string saved, string expected) in new[]
        {
            (SystemLanguage.Unknown, null, "English"), (SystemLanguage.Russian, null, "Russian"),
            (SystemLanguage.English, "Russian", "Russian"), (SystemLanguage.Russian, "French", "English"),
        })
        {
            World.Start(() => { StandIn.SystemLanguage = system; if (saved != null) PlayerPrefs.SetString("Language", saved); });
            Assert.Equal(expected, ManagerSettings.language);
        }
    }
}
