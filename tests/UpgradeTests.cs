/*
 * Checks upgrade buying. A bought upgrade doubles its creature's income, and buy-max picks an
 * upgrade by the bonus of that upgrade's own creature. Spent measures the rounded coins a purchase
 * took, so each test can check the price paid.
 */
using System;
using System.Linq;
using Xunit;

public class UpgradeTests : GameTest
{
	private static double Spent(Action buy)
	{
		double coins = PlayerData.PlayerResourcesData.Coins;
		buy();
		// Rounding removes tiny fractional differences from the coin subtraction.
		return Math.Round(coins - PlayerData.PlayerResourcesData.Coins);
	}

	[Fact]
	public void LaboratoryUpgradeAndBuyMaxUpgradeDoubleTheirCreaturesIncome()
	{
		StartReturningPlayer(0, () =>
		{
			PlayerData.PlayerProgressData.AddNewCatInRegion(0); // level 1 opened
			PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = 0 });
			PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = 1 });
			PlayerData.PlayerResourcesData.AddMoney(40000, TypeMoney.Coin);
		});
		var resources = PlayerData.PlayerResourcesData;
		// Creature 0 earns 2/s and creature 1 earns 6/s.
		Assert.Equal(2 + 6, resources.CoinsPerSecond);

		GuiController.Instance.OpenUpgradePopup();
		GameHost.RunFrames(1f);
		var elems = Popup<UpgradesPopup>().GetComponentsInChildren<UpgradeElem>();
		Assert.Equal(new[] { 0, 1 }, elems.Select(e => e.GetUpgrade().ConnectedWithCreature).OrderBy(x => x));
		Assert.Equal(33600, Spent(() => elems.Single(e => e.GetUpgrade().ConnectedWithCreature == 1).BuyForCoins()));
		// Creature 1's upgrade costs 33600 and doubles its 6 to 12.
		Assert.Equal(2 + 12, resources.CoinsPerSecond);

		Assert.Equal(5600, Spent(Find<BuyMaxUpgradeButton>().BuyClicked));
		// Buy-max takes creature 0's upgrade for 5600, doubling its 2 to 4; a second click finds
		// nothing to buy and spends 0.
		Assert.Equal(4 + 12, resources.CoinsPerSecond);
		Assert.Equal(0, Spent(Find<BuyMaxUpgradeButton>().BuyClicked));
	}

	[Fact]
	public void BuyMaxUpgradeRanksEachUpgradeByTheBonusOfItsOwnCreature()
	{
		// Creature 0's upgrade is bought. The list holds creature 1's upgrade first and creature 0's
		// second; creature 2's upgrade costs 90000, so it gives more per coin than creature 1's.
		StartReturningPlayer(0, () =>
		{
			SaveCreatures(opened: 3, cats: new[] { 0, 1, 2 });
			PlayerData.PlayerProgressData.BuyUpgrade("upgrade_0");
			PlayerData.PlayerResourcesData.AddMoney(100000, TypeMoney.Coin);
		});
		var list = UpgradeDB.GetList();
		(list[0], list[1]) = (list[1], list[0]);
		list[2].PriceInCoins = 90000;
		Assert.Equal(90000, Spent(Find<BuyMaxUpgradeButton>().BuyClicked));
	}
}
