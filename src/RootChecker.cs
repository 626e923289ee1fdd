/// <summary>
/// Root (jailbreak) detection. It needs the device's native checks; without them the device counts
/// as not rooted, as in the editor.
/// </summary>
public static class RootChecker
{
    public static bool IsRootedDevice()
    {
        return false;
    }
}
