/*
 * Serializable counters and flags used for player statistics and tracking. Most start at zero, and
 * the next tap threshold starts at 100. The progress wrapper overwrites ValueOfBoughtImprovements
 * with the sum of all upgrade levels.
 */
using System;

[Serializable]
public class PlayerStatisticData
{
    public bool IsIntoComicsShown;
    public bool IsFirstPlay;

    public int Session;

    public ulong SpendCrystalsAtLastSession;
    public ulong SpendCoinsAtLastSession;
    public ulong SpentDiamondForAllGame;

    public int CountUsingMagnet;
    public int CountOpenedCatsShop;
    public int CountOpenedUpgradeShop;
    public int CountChangeRegions;
    public int CountGotX2Effect;

    public int CountGlobalTappedCats;
    public int CountClicksByMoneyBoxButton;

    public bool fixOfferTimer;

    public int NextCountTappedCatsForSendToAmplitude = 100;
    public int ValueOfBoughtCatsForCoins;
    public int ValueOfBoughtCatsForDiamonds;
    public int ValueOfBoughtImprovements;
    public int ValueOfHandMerges;
    public int ValueOfMagnetMerges;
    public int ValueOfOpenedWikiPopup;
    public bool IsUserPaing;
    public int PiggybankClicked;
    public int LowCPSMerged;
    public int ValueOfGotAchievements;
}
