/// <summary>
/// Shared tuning and storage keys. MaxNumberOfObjectsInRegion caps region 0's capsules plus cats in
/// CanCreateCapsule. RadiusOfMergeCats divided by BaseScaleFactor sets the merge distance, so a cat
/// at the base scale merges within a squared distance of 4.
/// </summary>
public static class Constants
{
    public const int MaxNumberOfObjectsInRegion = 16;
    public const float RadiusOfMergeCats = 4f;
    public const int CatsInEachRegion = 6;
    public const float BaseScaleFactor = 0.276f;
    public const int MaxNumberOfRegion = 5;
    public const float TimeOfChangingBackgrounds = 0.5f;
    public const float ChanceOfStartCatLevel = 0.2f;

    public const int VersionSaveData = 0;
    public const string AmplitudeIdSaveKey = "amplitudeId";
    public const string AmplitudePossibilitySendIdSaveKey = "AmplitudePossibilitySend";
    public const string PrefsSaveKey = "Data";
    public const string PrefsDoubtfulSaveKey = "DoubtfulData";
    public const string IosPrefixKey = "DORDEVEL_CLOUD_";
    public const float SoundVolumeMax = 1f;
    public const float MusicVolumeMax = 0.5f;

    public static long DoubleCoinsTime
    {
        get
        {
			return 7200L;
        }
    }
}
