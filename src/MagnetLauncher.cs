using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs a used magnet: MagnetController merges one pair at a time, and this merges, one after the
/// other, as many pairs as the field held when the magnet was launched.
/// </summary>
public class MagnetLauncher : MonoBehaviour
{
    [SerializeField]
    private MagnetController magnetController;

    /// <summary>
    /// region is the one that had no room. MagnetController merges the creatures of
    /// RegionId.Earth, where the capsules fall, so those are the pairs merged.
    /// </summary>
    public void Launch(int region)
    {
        StartCoroutine(MagnetProcess());
    }

    private IEnumerator MagnetProcess()
    {
        // Keeps the main canvas blocked while popups close during the merges.
        PlayerData.IsMagnetActivated = true;
        PlayerData.PlayerStatisticData.CountUsingMagnit++;

        // Two creatures of a level make a pair; e.g. five of level 0 and two of level 1 give 3.
        int countPairs = PlayerData.PlayerResourcesData.GetCatsInRegion(RegionId.Earth)
            .GroupBy(x => x.Id)
            .Sum(x => x.Count() / 2);
        for (int i = 0; i < countPairs; i++)
        {
            int countMagnetMerges = PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges;
            if (!magnetController.StartMerge())
            {
                break;
            }

            // A merge counts itself when it ends, and the next may only start after that.
            while (PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges == countMagnetMerges)
            {
                yield return null;
            }
        }

        PlayerData.IsMagnetActivated = false;
        // A popup still open unblocks the canvas itself when it closes.
        if (BasePopup.GetCountPopups == 0)
        {
            GuiController.Instance.SetBlockOfMainCanvas(false);
        }

        GameController.Instance.CallMagnetUsageFinishedEvent();
    }
}
