/*
 * Serializable record of hats bought for one cat; every new record starts owning hat 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HatsOfCatItem
{
    public int IdUniverse;
    public int IdCat;
    public List<int> BoughtHats;

    public HatsOfCatItem()
    {
        BoughtHats = new List<int> { 0 };
    }
}
