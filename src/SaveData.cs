/*
 * Serializable root of one save, holding its counter, audio settings, timestamps and four data
 * sections. Each section is created in the constructor.
 */
using System;

using UnityEngine;

[Serializable]
public class SaveData
{
    [SerializeField]
    private int version;

    //=====================
    public uint SaveCount;

    //Save options
    public bool NoAds;

    public float MusicVolume;
    public float SoundVolume;

    public PlayerResourcesData ResourcesData;
    public DateTime LastSave = DateTime.MinValue;
    /// <summary>
    /// A value of -1 means the save has never been stamped by PlayerData.Save.
    /// </summary>
    public double LastSaveSynchronized = -1;

    public PlayerProgressData ProgressData;
    public PlayerStatisticData StatisticData;
    public PlayerTimersData TimersData;

    public SaveData()
    {
        ResourcesData = new PlayerResourcesData();
        ProgressData = new PlayerProgressData();
        StatisticData = new PlayerStatisticData();
        TimersData = new PlayerTimersData();
        version = 0;
    }

    /// <summary>
    /// Version 0 returns at once, and a negative version moves up one step per call. Any positive
    /// version is left unchanged.
    /// </summary>
    public void UpdateSave()
    {
        if (version == 0)
        {
            return;
        }

        if (version < 0)
        {
            version++;
            //no appropriate code for the moment
        }
    }
}
