/*
 * Wraps the saved PlayerStatisticData and exposes its counters as properties, most of which read
 * and write the stored fields directly. The setters of CountGlobalTappedCats and CountGotX2Effect
 * also send Analitics events at milestone values. NewSession starts an analytics session, counts
 * it and resets the per-session spend totals.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerStatisticDataWrapper
{
    /// <summary>
    /// The reference is readonly, but the object it points to is still changed through these
    /// properties.
    /// </summary>
    public readonly PlayerStatisticData PlayerStatisticData;

    public PlayerStatisticDataWrapper(PlayerStatisticData playerStatisticData)
    {
        PlayerStatisticData = playerStatisticData;
        // A threshold of 0 counts as unset, so the first tap report happens at 20 taps.
        if (playerStatisticData.NextCountTappedCatsForSendToAmplitude == 0)
        {
            playerStatisticData.NextCountTappedCatsForSendToAmplitude = 20;
        }
    }

    public void NewSession()
    {
        Analitics.SessionStart();
        PlayerStatisticData.Session++;
        // The reset goes through the static PlayerData.PlayerStatisticData rather than this
        // instance, and the chained assignment sets both spend totals to 0.
        PlayerData.PlayerStatisticData.SpendedDiamond = PlayerData.PlayerStatisticData.SpendedCoins = 0;
    }

    public int GetNowSession()
    {
        return PlayerStatisticData.Session;
    }

    public bool IsComicsShown
    {
        get { return PlayerStatisticData.IsIntoComicsShown; }
        set { PlayerStatisticData.IsIntoComicsShown = value; }
    }

    public bool IsFirstPlay
    {
        get { return PlayerStatisticData.IsFirstPlay; }
        set { PlayerStatisticData.IsFirstPlay = value; }
    }

    //Crystals
    public ulong SpendedDiamond
    {
        // SpendedDiamond is stored in the SpendCrystalsAtLastSession field, and NewSession resets
        // it.
        get { return PlayerStatisticData.SpendCrystalsAtLastSession; }
        set { PlayerStatisticData.SpendCrystalsAtLastSession = value;}
    }

    public ulong SpentDiamondForAllGame
    {
        get { return PlayerStatisticData.SpentDiamondForAllGame; }
        set { PlayerStatisticData.SpentDiamondForAllGame = value; }
    }

    public ulong SpendedCoins
    {
        get { return PlayerStatisticData.SpendCoinsAtLastSession; }
        set { PlayerStatisticData.SpendCoinsAtLastSession = value;}
    }

    public int CountUsingMagnit
    {
        get { return PlayerStatisticData.CountUsingMagnet; }
        set { PlayerStatisticData.CountUsingMagnet = value; }
    }

    public int CountOpenedCatsShop
    {
        get { return PlayerStatisticData.CountOpenedCatsShop; }
        set { PlayerStatisticData.CountOpenedCatsShop = value; }
    }

    public int CountOpenedUpgradeShop
    {
        get { return PlayerStatisticData.CountOpenedUpgradeShop; }
        set { PlayerStatisticData.CountOpenedUpgradeShop = value; }
    }

    public int CountChangeRegions
    {
        get { return PlayerStatisticData.CountChangeRegions; }
        set { PlayerStatisticData.CountChangeRegions = value; }
    }

    public int CountGlobalTappedCats
    {
        get { return PlayerStatisticData.CountGlobalTappedCats; }
        set
        {
            PlayerStatisticData.CountGlobalTappedCats = value;
            // A report is sent only when the new count equals the threshold exactly. After each
            // report the threshold doubles: 20, 40, 80, 160. A set that jumps past the threshold
            // sends nothing and leaves the threshold as it was.
            if (PlayerStatisticData.CountGlobalTappedCats != PlayerStatisticData.NextCountTappedCatsForSendToAmplitude)
            {
                return;
            }

            Analitics.GlobalTaping(PlayerStatisticData.CountGlobalTappedCats);
            PlayerStatisticData.NextCountTappedCatsForSendToAmplitude *= 2;
        }
    }

    public int CountGotX2Effect
    {
        get { return PlayerStatisticData.CountGotX2Effect; }
        set
        {
            PlayerStatisticData.CountGotX2Effect = value;
            // Only counts of 1 and 3 report, as X2EffectIsGot(1) and X2EffectIsGot(2); every other
            // value just stores the count.
            if (PlayerStatisticData.CountGotX2Effect == 1)
            {
                Analitics.X2EffectIsGot(1);
            }

            if (PlayerStatisticData.CountGotX2Effect == 3)
            {
                Analitics.X2EffectIsGot(2);
            }
        }
    }

    public int CountClicksByMoneyBoxButton
    {
        get { return PlayerStatisticData.CountClicksByMoneyBoxButton; }
        set { PlayerStatisticData.CountClicksByMoneyBoxButton = value; }
    }
}
