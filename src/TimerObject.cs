using System;

/// <summary>
/// A saved countdown of a fixed number of seconds, measured on the TimeController clock. It keeps
/// time stamps rather than a ticking counter, so progress and time left follow from any given
/// time; while paused the elapsed time is frozen.
/// </summary>
[Serializable]
public class TimerObject
{
    public TypeTimer TypeTimer;

    private double duration;
    /// <summary>
    /// Clock time at which the elapsed time was zero; used while the timer runs.
    /// </summary>
    private double startTime;
    /// <summary>
    /// Elapsed seconds frozen by a pause.
    /// </summary>
    private double pausedElapsed;
    private bool isPaused;
    private bool isDone;

    /// <summary>
    /// The state at the last TimeController tick, or after Stop or Restart.
    /// </summary>
    public bool IsDone
    {
        get { return isDone; }
    }

    /// <summary>
    /// Sets the length and starts the timer at now; TimeController.CreateTimer calls it.
    /// </summary>
    internal void Begin(double seconds, double now)
    {
        duration = seconds;
        Restart(now);
    }

    /// <summary>
    /// Elapsed fraction of the duration at now, from 0 to 1.
    /// </summary>
    public float GetProgress(double now)
    {
        if (duration <= 0)
        {
            return 1f;
        }

        return (float)Math.Min(1d, Math.Max(0d, GetElapsed(now) / duration));
    }

    /// <summary>
    /// Sets the elapsed fraction of the duration at now; e.g. 0.25 of two hours leaves 90 minutes.
    /// </summary>
    public void SetCurrentProgress(float progress01, double now)
    {
        SetElapsed(progress01 * duration, now);
    }

    public void SetPause(bool pause, double now)
    {
        if (pause == isPaused)
        {
            return;
        }

        // The elapsed time is carried across, so a pause stops the countdown where it is.
        double elapsed = GetElapsed(now);
        isPaused = pause;
        SetElapsed(elapsed, now);
    }

    /// <summary>
    /// Starts the full duration again from now, keeping the pause state.
    /// </summary>
    public void Restart(double now)
    {
        SetElapsed(0, now);
        isDone = false;
    }

    /// <summary>
    /// Ends the timer at once: the whole duration counts as elapsed.
    /// </summary>
    public void Stop(double now)
    {
        SetElapsed(duration, now);
        isDone = true;
    }

    /// <summary>
    /// Seconds left at now, never below zero. A time before the start gives more than the duration.
    /// </summary>
    internal double GetSecondsLeft(double now)
    {
        return Math.Max(0d, duration - GetElapsed(now));
    }

    /// <summary>
    /// Brings IsDone up to date for now and tells whether it changed.
    /// </summary>
    internal bool RefreshDone(double now)
    {
        bool done = GetElapsed(now) >= duration;
        if (done == isDone)
        {
            return false;
        }

        isDone = done;
        return true;
    }

    private double GetElapsed(double now)
    {
        return isPaused ? pausedElapsed : now - startTime;
    }

    private void SetElapsed(double elapsed, double now)
    {
        pausedElapsed = elapsed;
        startTime = now - elapsed;
    }
}
