/*
 * Serializable list of timers with the time of the last save.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerTimersData
{
    public List<TimerObject> Timers = new List<TimerObject>(10);

    public double SaveTime { get; set; }
}
