/*
 * Checks that the rewarded double-coins ad doubles the once-a-second income, and that once its two
 * hours pass the timer is gone and the continue offer opens.
 */
using UnityEngine.UI;
using Xunit;

public class DoubleCoinsTests : GameTest
{
	// The coins the game adds in its next once-a-second payment.
	private static double NextPayment()
	{
		double paid = 0;
		// Each payment overwrites paid, so the last one within the 1.1 s window is returned.
		System.Action<double, TypeMoney> take = (count, type) => paid = count;
		PlayerData.PlayerResourcesData.AddMoneyEvent += take;
		GameHost.RunFrames(1.1f);
		PlayerData.PlayerResourcesData.AddMoneyEvent -= take;
		return paid;
	}

	[Fact]
	public void RewardedAdDoublesIncomeForTwoHoursThenTheContinueOfferOpens()
	{
		StartReturningPlayer(0, () =>
		{
			for (int i = 0; i < 2; i++) PlayerData.PlayerResourcesData.AddNewCat(new CatItem());
		});
		double single = NextPayment();
		GuiController.Instance.OpenDoubleCoinsInfoPopup();
		GameHost.RunFrames(1f);
		Popup<OfferContinueX2Popup>().BuyDoubleCoins();
		GameHost.RunFrames(1f);
		Assert.Equal("01:59", Field<Text>(Find<DoubleCoinsInfoTimer>(), "timeText").text);
		double doubled = NextPayment();
		Popup<OfferContinueX2Popup>().PressNo(); // the double-coins popup shown again after the ad

		// Moves the clock past the whole double-coins time instead of running two hours of frames.
		TimeController.Instance.HardSetSyncTime(TimeController.Instance.GetCurrentTime() + Constants.DoubleCoinsTime);
		GameHost.RunFrames(3f);
		Assert.Null(TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer));
		Assert.NotNull(Popup<OfferContinueX2Popup>());
		// Two level-0 creatures pay 4 coins a second.
		Assert.Equal(4, single);
		Assert.Equal(2 * single, doubled);
	}
}
