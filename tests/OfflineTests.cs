/*
 * Checks what a returning player is paid for time away. Two hours pay through the start-collect
 * popup and ten minutes pay directly. A first session, or a clock behind the save, pays nothing.
 * Double is paid only for the seconds the x2 timer ran. Two level-0 creatures earn 4 coins a
 * second throughout.
 */
using Xunit;

public class OfflineTests : GameTest
{
	private static void TwoLevel0Creatures()
	{
		for (int i = 0; i < 2; i++) PlayerData.PlayerResourcesData.AddNewCat(new CatItem());
	}

	private static double Coins => PlayerData.PlayerResourcesData.Coins;

	[Fact]
	public void TwoHoursAwayPaysThroughStartCollectAndAnAdDoublesIt()
	{
		StartReturningPlayer(2 * 3600, TwoLevel0Creatures);
		Assert.Equal(16 - 2, PlayerData.PlayerResourcesData.GetCountCapsules); // the field holds 16
		var popup = Popup<StartCollectPopup>();
		double pay = Field<double>(popup, "coins");
		// The upper bound allows for the seconds that start-up takes.
		Assert.InRange(pay, 7200 * 4, 7210 * 4); // 2 h of 2 level-0 creatures at 2 coins/s
		double before = Coins;
		// Taking double pays twice the popup's amount.
		popup.TakeX2Coins();
		GameHost.RunFrames(0.1f);
		Assert.InRange(Coins - before, 2 * pay, 2 * pay + 5); // and what the creatures earn meanwhile
	}

	[Fact]
	public void AbsenceUnderAnHourPaysItDirectly()
	{
		StartReturningPlayer(600, TwoLevel0Creatures);
		// Ten minutes away: no popup, and the coins are added at start.
		Assert.Null(Popup<StartCollectPopup>());
		Assert.InRange(Coins, 600 * 4, 610 * 4);
	}

	[Fact]
	public void FirstSessionStoresTheTimeAndPaysNothing()
	{
		StartReturningPlayer(0, TwoLevel0Creatures);
		double coins = Coins;
		int capsules = PlayerData.PlayerResourcesData.GetCountCapsules;
		// A zero last-save time is treated as a first session.
		PlayerData.GetSyncTimeOfLastSave = 0;
		GameController.Instance.GameContinue();
		Assert.Equal(coins, Coins);
		Assert.Equal(capsules, PlayerData.PlayerResourcesData.GetCountCapsules);
		// The save time is set to the current time, with a second's slack.
		Assert.InRange(PlayerData.GetSyncTimeOfLastSave, TimeController.Instance.GetCurrentTime() - 1, TimeController.Instance.GetCurrentTime());
	}

	[Fact]
	public void ClockBehindTheSaveIsSetToItAndPaysNothing()
	{
		StartReturningPlayer(0, TwoLevel0Creatures);
		double coins = Coins;
		// A save stamped 5000 s ahead of the clock.
		double saved = PlayerData.GetSyncTimeOfLastSave = TimeController.Instance.GetCurrentTime() + 5000;
		GameController.Instance.GameContinue();
		Assert.Equal(coins, Coins);
		Assert.Null(Popup<StartCollectPopup>());
		Assert.InRange(TimeController.Instance.GetCurrentTime(), saved, saved + 1);
	}

	// The x2 timer starts at the save: 3 h away it ran out after its 2 h (7200 s doubled, 3600 s
	// single); 1.5 h away it still runs (5400 s doubled). 2 level-0 creatures earn 4 coins/s.
	[Theory]
	[InlineData(3 * 3600, (7200 * 2 + 3600) * 4, false)]
	[InlineData(5400, 5400 * 2 * 4, true)]
	public void X2TimerPaysDoubleOnlyForTheSecondsItRanWhileAway(int secondsAway, double pay, bool stillRunning)
	{
		StartReturningPlayer(secondsAway, () =>
		{
			TwoLevel0Creatures();
			TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, Constants.DoubleCoinsTime);
		});
		// Allows 8 coins below and 40 above for start-up time.
		Assert.InRange(Field<double>(Popup<StartCollectPopup>(), "coins"), pay - 8, pay + 40);
		Assert.Equal(stillRunning, TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) != null);
	}
}
