/*
 * Static entry point to the single save object: Init loads or creates the SaveData, then wraps its
 * four sections in static wrappers that the rest of the game uses. Save stamps the record, bumps
 * its counter and writes it back to prefs, and it also pushes to the cloud store when that is
 * enabled. The volume and time accessors go straight to the save object, so they, like Save, need
 * Init to have run first.
 */
using System;

using UnityEngine;

public class PlayerData
{
    //--------------------------------------------------
    // Esence
    //--------------------------------------------------
    private static PlayerData instance = null;
    
    private SaveData playerSave;
    public static bool Root;
    public static bool IsAnaliticsAvailable;

    public static int ActualRegion;
    public static bool IsMagnetActivated;

    public static PlayerStatisticDataWrapper PlayerStatisticData;
    public static PlayerProgressDataWrapper PlayerProgressData;
    public static PlayerResourcesDataWrapper PlayerResourcesData;
    public static PlayerTimersDataWrapper PlayerTimersDataWrapper;

    //--------------------------------------------------
    // Constructor
    //--------------------------------------------------
    public PlayerData()
    {
    }

    //--------------------------------------------------
    // Save/Load
    //--------------------------------------------------
    public static bool IsInited
    {
        get { return instance != null; }
    }

    /// <summary>
    /// Returns false and changes nothing when already initialised. The save must be loaded before
    /// the wrappers are built, because the wrappers take its sections.
    /// </summary>
    public static bool Init()
    {
        if (instance != null)
        {
            return false;
        }

        instance = new PlayerData();
        LoadAndCheckSave();
        InitWrappers();

        return true;
    }

    /// <summary>
    /// Order matters: the progress wrapper's constructor writes into PlayerStatisticData, so the
    /// statistic wrapper must exist first.
    /// </summary>
    private static void InitWrappers()
    {
        PlayerStatisticData = new PlayerStatisticDataWrapper(instance.playerSave.StatisticData);
        PlayerProgressData = new PlayerProgressDataWrapper(instance.playerSave.ProgressData);
        PlayerResourcesData = new PlayerResourcesDataWrapper(instance.playerSave.ResourcesData);
        PlayerTimersDataWrapper = new PlayerTimersDataWrapper(instance.playerSave.TimersData);
    }

    /// <summary>
    /// Picks the starting save. With no local key it first pulls from the cloud if enabled. If
    /// there is still no key, or the stored save has SaveCount 0, it builds a fresh save with
    /// defaults. Otherwise it reads the cloud again, reloads the same key, keeps whichever copy has
    /// the higher SaveCount, and runs its version update.
    /// </summary>
    private static void LoadAndCheckSave()
    {
        //-----------------------------if no save, try sync from icloude ------------
        if (!SaveController.HasSaveGame(Constants.PrefsSaveKey))
        {
            if(Dordevel.PlayerPrefsICloud.IsCloudEnabled())
                Dordevel.PlayerPrefsICloud.ReadFromCloud();
        }

        //-----------------------------if no save, make new--------------------------
        if (!SaveController.HasSaveGame(Constants.PrefsSaveKey))
        {
            instance.playerSave = new SaveData();
            SetDefaultSettings(instance.playerSave);
        }
        else
        {
            SaveData tempSave = SaveController.LoadPrefData<SaveData>(Constants.PrefsSaveKey);
            if (tempSave.SaveCount != 0)
            {
                //if from cloud - get actual, compare with simple
                if(Dordevel.PlayerPrefsICloud.IsCloudEnabled())
                    Dordevel.PlayerPrefsICloud.ReadFromCloud();

                SaveData tempICloudSave = SaveController.LoadPrefData<SaveData>(Constants.PrefsSaveKey);
                instance.playerSave = GetActualSave(tempSave, tempICloudSave);
                instance.playerSave.UpdateSave();
            }
            else
            {
                instance.playerSave = new SaveData();
                SetDefaultSettings(instance.playerSave);
            }

        }
    }

    /// <summary>
    /// Starting balance for a new player: full volumes, 5 diamonds, no money and 3 magnets.
    /// </summary>
    private static void SetDefaultSettings(SaveData saves)
    {
        saves.SoundVolume = Constants.SoundVolumeMax;
        saves.MusicVolume = Constants.MusicVolumeMax;

        saves.ResourcesData.Diamonds = 5;

        saves.ResourcesData.Money = 0;
        saves.ResourcesData.Magnets = 3;
    }
	
    /// <summary>
    /// Ties keep the local copy: local 12 and reloaded 15 picks the reloaded one, but 12 and 12
    /// keeps local.
    /// </summary>
    private static SaveData GetActualSave(SaveData current, SaveData fromICloud)
    {
        return (current.SaveCount >= fromICloud.SaveCount) ? current : fromICloud;
    }

    /// <summary>
    /// Skipped entirely while a tutorial is active. SaveCount is incremented before writing, and
    /// that counter is what GetActualSave compares on the next load.
    /// </summary>
    public static void Save()
    {
        if(TutorialController.Instance.IsTutorialActive())
            return;

        TimeController.Save();

        if (PlayerResourcesData != null)
        {
            PlayerResourcesData.RefreshSaveMoney();
        }

        instance.playerSave.LastSave = DateTime.Now;
        instance.playerSave.LastSaveSynchronized = TimeController.Instance.GetCurrentTime();
        instance.playerSave.SaveCount++;
        SaveController.SavePrefData<SaveData>(Constants.PrefsSaveKey, instance.playerSave);

        if(Dordevel.PlayerPrefsICloud.IsCloudEnabled())
            Dordevel.PlayerPrefsICloud.SaveToCloud();
    }

    public static uint GetCountSaves
    {
        get { return instance.playerSave.SaveCount; }
    }

    public static void ClearICloude()
    {
    }

    public static float SoundVolume
    {
        get { return instance.playerSave.SoundVolume; }
        set
        {
            instance.playerSave.SoundVolume = value;
            Debug.Log(instance.playerSave.SoundVolume);
        }
    }

    public static float MusicVolume
    {
        get { return instance.playerSave.MusicVolume; }
        set { instance.playerSave.MusicVolume = value; }
    }

    /// <summary>
    /// Grows by 0.3 per level of the active universe: level 2 gives 1 + 0.6 = 1.6, and an unopened
    /// universe gives 1.
    /// </summary>
    public static float GetBonusCoinFactor
    {
        get
        {
            return 1 + 0.3f * PlayerProgressData.GetLevelUniverse(PlayerProgressData.GetActualUniverse);
        }
    }

    public static DateTime GetTimeOfLastSave
    {
        get { return instance.playerSave.LastSave; }
    }

    public static double GetSyncTimeOfLastSave
    {
        get
        {
            return instance.playerSave.LastSaveSynchronized;
        }
        set
        {
            instance.playerSave.LastSaveSynchronized = value;
        }
    }
}
