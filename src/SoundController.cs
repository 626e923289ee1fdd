using UnityEngine;

/// <summary>
/// Plays the game's sounds as 2D one-shots on a persistent audio object. Clips are found by name
/// under Resources/Sounds.
/// </summary>
public static class SoundController
{
    private static GameObject audioObject;
    private static AudioSource source;
    private static float volume = Constants.SoundVolumeMax;

    /// <summary>
    /// Volume of every sound: 0 (off) or 1.
    /// </summary>
    public static float Volume
    {
        get { return volume; }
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
        if (source == null)
        {
            source = AddAudioSource();
            source.volume = volume;
        }
    }

    public static void Play2D(SoundName sound)
    {
        Play2D((string)sound, 1f);
    }

    public static void Play2D(SoundName sound, float volumeScale)
    {
        Play2D((string)sound, volumeScale);
    }

    /// <summary>
    /// Plays the clip of this name; a sound left without a name plays nothing.
    /// </summary>
    public static void Play2D(string name, float volumeScale)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        Init();
        source.PlayOneShot(GetClip(name), volumeScale);
    }

    /// <summary>
    /// Adds an audio source to the persistent audio object, made on first use.
    /// </summary>
    public static AudioSource AddAudioSource()
    {
        if (audioObject == null)
        {
            audioObject = new GameObject("Audio");
            Object.DontDestroyOnLoad(audioObject);
        }
        return audioObject.AddComponent<AudioSource>();
    }

    public static AudioClip GetClip(string name)
    {
        return Resources.Load<AudioClip>("Sounds/" + name);
    }
}
