using System;

/// <summary>
/// Name of a sound clip, chosen in the inspector.
/// </summary>
[Serializable]
public struct SoundName
{
    public string Name;

    public static explicit operator string(SoundName sound)
    {
        return sound.Name;
    }
}
