using UnityEngine;

/// <summary>
/// The tap click of buttons, on its own audio source of the persistent audio object, at the sound
/// volume.
/// </summary>
public static class TapSourceSingleton
{
    private const string TapName = "Tap";

    private static AudioSource source;

    public static void PlayTap()
    {
        if (source == null)
        {
            source = SoundController.AddAudioSource();
            source.clip = SoundController.GetClip(TapName);
        }
        source.volume = SoundController.Volume;
        source.Play();
    }
}
