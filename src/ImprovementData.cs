/*
 * Serializable save record of one improvement, whose id and level are private serialized fields.
 * The level changes only through the methods below, and the access and purchase flags are public.
 */
using System;
using UnityEngine;

[Serializable]
public class ImprovementData
{
    [SerializeField]
    private int id;

    [SerializeField]
    private int level;

    public bool IsAccessible;
    public bool WasTheFirstPurchase;
    public bool IsBoughtForUsing;

    public bool IsActive = true;

    public ImprovementData()
    {
    }

    public ImprovementData(int id)
    {
        this.id = id;
        level = 0;
    }

    public int Id
    {
        get { return id; }
    }

    public int Level
    {
        get { return level; }
    }

    /// <summary>
    /// Pre-increments, so it returns the new level: from 0 the first call returns 1.
    /// </summary>
    public int AddLevel()
    {
        return ++level;
    }

    public void ResetLevel()
    {
        level = 0;
    }

    public void HardSetLevel(int newLevel)
    {
        level = newLevel;
    }
}
