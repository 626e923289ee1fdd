/*
 * Wraps the saved PlayerResourcesData and keeps coins, diamonds and magnets in SDouble fields
 * while the game runs. The constructor clamps and seeds those fields from the saved values.
 * AddMoney, RemoveMoney and HardRemoveMoney change the fields, and they raise AddMoneyEvent or
 * RemoveMoneyEvent when visual is true. Balances are written back to playerResourcesData only by
 * RefreshSaveMoney, so that call must come before the data is saved. Cat and capsule methods skip
 * the fields and edit the saved lists directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerResourcesDataWrapper
{
    public event Action CoinsPerSecondChangedEvent;
    public event Action<double, TypeMoney> AddMoneyEvent;
    public event Action<double, TypeMoney> RemoveMoneyEvent;

    /// <summary>
    /// Holds the value already multiplied by the bonus coin factor, not the raw rate that was
    /// assigned.
    /// </summary>
    private float coinsPerSecond;

    private SDouble sCoins;
    private SDouble sMoneyBox;
    private SDouble sTempMoneyBox;
    private SDouble sDiamond;
    private SDouble sMagnets;

    private readonly PlayerResourcesData playerResourcesData;

    public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData)
    {
        this.playerResourcesData = playerResourcesData;
        // A negative stored balance is raised to zero before it seeds sCoins.
        if (playerResourcesData.Money < 0)
        {
            playerResourcesData.Money = 0;
        }

        // A counter of 0 counts as unset, so the first id GetNewUniqueIdOfCat returns is 1.
        if (playerResourcesData.CatUniqIdCounter == 0)
        {
            playerResourcesData.CatUniqIdCounter = 1;
        }

        // The money box is not seeded from saved data, so sMoneyBox keeps its default.
        sCoins = playerResourcesData.Money;
        sDiamond = (double) playerResourcesData.Diamonds;
        sMagnets = (double) playerResourcesData.Magnets;
    }

    public float CoinsPerSecond
    {
        get { return coinsPerSecond; }
        set
        {
            // Example: assigning 10 with a bonus factor of 2 stores 20, and the getter returns 20.
            // The event fires on every assignment, even when the value does not change.
            coinsPerSecond = (value * PlayerData.GetBonusCoinFactor);
            if (CoinsPerSecondChangedEvent != null)
            {
                CoinsPerSecondChangedEvent();
            }
        }
    }

    public bool NoAds
    {
        get { return playerResourcesData.NoAds; }
        set { playerResourcesData.NoAds = value; }
    }

    public void RemoveAllCatsAndCapsules()
    {
        playerResourcesData.Cats.Clear();
        playerResourcesData.Capsules.Clear();
    }

    public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        // Only Diamond and Coin change a balance. Any other TypeMoney changes nothing but still
        // raises AddMoneyEvent when visual is true.
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond += count;
                break;
            case TypeMoney.Coin:
                sCoins += count;
                // The absolute value flips a negative result. Example: 10 coins plus -15 gives -5,
                // which is stored as 5.
                sCoins = Math.Abs((double) sCoins);
                break;
        }

        if (AddMoneyEvent != null && visual)
        {
            AddMoneyEvent(count, typeGoods);
        }
    }

    /// <summary>
    /// hardRemove skips the balance check, so this path always returns true.
    /// </summary>
    public bool RemoveMoney(double count, TypeMoney typeGoods, bool visual = true, bool hardRemove = false)
    {
        if (hardRemove)
        {
            HardRemoveMoney(count, typeGoods, visual);
            return true;
        }

        // For a type IsEnoughtMoneyForRemove does not handle, this returns false and nothing
        // changes.
        if (!IsEnoughtMoneyForRemove(count, typeGoods))
        {
            return false;
        }

        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond -= count;
                break;
            case TypeMoney.Coin:
                sCoins -= count;
                if (sCoins < 0)
                {
                    sCoins = 0;
                }

                break;
        }

        // Listeners get the requested count, which is the same amount that was subtracted.
        if (RemoveMoneyEvent != null)
        {
            if (visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
        }

        return true;
    }

    /// <summary>
    /// Subtracts without checking the balance first and clamps at zero. Example: 30 coins minus 50
    /// leaves 0, yet RemoveMoneyEvent still reports 50.
    /// </summary>
    private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                sDiamond -= count;
                if (sDiamond <= 0)
                {
                    sDiamond = 0;
                }

                break;
            case TypeMoney.Coin:
                sCoins -= count;
                if (sCoins <= 0)
                {
                    sCoins = 0;
                }

                break;
        }

        if (RemoveMoneyEvent != null)
        {
            if (visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
        }
    }

    /// <summary>
    /// Any type other than Diamond or Coin counts as not enough.
    /// </summary>
    public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return sDiamond >= count;
            case TypeMoney.Coin:
                return sCoins >= count;
            default:
                return false;
        }
    }

    public double Coins
    {
        get { return sCoins; }
    }

    public double MoneyBox
    {
        get { return sMoneyBox; }
    }

    public ulong Diamonds
    {
        // The cast to ulong drops any fraction, so 12.7 diamonds reads as 12.
        get { return (ulong) (double) sDiamond; }
    }

    public ulong Magnets
    {
        get { return (ulong) (double) sMagnets; }
        set { sMagnets = (double) value; }
    }

    /// <summary>
    /// Copies only diamonds, magnets and coins; the money box is not written back.
    /// </summary>
    public void RefreshSaveMoney()
    {
        playerResourcesData.Diamonds = (ulong) (double) sDiamond;
        playerResourcesData.Magnets = (ulong) (double) sMagnets;
        playerResourcesData.Money = sCoins;
    }

    public void AddNewCapsule(CapsuleItem capsule)
    {
        playerResourcesData.Capsules.Add(capsule);
    }

    public CapsuleItem GetCapsule( int index, bool withRemove = false)
    {
        // Returns the first capsule with a matching Index, or null if none. withRemove deletes
        // every capsule with that Index, not just the one returned.
        var findCapsule = playerResourcesData.Capsules.FirstOrDefault(x => x.Index == index );
        if (withRemove)
        {
            playerResourcesData.Capsules.RemoveAll(x => x.Index == index);
        }

        return findCapsule;
    }
    
    public CapsuleItem[] GetCapsulesArray()
    {
        return playerResourcesData.Capsules.ToArray();
    }

    public int GetCountCapsules
    {
        get
        {
            return playerResourcesData.Capsules.Count;
        }
    }

    public void AddNewCat(CatItem cat)
    {
        playerResourcesData.Cats.Add(cat);
    }

    public void RemoveCat(CatItem cat)
    {
        // List.Remove deletes only the first element equal to cat.
        playerResourcesData.Cats.Remove(cat);
    }

    public void RemoveAllCatsInRegion(int idRegion)
    {
        playerResourcesData.Cats.RemoveAll(x => x.IdRegion == idRegion);
    }

    public CatItem[] GetCats()
    {
        return playerResourcesData.Cats.ToArray();
    }

    public CatItem[] GetCatsInRegion(int idRegion)
    {
        return playerResourcesData.Cats.Where(x => x.IdRegion == idRegion).ToArray();
    }

    public int GetCountCatsById(int idCat)
    {
        return playerResourcesData.Cats.Count(x => x.Id == idCat);
    }

    public int GetCountCatsByRegion(int idRegion)
    {
        var countCatsByRegion = 0;
        for (var i = 0; i < playerResourcesData.Cats.Count; i++)
        {
            if (playerResourcesData.Cats[i].IdRegion != idRegion)
            {
                continue;
            }

            countCatsByRegion++;
        }
        return countCatsByRegion;
    }
    
    public string GetListOfIdCatsInRegion(int idRegion)
    {
        // Example: cats with ids 3 and 7 in the region give "3 | 7"; an empty region gives an
        // empty string.
        return string.Join(" | ", playerResourcesData.Cats.Where(x => x.IdRegion == idRegion).Select(x => x.Id.ToString()).ToArray());
    }

    /// <summary>
    /// Post-increment returns the current counter and then advances it, so every read of this
    /// property uses up one id.
    /// </summary>
    public int GetNewUniqueIdOfCat { get { return playerResourcesData.CatUniqIdCounter++; } }
}
