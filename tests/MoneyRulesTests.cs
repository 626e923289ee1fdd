/*
 * Checks the money rules of PlayerResourcesDataWrapper without a running game. It uses a wrapper
 * over 100 coins and 10 diamonds whose add and remove events are recorded as signed amounts with
 * their kind.
 */
using System.Collections.Generic;
using Xunit;

public class MoneyRulesTests : GameTest
{
	private readonly PlayerResourcesDataWrapper r = new PlayerResourcesDataWrapper(new PlayerResourcesData { Money = 100, Diamonds = 10 });
	private readonly List<string> events = new List<string>();

	public MoneyRulesTests()
	{
		r.AddMoneyEvent += (count, type) => events.Add("+" + count + " " + type);
		r.RemoveMoneyEvent += (count, type) => events.Add("-" + count + " " + type);
	}

	[Fact]
	public void RemoveMoneyRefusesWhatTheBalanceCannotCoverAndTouchesNothing()
	{
		Assert.False(r.RemoveMoney(101, TypeMoney.Coin));
		Assert.False(r.RemoveMoney(11, TypeMoney.Diamond));
		// Free money cannot be removed either.
		Assert.False(r.RemoveMoney(1, TypeMoney.Free));
		Assert.Equal((100d, 10ul), (r.Coins, r.Diamonds));
		Assert.Empty(events);
	}

	[Fact]
	public void AddAndRemoveChangeOnlyTheirKindAndReportWhenVisual()
	{
		Assert.True(r.RemoveMoney(100, TypeMoney.Coin));
		// visual: false changes the balance without raising the event.
		Assert.True(r.RemoveMoney(4, TypeMoney.Diamond, visual: false));
		r.AddMoney(5, TypeMoney.Diamond);
		r.AddMoney(7, TypeMoney.Coin, false);
		Assert.Equal((7d, 11ul), (r.Coins, r.Diamonds));
		Assert.Equal(new[] { "-100 Coin", "+5 Diamond" }, events);
	}

	[Fact]
	public void AddingCoinsKeepsEveryDigitOfALargeOrFractionalBalance()
	{
		r.AddMoney(12345678.25, TypeMoney.Coin);
		r.AddMoney(0.5, TypeMoney.Coin);
		Assert.Equal(12345778.75, r.Coins);
	}

	[Fact]
	public void HardRemoveTakesWithoutCheckFloorsAtZeroAndReportsTheAmountAsked()
	{
		Assert.True(r.RemoveMoney(150, TypeMoney.Coin, hardRemove: true));
		// Removing 30 of 10 diamonds floors at 0, so adding 5 leaves 5; neither call is visual, so
		// no event is recorded.
		Assert.True(r.RemoveMoney(30, TypeMoney.Diamond, false, true));
		r.AddMoney(5, TypeMoney.Diamond, false);
		Assert.Equal((0d, 5ul), (r.Coins, r.Diamonds));
		Assert.Equal(new[] { "-150 Coin" }, events);
	}
}
