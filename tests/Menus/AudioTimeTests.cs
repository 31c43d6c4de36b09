/*
 * Drives a running game through the World harness and checks sound and time: music track choice
 * and muting, shot sounds and their pitch, the slow-motion window after a gem breaks, pause saving
 * and restoring the time scale, and the screen fade around a level load. Each test starts the
 * game, advances simulated time with World.Run or single frames, and acts either directly or
 * through Do command strings that call methods and set toggles by name. Most tests end by
 * requiring StandIn.ExceptionCount to be zero, so any exception logged during the run fails them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Menus;

public class AudioTimeTests : World
{
    /// <summary>
    /// Counts one-shot clips with the given name played on the source, so a later count can be
    /// compared with an earlier one.
    /// </summary>
    static int Shots(AudioSource source, string clip) { return StandIn.OneShots(source).Count(c => c.name == clip); }

    /// <summary>
    /// Counts scene objects whose names start with the shell prefix, which shows a shot happened
    /// even while sounds are off.
    /// </summary>
    static int Shells() { return Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Pulalker Shell")); }

    [Fact]
    public void SoundAndMusic()
    {
        World.Play();
        ManagerAudio audio = ManagerAudio.instance;
        Assert.Equal("Track 1", audio.musicSource.clip.name);
        Assert.True(audio.musicSource.isPlaying);
        // Aim point four units right and one up from the chest; a tap there is expected to produce
        // at least one shot sound.
        Vector3 aim = World.Player.chest.position + new Vector3(4, 1, 0);
        World.Tap(aim);
        World.Run(1);
        int shots = Shots(audio.soundsSource, "Pulalker Shot");
        Assert.True(shots >= 1);
        // The pitch is checked against the settings' min and max, both ends inclusive.
        Assert.InRange(audio.soundsSource.pitch, ManagerSettings.minSoundsPitch, ManagerSettings.maxSoundsPitch);

        Do("call ManagerUserInterface.EnablePauseMenu");
        Do("set UIPause.soundsToggle off");
        Do("set UIPause.musicToggle off");
        // Music off is expected to mute the source rather than stop it, and the next track still
        // switches while muted.
        Assert.True(audio.musicSource.mute);
        Do("call UIPause.NextTrack");
        Assert.Equal("Track 2", audio.musicSource.clip.name);
        Do("call UIPause.Continue");
        World.Run(1);
        // A higher shell count proves the second shot fired, while the unchanged sound count
        // proves sounds were off.
        int shells = Shells();
        World.Tap(aim);
        World.Run(1);
        Assert.True(Shells() > shells);
        Assert.Equal(shots, Shots(audio.soundsSource, "Pulalker Shot"));

        Do("call ManagerUserInterface.EnablePauseMenu");
        Do("set UIPause.musicToggle on");
        Do("call UIPause.PrevTrack");
        Assert.False(audio.musicSource.mute);
        Assert.Equal("Track 1", audio.musicSource.clip.name);
        Assert.True(audio.musicSource.isPlaying);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ManagerAudio_TracksWrapAndMutedMusicStartsOnUnmute()
    {
        // Track 7 is stored with music off, so the source starts muted and silent; unmuting gives
        // Track 2, which fits 7 wrapped over three tracks to index 1.
        World.Start(() => { PlayerPrefs.SetInt("Music Track", 7); PlayerPrefs.SetInt("Music", 0); });
        World.Run(0.1f);
        ManagerAudio audio = ManagerAudio.instance;
        Assert.True(audio.musicSource.mute);
        Assert.False(audio.musicSource.isPlaying);
        audio.UnmuteMusic();
        Assert.True(audio.musicSource.isPlaying);
        Assert.Equal("Track 2", audio.musicSource.clip.name);
        // Two steps back from index 1 wrap below zero to index 2, Track 3, and the new index is
        // kept in selectedMusicTrack.
        audio.PreviousMusic();
        audio.PreviousMusic();
        Assert.Equal("Track 3", audio.musicSource.clip.name);
        Assert.Equal(2, ManagerData.selectedMusicTrack);
        // One step forward from the last index wraps to 0, Track 1.
        audio.NextMusic();
        Assert.Equal("Track 1", audio.musicSource.clip.name);
        Assert.Equal(0, ManagerData.selectedMusicTrack);
    }

    [Fact]
    public void SlowMotionAfterGemBreak()
    {
        World.Play();
        BreakGem(World.Enemy);
        StandIn.Frame();
        // One frame after the break the scale must be 0.01 to four decimals; it still is after 0.8
        // s of run time and is exactly 1 by 1.3 s.
        Assert.Equal(0.01f, Time.timeScale, 4);
        World.Run(0.8f);
        Assert.Equal(0.01f, Time.timeScale, 4);
        World.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ManagerTime_PauseRestoresScaleUntilSceneLoad()
    {
        World.Play();
        // This scale is the value Pause(false) must bring back.
        Time.timeScale = 0.5f;
        Do("call ManagerUserInterface.EnablePauseMenu");
        // Opening the menu twice must not overwrite the saved 0.5 with the paused 0.
        Do("call ManagerUserInterface.EnablePauseMenu");
        Assert.Equal(0f, Time.timeScale);
        ManagerTime.instance.Pause(false);
        Assert.Equal(0.5f, Time.timeScale);

        // Unpausing over slow motion restores the saved 0.5 first; only after a further step does
        // the 0.05 slow scale apply, and it ends at 1.
        ManagerTime.instance.EnableSlowMotion(true, 0.05f, 1f, 1000f);
        ManagerTime.instance.Pause(true);
        World.Run(2);
        ManagerTime.instance.Pause(false);
        Assert.Equal(0.5f, Time.timeScale);
        World.Run(0.1f);
        Assert.Equal(0.05f, Time.timeScale);
        World.Run(1);
        Assert.Equal(1f, Time.timeScale);

        Time.timeScale = 0.5f;
        // After an arena load the scale is 1 and the game is unpaused, so a later Pause(false) has
        // no stored 0.5 to return.
        ManagerTime.instance.Pause(true);
        ManagerGameplay.instance.LoadNextRandomUnlockedArena();
        World.Run(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ManagerTime.instance.isPaused);
        ManagerTime.instance.Pause(false);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ManagerScene_FadesToBlackLoadsOnceThenFadesIn()
    {
        World.Play();
        // Reads the private fade image by field name.
        Image fade = (Image)World.Get(ManagerScene.instance, "fade");
        List<float> scales = new List<float>();
        ManagerScene.OnLoaded += () => scales.Add(Time.timeScale);
        Time.timeScale = 0.3f;
        Scenes.Loaded.Clear();
        // Two loads requested back to back: only scene 1 must load, so the second request is
        // dropped while the first is in progress.
        ManagerScene.instance.LoadLevel(1);
        ManagerScene.instance.LoadLevel(3);
        World.Run(0.25f);
        // A quarter second in, the fade is partway to black, blocks raycasts, and nothing has
        // loaded yet.
        Assert.InRange(fade.color.a, 0.3f, 0.7f);
        Assert.True(fade.raycastTarget);
        Assert.Empty(Scenes.Loaded);
        World.Run(0.3f);
        // By 0.55 s the single load has happened, and the scale seen at load is 1 despite the 0.3
        // set before.
        Assert.Equal(new[] { 1 }, Scenes.Loaded);
        Assert.Equal(new[] { 1f }, scales);
        Assert.Equal(1, ManagerScene.instance.currentSceneIndex);
        World.Run(0.4f);
        // The fade stays fully black, then clears to alpha 0 and stops blocking raycasts by 1.65
        // s, with scene 1 still loaded only once.
        Assert.Equal(1f, fade.color.a);
        World.Run(0.7f);
        Assert.Equal(0f, fade.color.a);
        Assert.False(fade.raycastTarget);
        Assert.Equal(new[] { 1 }, Scenes.Loaded);
        Assert.Equal(0, StandIn.ExceptionCount);
    }
}
