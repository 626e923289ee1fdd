/// <summary>
/// Region numbers, compared with and passed as int (PlayerData.ActualRegion, GetCatsInRegion).
/// </summary>
public static class RegionId
{
    public const int Earth = 0;
    public const int Sweet = 1;
}
