/*
 * Wraps the saved PlayerTimersData list of TimerObject entries and the SaveTime value. The
 * constructor creates the list if it is missing. FixDoubleTimers cuts each TypeTimer group down to
 * one timer, keeping the one with the most time left according to TimeController.Instance. After
 * that, GetTimer(TypeTimer) returns the only timer of that type, because it otherwise returns the
 * first match in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerTimersDataWrapper
{
    private readonly PlayerTimersData playerTimersData;

    public PlayerTimersDataWrapper(PlayerTimersData playerTimersData)
    {
        this.playerTimersData = playerTimersData;

        if (this.playerTimersData.Timers == null)
        {
            this.playerTimersData.Timers = new List<TimerObject>(10);
        }
    }

    public void FixDoubleTimers()
    {
        // GroupBy collects all groups when the foreach starts, so removing items from Timers
        // inside the loop does not change which groups are visited.
        var similarTimerGroups = playerTimersData.Timers.GroupBy(x => x.TypeTimer);
        foreach (var timerGroup in similarTimerGroups)
        {
            if (timerGroup.Count() <= 1)
            {
                continue;
            }

            var timers = timerGroup.ToList();
            var maxTotalSecond = timers.Max(x =>
                TimeController.Instance.GetTimeLeft(x, TimeController.Instance.GetCurrentTime()).TotalSeconds);
            // Each call reads the current time again, so a 1-second tolerance is used. Example:
            // with 120.4 s and 120.0 s left, both are within 1 of the maximum, and Find keeps
            // whichever comes first in the list.
            var selectedTimer = timers.Find(x =>
                Math.Abs(TimeController.Instance.GetTimeLeft(x, TimeController.Instance.GetCurrentTime()).TotalSeconds -
                         maxTotalSecond) < 1);

            // The kept timer is removed only from the local copy, so every other timer in the
            // group is deleted from the saved list.
            timers.Remove(selectedTimer);
            for (var i = 0; i < timers.Count; i++)
            {
                playerTimersData.Timers.Remove(timers[i]);
            }
        }
    }

    public int GetCountOfTimers { get { return playerTimersData.Timers.Count; } }

    public TimerObject GetTimer(int index)
    {
        // An index at or past Count returns null; a negative index throws from the List indexer.
        return index < playerTimersData.Timers.Count ? playerTimersData.Timers[index] : null;
    }
    
    public TimerObject GetTimer(TypeTimer typeTimer)
    {
        TimerObject timer = null;
        // Scans in list order and returns the first timer of that type, or null if there is none.
        for (var i = 0; i < playerTimersData.Timers.Count; i++)
        {
            if (playerTimersData.Timers[i].TypeTimer != typeTimer)
            {
                continue;
            }
            
            timer = playerTimersData.Timers[i];
            break;
        }

        return timer;
    }

    public void AddTimer(TimerObject timer)
    {
        playerTimersData.Timers.Add(timer);
    }

    public void RemoveTimer(TimerObject timer)
    {
        playerTimersData.Timers.Remove(timer);
    }

    public TimerObject[] GetAllTimer()
    {
        return playerTimersData.Timers.ToArray();
    }

    public double SaveTime
    {
        get { return playerTimersData.SaveTime; }
        set { playerTimersData.SaveTime = value; }
    }
}
