/*
 * Checks timer timing and how the time controller handles timers. Progress is read at explicit
 * times, so pausing and resuming can be checked without waiting. The controller reports a finished
 * timer through its status event and keeps it until it is destroyed.
 */
using UnityEngine;
using Xunit;

public class TimerRulesTests : GameTest
{
	private static TimerObject NewTimer(double seconds, out double start)
	{
		PlayerData.Init();
		TimeController.Init();
		var timer = TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, seconds);
		// The start time is read after creation, and all later times in the tests are offsets from
		// it.
		start = TimeController.Instance.GetCurrentTime();
		return timer;
	}

	[Fact]
	public void TimerCountsFromItsStartAndStandsStillWhilePaused()
	{
		var timer = NewTimer(100, out double t);
		// 25 of 100 seconds gives 0.25 progress and 75 seconds left.
		Assert.Equal(0.25f, timer.GetProgress(t + 25), 2);
		Assert.Equal(75, TimeController.Instance.GetTimeLeft(timer, t + 25).TotalSeconds, 1);
		timer.SetPause(true, t + 25);
		Assert.Equal(0.25f, timer.GetProgress(t + 80), 2);
		timer.SetPause(false, t + 80);
		// The timer was paused from 25 s to 80 s, so at 90 s it has run 25 + 10 = 35 seconds,
		// which gives 0.35.
		Assert.Equal(0.35f, timer.GetProgress(t + 90), 2);
		// Reading past the end caps progress at 1 and the time left at 0.
		Assert.Equal(1f, timer.GetProgress(t + 500));
		Assert.Equal(0, TimeController.Instance.GetTimeLeft(timer, t + 500).TotalSeconds);
	}

	[Fact]
	public void TimeControllerMarksATimerDoneAtItsEndAndKeepsItUntilDestroyed()
	{
		var timer = NewTimer(100, out double t);
		TimerObject changed = null;
		TimeController.Instance.TimerStatusChangedEvent += x => changed = x;
		EngineHost.Step(0.1f);
		Assert.False(timer.IsDone);
		Assert.Null(changed);
		// Setting progress to 1 only marks the timer done on the next controller step, which also
		// raises the event.
		timer.SetCurrentProgress(1f, TimeController.Instance.GetCurrentTime());
		EngineHost.Step(0.1f);
		Assert.True(timer.IsDone);
		Assert.Same(timer, changed);
		Assert.Same(timer, TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer));
		// Restarting clears the done flag, but the timer stays registered until DestroyTimer
		// removes it.
		timer.Restart(TimeController.Instance.GetCurrentTime());
		Assert.False(timer.IsDone);
		TimeController.Instance.DestroyTimer(timer);
		Assert.Null(TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer));
	}
}
