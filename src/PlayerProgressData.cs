/*
 * Wraps the serialized progress record and keeps its lists consistent: opened cats grouped by
 * region, universe levels, upgrade levels by key, per-cat purchase counts and passed tutorial
 * scenarios. Opening a cat appends to both the region list and the purchase-count list, so a cat's
 * global id indexes both. Store and wiki flags are found by splitting a global cat id into a
 * region and an offset inside it. The constructor fills in missing lists and pushes the upgrade
 * total into the statistics wrapper, so that wrapper must exist first. Events fire when a cat is
 * opened, when progress is cleared and when a universe levels up.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerProgressDataWrapper
{
	public event Action OpenedNewCatEvent;
    public event Action LevelUniverseUppedEvent;

    private readonly PlayerProgressData playerProgressData;

    public PlayerProgressDataWrapper(PlayerProgressData playerProgressData)
    {
        this.playerProgressData = playerProgressData;

        // A fresh save has no region list; this gives it one region with its first cat open.
        InitOpenedCatsRegion();

        PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtImprovements = GetUpgradesBuyedCount();
    }

    

    #region Regions and cats
    private void InitOpenedCatsRegion()
    {
        if (playerProgressData.OpenedCatsInRegion == null)
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion) { regionInfo };
        }
    }

    /// <summary>
    /// Post-increments the stored counter, so the calls return 0, 1, 2 and so on.
    /// </summary>
    public int GetNextIndexCapsule
    {
        get
        {
            return playerProgressData.IndexCapsule++;
        }
    }

    #region Open/Close region

    /// <summary>
    /// An id below the region count appends a cat to that region. Any other id appends a new region
    /// at the end, whatever the id was. Each call also adds one purchase-count entry.
    /// </summary>
    public void AddNewCatInRegion(int idRegion)
    {
        if (GetCountOpenedRegions > idRegion)
        {
            playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Add(new OpenedCatInfo());
        }
        else
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            playerProgressData.OpenedCatsInRegion.Add(regionInfo);
        }

        playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());

        if (OpenedNewCatEvent != null)
        {
            OpenedNewCatEvent();
        }
    }

    public int GetCountOpenedRegions
    {
        get { return playerProgressData.OpenedCatsInRegion.Count; }
    }

    public int GetCountOpenedCatsInRegion(int idRegion)
    {
        return (GetCountOpenedRegions > idRegion)
            ? playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count
            : 0;
    }

    public int GetCountOpenedCats()
    {
        int count = 0;
        for (int i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++)
        {
            count += GetCountOpenedCatsInRegion(i);
        }
        return count;
    }

    /// <summary>
    /// Cats use global ids. The region's first id is idCatRegion * CatsInEachRegion, so with two
    /// cats open in region 1, ids up to CatsInEachRegion + 1 count as opened.
    /// </summary>
    public bool IsCatOpened(int idCat, int idCatRegion)
    {
        int limit = idCatRegion * Constants.CatsInEachRegion - 1;
        return IsRegionOpened(idCatRegion) && (playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count + limit >= idCat);
    }

    public bool IsRegionOpened(int idRegion)
    {
        return GetCountOpenedRegions > idRegion;
    }

    /// <summary>
    /// Example: idCat 7 gives region FloorToInt(7/6f) = 1 and offset 7 - CatsInEachRegion. It
    /// throws if that region or cat is not open.
    /// </summary>
    public bool IsCatBoughtInStore(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat/6f);
        int idCatInRegion = idCat - (idRegion * Constants.CatsInEachRegion);
        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsBoughtInStore;
    }

    /// <summary>
    /// Only the first limit opened cats in order are checked, with limit = clamp(opened - 5, 1,
    /// cats in universe - 1). With 9 opened and 20 in the universe, limit is 4, so the
    /// post-decrement passes 4, 3, 2, 1 and stops at 0.
    /// </summary>
    public bool AreThereAnyNotBoughtTypeCatInStore()
    {
        int limit = Mathf.Clamp(GetCountOpenedCats() - 5, 1, CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) - 1);
        
        for (int i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++)
        {
            for (int j = 0; j < playerProgressData.OpenedCatsInRegion[i].OpenedCats.Count; j++)
            {
                if (limit-- < 1)
                {
                    return false;
                }

                if (!playerProgressData.OpenedCatsInRegion[i].OpenedCats[j].IsBoughtInStore)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region Wiki relation methods
    public bool IsCatShowedInWiki(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat/6f);
        int idCatInRegion = idCat - (idRegion * Constants.CatsInEachRegion);
        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsShowedInWiki;
    }

    public void SetCatAsShowedInWiki(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat/6f);
        int idCatInRegion = idCat - (idRegion * Constants.CatsInEachRegion);
        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsShowedInWiki = true;
    }

    /// <summary>
    /// Scans every opened cat in every region and returns true at the first one not yet shown.
    /// </summary>
    public bool AreThereAnyNotShowedTypeCatInWiki()
    {
        for (int i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++)
        {
            for (int j = 0; j < playerProgressData.OpenedCatsInRegion[i].OpenedCats.Count; j++)
            {
                if (!playerProgressData.OpenedCatsInRegion[i].OpenedCats[j].IsShowedInWiki)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #endregion

    #region Upgrade
    /// <summary>
    /// Universe levels are a list indexed by universe id, so an id is opened once the list has
    /// grown past it.
    /// </summary>
    bool IsUniverseOpened(int idUniverse)
    {
        return (idUniverse < playerProgressData.LevelsOfUniverses.Count);
    }
    public int GetLevelUniverse(int idUniverse)
    {
        return IsUniverseOpened(idUniverse) ? playerProgressData.LevelsOfUniverses[idUniverse] : 0;
    }
    /// <summary>
    /// An unopened id appends level 1 at the end of the list rather than at that index.
    /// </summary>
    public void AddLevelToUniverse(int idUniverse)
    {
        if (IsUniverseOpened(idUniverse))
        {
            playerProgressData.LevelsOfUniverses[idUniverse] += 1;
        }
        else
        {
            playerProgressData.LevelsOfUniverses.Add(1);
        }
        if (LevelUniverseUppedEvent != null)
        {
            LevelUniverseUppedEvent();
        }
    }
    public int GetActualUniverse
    {
        get { return playerProgressData.ActiveUniverse; }
    }

    #region Upgrade shop

    /// <summary>
    /// Sums the levels of all upgrades: A at 2 and B at 1 give 3. It also creates the list when it
    /// is null.
    /// </summary>
    private int GetUpgradesBuyedCount()
    {
        int result = 0;

        if (playerProgressData.Upgrades == null)
            playerProgressData.Upgrades = new List<UpgradedInfo>();

        for (int i = 0; i < playerProgressData.Upgrades.Count; i++)
        {
            result += playerProgressData.Upgrades[i].Level;
        }

        return result;
    }

    public bool IsUpgradeBuyed(string key)
    {
        if (playerProgressData.Upgrades == null)
            playerProgressData.Upgrades = new List<UpgradedInfo>();

        for (int i = 0; i < playerProgressData.Upgrades.Count; i++)
        {
            if (playerProgressData.Upgrades[i].Key.Equals(key) && playerProgressData.Upgrades[i].Level > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Finds the first entry with this key by linear search and raises its level, or appends the
    /// key at level 1. Then it recomputes the statistic total.
    /// </summary>
    public void BuyUpgrade(string key)
    {
        if (playerProgressData.Upgrades == null)
            playerProgressData.Upgrades = new List<UpgradedInfo>();

        int index = -1;

        for (int i = 0; i < playerProgressData.Upgrades.Count; i++)
        {
            if (playerProgressData.Upgrades[i].Key.Equals(key))
            {
                index = i;
                break;
            }
        }

        if (index >= 0)
        {
            playerProgressData.Upgrades[index].Level++;
        }
        else
        {
            playerProgressData.Upgrades.Add(new UpgradedInfo() { Key = key, Level = 1 });
        }

        PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtImprovements = GetUpgradesBuyedCount();
    }

    #endregion

    #endregion

    /// <summary>
    /// Resets the regions to a single region with one cat and empties the purchase counts. Universe
    /// levels, upgrades and tutorial scenarios stay as they are.
    /// </summary>
    public void ClearProgress()
    {
        playerProgressData.OpenedCatsInRegion.Clear();
        RegionInfo regionInfo = new RegionInfo();
        regionInfo.OpenedCats.Add(new OpenedCatInfo());
        playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion) { regionInfo };

        playerProgressData.CountOfBoughtCatsForMoney.Clear();

        if (OpenedNewCatEvent != null)
        {
            OpenedNewCatEvent();
        }
    }

    /// <summary>
    /// Pads the list so idCat is a valid index: with 3 entries and idCat 5 it adds 3, making 6. A
    /// currency type other than coin or diamond gives 0.
    /// </summary>
    public int GetCountOfBoughtCat(int idCat, TypeMoney typeMoney)
    {
        if (playerProgressData.CountOfBoughtCatsForMoney.Count <= idCat)
        {
            FixCountOfBoughtCatsList(idCat - playerProgressData.CountOfBoughtCatsForMoney.Count + 1);
        }

        int result = 0;

        switch (typeMoney)
        {
            case TypeMoney.Coin: result = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins; break;
            case TypeMoney.Diamond: result = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds; break;
        }

        return result;
    }

    /// <summary>
    /// Unlike the getter this does not pad, so idCat must already be within the purchase-count list
    /// and an opened cat. It also marks that cat as bought in the store.
    /// </summary>
    public void CatWasBought(int idCat, TypeMoney typeMoney)
    {
        switch (typeMoney)
        {
            case TypeMoney.Coin: playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins++; break;
            case TypeMoney.Diamond: playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds++; break;
        }

        int idRegion = Mathf.FloorToInt(idCat / 6f);
        int idCatInRegion = idCat - (idRegion * Constants.CatsInEachRegion);
        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsBoughtInStore = true;
    }

    private void FixCountOfBoughtCatsList(int adding)
    {
        for (int i = 0; i < adding; i++)
        {
            playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
        }
    }

    /// <summary>
    /// Total purchases across every cat and both currencies.
    /// </summary>
    private int GetCountBoughtCat()
    {
        int result = 0;

        for (int i = 0; i < playerProgressData.CountOfBoughtCatsForMoney.Count; i++)
        {
            result += playerProgressData.CountOfBoughtCatsForMoney[i].ForCoins;
            result += playerProgressData.CountOfBoughtCatsForMoney[i].ForDiamonds;
        }

        return result;
    }

    public bool IsCountOfCatBougth3()
    {
        return GetCountBoughtCat() >= 3;
    }

    public bool IsCountOfCatBougth1()
    {
        return GetCountBoughtCat() == 1;
    }

    public bool IsTypeTutorialScenarioPassed(int scenario)
    {
        return playerProgressData.PassedTutorialScenarios.Contains(scenario);
    }

    /// <summary>
    /// Adding the same scenario twice stores it twice, and the count below includes both.
    /// </summary>
    public void SetTypeTutorialScenarioAsPass(int scenario)
    {
        playerProgressData.PassedTutorialScenarios.Add(scenario);
    }

    public int GetCountPassedTutorialScenarios()
    {
        return playerProgressData.PassedTutorialScenarios.Count;
    }

    public int MergeCount
    {
        get { return playerProgressData.MergeCount; }
        set { playerProgressData.MergeCount = value; }
    }

    /// <summary>
    /// The getter has a side effect: it returns true once and sets MagnetsAdded to 1, so it returns
    /// false on every later read.
    /// </summary>
    public bool IsNeedAddMagnetsForNoRoom
    {
        get 
        { 
            if(playerProgressData.MagnetsAdded != 1)
            {
                playerProgressData.MagnetsAdded = 1;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

/// <summary>
/// Serialized progress record. OpenedCatsInRegion stays null until the wrapper initialises it.
/// </summary>
[Serializable]
public class PlayerProgressData
{
    //Here your saves of player position/stats/inventory/etc
    public readonly List<ImprovementData> Improvements = new List<ImprovementData>();

    public List<RegionInfo> OpenedCatsInRegion;

    public List<int> LevelsOfUniverses = new List<int>();

    public List<CountBoughtCats> CountOfBoughtCatsForMoney = new List<CountBoughtCats>();

    public List<UpgradedInfo> Upgrades = new List<UpgradedInfo>();

    public List<int> PassedTutorialScenarios = new List<int>();

    public int MergeCount;

    public int MagnetsAdded;
 
    public int IndexCapsule { get; set; }
    public int ActiveUniverse { get; set; }
}
