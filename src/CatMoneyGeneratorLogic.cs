/*
 * Works out how many coins one cat produces and spawns the coin and diamond pickups for it.
 * GenerateCoin multiplies the cat's rate by upgrade, player and double-coin factors. Taps add the
 * money at once and are logged in a static list shared by all instances, which
 * CoinsAddedLastSecondFromTap trims to a one-second window. Spawn positions come from a box
 * between the given corners, narrowed to its middle third in X for the last cat of the current
 * universe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatMoneyGeneratorLogic : IDisposable
{  
    public bool IsX2Effect;

    private float lastTimeCoinGiven;

    private class AddedCoinInfo
    {
        public float Time;
        public float Value;
    }
    
    /// <summary>
    /// Entries are appended in Time.time order, so the oldest sits at the front.
    /// </summary>
    private static LinkedList<AddedCoinInfo> addedCoins = new LinkedList<AddedCoinInfo>();

    private CatDBItem actualCatInfo;
    
    public CatMoneyGeneratorLogic(CatDBItem actualCatInfo)
    {
        this.actualCatInfo = actualCatInfo;
    }
    
    public static float CoinsAddedLastSecondFromTap
    {
        get
        {
            float sum = 0;
            
            // Pruning stops at the first recent entry, relying on that order. Example: entries at
            // 9.5 s (2 coins) and 10.2 s (3 coins), read at 10.8 s: the cutoff is 9.8, the first
            // is dropped and the sum is 3.
            while (addedCoins.Count > 0)
            {
                if (addedCoins.First.Value.Time < Time.time - 1)
                {
                    addedCoins.RemoveFirst();
                }
                else
                {
                    break;
                }
            }

            foreach (var addedCoin in addedCoins)
            {
                sum += addedCoin.Value;
            }
            
            return sum;
        }
    }
    
    public void GenerateCoin(Vector3 minimum, Vector3 maximum, bool forceX2, bool calculateDelay = false, bool fromTap = false)
    {
        var coinObj = MoneyObjectsPool.GetCoinObject();

        bool x2Effect = forceX2 || TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) != null;
        
        float randomSpawnTimeMultiplier = 1;
        
        float bonusFromUpgrades = UpgradeDB.GetBonusForCreature(actualCatInfo);
        
        // Example: 10 per second, upgrade bonus 1.5, player factor 1 and doubling active give 10 ×
        // 1 × 1.5 × 1 × 2 = 30.
        float coinsToAdd = actualCatInfo.CoinPerSecond * randomSpawnTimeMultiplier * bonusFromUpgrades * PlayerData.GetBonusCoinFactor * (x2Effect ? 2 : 1);

        // Only taps credit the money here; otherwise the value is just passed to the coin object
        // along with the doubling flag.
        if (fromTap)
        {
            addedCoins.AddLast(new AddedCoinInfo()
            {
                Time = Time.time,
                Value = coinsToAdd
            });
            PlayerData.PlayerResourcesData.AddMoney(coinsToAdd, TypeMoney.Coin, true);
        }
        
        coinObj.Show(GetSpawnPoint(minimum, maximum), coinsToAdd, x2Effect);
    }
    
    public void GenerateDiamond(Vector3 minimum, Vector3 maximum, bool addToMoney = true)
    {
        var diamondObj = MoneyObjectsPool.GetDiamondObject();
        diamondObj.Show(GetRandomSpawnPoin(minimum, maximum), 1ul, addToMoney);
    }
    
    private Vector3 GetSpawnPoint(Vector3 minimum, Vector3 maximum)
    {
        Bounds spawnPoints = new Bounds();
        spawnPoints.SetMinMax(minimum, maximum);

        if (CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo))
        {
            var boundsSize = spawnPoints.size;
            // Setting Bounds.size keeps the center, so the width shrinks to its middle third.
            boundsSize.x /= 3;
            spawnPoints.size = boundsSize;
        }
        
        return new Vector3(spawnPoints.center.x, spawnPoints.max.y + 0.1f, spawnPoints.center.z);
    }
    
    private Vector3 GetRandomSpawnPoin(Vector3 minimum, Vector3 maximum)
    {
        Bounds spawnPoints = new Bounds();
        spawnPoints.SetMinMax(minimum, maximum);
        
        if (CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo))
        {
            var boundsSize = spawnPoints.size;
            boundsSize.x /= 3;
            spawnPoints.size = boundsSize;
        }
        
        return new Vector3(UnityEngine.Random.Range(spawnPoints.min.x,  spawnPoints.max.x), UnityEngine.Random.Range(spawnPoints.min.y, spawnPoints.max.y), UnityEngine.Random.Range(spawnPoints.min.z, spawnPoints.max.z));
    }

    public void Dispose()
    {
        actualCatInfo = null;
    }
}
