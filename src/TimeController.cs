using System;
using UnityEngine;

/// <summary>
/// The game clock in Unix seconds and the keeper of the saved timers. One instance lives across
/// all scenes from Init on; each frame it brings the timers' done state up to date and raises
/// OnUpdateEvent.
/// </summary>
public class TimeController : MonoBehaviour, ITimeController
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static TimeController Instance { get; private set; }

    public event Action OnUpdateEvent;
    public event Action<TimerObject> TimerStatusChangedEvent;

    /// <summary>
    /// Seconds added to the device time; HardSetSyncTime sets it when the device clock is behind.
    /// </summary>
    private double syncOffset;

    /// <summary>
    /// Creates the persistent clock at once, so the timers can be queried right after.
    /// </summary>
    public static void Init()
    {
        if (Instance != null)
        {
            return;
        }

        GameObject timeControllerObject = new GameObject("TimeController");
        DontDestroyOnLoad(timeControllerObject);
        Instance = timeControllerObject.AddComponent<TimeController>();
    }

    /// <summary>
    /// Stores the clock time of this save beside the timers.
    /// </summary>
    public static void Save()
    {
        PlayerData.PlayerTimersDataWrapper.SaveTime = Instance.GetCurrentTime();
    }

    /// <summary>
    /// Now in seconds since 1970-01-01 UTC: the device time plus the sync adjustment.
    /// </summary>
    public double GetCurrentTime()
    {
        return (DateTime.UtcNow - UnixEpoch).TotalSeconds + syncOffset;
    }

    /// <summary>
    /// Moves the clock so that it reads syncTime now and runs on from there.
    /// </summary>
    public void HardSetSyncTime(double syncTime)
    {
        syncOffset += syncTime - GetCurrentTime();
    }

    public TimerObject GetTimer(TypeTimer typeTimer)
    {
        return PlayerData.PlayerTimersDataWrapper.GetTimer(typeTimer);
    }

    public TimeSpan GetTimeLeft(TimerObject timer, double now)
    {
        return TimeSpan.FromSeconds(timer.GetSecondsLeft(now));
    }

    /// <summary>
    /// Adds a saved timer of the given seconds that starts now.
    /// </summary>
    public T CreateTimer<T>(TypeTimer typeTimer, double seconds) where T : TimerObject, new()
    {
        T timer = new T();
        timer.TypeTimer = typeTimer;
        timer.Begin(seconds, GetCurrentTime());
        PlayerData.PlayerTimersDataWrapper.AddTimer(timer);
        return timer;
    }

    public void DestroyTimer(TimerObject timer)
    {
        PlayerData.PlayerTimersDataWrapper.RemoveTimer(timer);
    }

    private void Update()
    {
        double now = GetCurrentTime();
        // A copy, because a handler may destroy the timer it is told about.
        TimerObject[] timers = PlayerData.PlayerTimersDataWrapper.GetAllTimer();
        for (int i = 0; i < timers.Length; i++)
        {
            if (timers[i].RefreshDone(now) && TimerStatusChangedEvent != null)
            {
                TimerStatusChangedEvent(timers[i]);
            }
        }

        if (OnUpdateEvent != null)
        {
            OnUpdateEvent();
        }
    }
}
