/*
 * Serializable store of the player's capsules, placed cats, currencies, money boxes, magnets and
 * ad flag. The unique-id counter for cats starts at 1.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class PlayerResourcesData
{
    public List<CapsuleItem> Capsules = new List<CapsuleItem>();

    public List<CatItem> Cats = new List<CatItem>();

    public int CatUniqIdCounter = 1;

    public bool NoAds;
    public ulong Diamonds;
    public double Money;
    public double MoneyBox;
    public double TempMoneyBox;
    public ulong Magnets;

	public PlayerResourcesData()
	{
	}

}
