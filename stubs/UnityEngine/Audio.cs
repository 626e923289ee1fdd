// Stand-in for the Unity engine (AudioSource): no sound, it keeps what was played and at which volume.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        // Stand-in only: "clip@volume" for every Play and PlayOneShot (volume 0 while muted).
        public List<string> Played = new List<string>();

        private void Record(AudioClip c, float v) =>
            Played.Add((c == null ? "" : c.name) + "@" + (mute ? 0f : v).ToString(CultureInfo.InvariantCulture));

        public void Play() { isPlaying = true; Record(clip, volume); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Record(clip, volume * volumeScale);
    }
}
