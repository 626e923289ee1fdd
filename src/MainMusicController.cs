using UnityEngine;

/// <summary>
/// Loops the main music on the persistent audio object.
/// </summary>
public static class MainMusicController
{
    private const string MusicName = "MainMusic";

    private static AudioSource source;
    private static float volume = Constants.MusicVolumeMax;

    /// <summary>
    /// Volume of the music: 0 (off) or Constants.MusicVolumeMax.
    /// </summary>
    public static float Volume
    {
        set
        {
            volume = value;
            if (source != null)
            {
                source.volume = value;
            }
        }
    }

    public static void Init()
    {
        if (source != null)
        {
            return;
        }
        source = SoundController.AddAudioSource();
        source.clip = SoundController.GetClip(MusicName);
        source.loop = true;
        source.volume = volume;
        source.Play();
    }
}
