/*
 * Serializable save records for cat purchases per currency, per-cat wiki and store flags, upgrade
 * levels by key, and the opened cats of one region.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CountBoughtCats
{
    public int ForCoins;
    public int ForDiamonds;
}

[Serializable]
public class OpenedCatInfo
{
    public bool IsShowedInWiki;
    public bool IsBoughtInStore;
}

[Serializable]
public class UpgradedInfo
{
    public string Key;
    public int Level;
}

[Serializable]
public class RegionInfo
{
    public List<OpenedCatInfo> OpenedCats = new List<OpenedCatInfo>();
}
