using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music, each through its own AudioSource that can be
/// muted on its own.
/// </summary>
public class ManagerAudio : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; ManagerData's Awake already uses it, so this manager must wake first.
    /// </summary>
    public static ManagerAudio instance;

    public AudioSource soundsSource;
    public AudioSource musicSource;
    public List<AudioClip> musicTracks = new List<AudioClip>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // ManagerData's Awake may already have started it by unmuting.
        if (!musicSource.mute && !musicSource.isPlaying) PlayMusic();
    }

    /// <summary>
    /// Plays one of the clips, picked at random, at a random pitch. All sounds share one 2D source,
    /// so the position does not change how they sound. A missing array or clip plays nothing.
    /// </summary>
    public void MakeSound(AudioClip[] clips, Vector3 position)
    {
        if (soundsSource.mute || clips == null || clips.Length == 0) return;
        AudioClip clip = clips[Random.Range(0, clips.Length)];
        if (!clip) return;
        soundsSource.pitch = Random.Range(ManagerSettings.minSoundsPitch, ManagerSettings.maxSoundsPitch);
        soundsSource.PlayOneShot(clip);
    }

    public void MuteSounds()
    {
        soundsSource.mute = true;
    }

    public void UnmuteSounds()
    {
        soundsSource.mute = false;
    }

    /// <summary>
    /// The track keeps going silently, as a muted AudioSource does.
    /// </summary>
    public void MuteMusic()
    {
        musicSource.mute = true;
    }

    /// <summary>
    /// Starts the selected track if music was muted from the start and so never played.
    /// </summary>
    public void UnmuteMusic()
    {
        musicSource.mute = false;
        if (!musicSource.isPlaying) PlayMusic();
    }

    public void NextMusic()
    {
        ManagerData.selectedMusicTrack++;
        PlayMusic();
    }

    public void PreviousMusic()
    {
        ManagerData.selectedMusicTrack--;
        PlayMusic();
    }

    /// <summary>
    /// Loops the selected track. The index wraps around the list first, so stepping past either end
    /// or a saved index from a longer list still lands on a track; ManagerData saves it as "Music Track".
    /// </summary>
    void PlayMusic()
    {
        int count = musicTracks.Count;
        if (count == 0) return;
        ManagerData.selectedMusicTrack = (ManagerData.selectedMusicTrack % count + count) % count;
        musicSource.clip = musicTracks[ManagerData.selectedMusicTrack];
        musicSource.loop = true;
        musicSource.Play();
    }
}
