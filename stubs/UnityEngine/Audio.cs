// Stand-in for UnityEngine's AudioClip and AudioSource: they hold their settings and remember what was
// played; no sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound asset (made by StandIn.CreateClip); only its name.</summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] internal List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }

        /// <summary>Playing from Play on (there is no playback that could end).</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!Playable()) return;
            isPlaying = true;
        }

        /// <summary>Records the clip (read through StandIn.OneShots); clip and isPlaying are untouched.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (Playable()) oneShots.Add(clip);
        }

        bool Playable()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }
    }
}
