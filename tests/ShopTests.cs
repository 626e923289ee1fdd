/*
 * Checks buying creatures for coins, diamonds or an ad, the popups shown when money or room runs
 * out, the buy-max button's choice by income per coin, and the per-creature purchase counts.
 * StartWith builds a returning player's save with a chosen number of opened creatures, money and
 * earlier purchases. OpenShop returns the shop entries in display order, and the tests index into
 * them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// A second session (the ad offer shows). Its save stamped before 1970 counts as a first session's:
	// no offline pay, so the field holds only the capsule that falls at once.
	private static void StartWith(int opened, double coins, int diamonds = 5, int creatures = 0, int boughtFirst = 0)
	{
		StartReturningPlayer(1e10, () =>
		{
			// Counting a new session makes this a second session, which is what lets the ad offer
			// appear.
			PlayerData.PlayerStatisticData.NewSession();
			SaveCreatures(opened, Enumerable.Repeat(0, creatures));
			// Each earlier coin purchase of creature 0 raises its next coin price, which the price
			// tests build on.
			for (int i = 0; i < boughtFirst; i++) PlayerData.PlayerProgressData.CatWasBought(0, TypeMoney.Coin);
			PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin);
			// A new player already holds 5 diamonds, so only the difference is added.
			PlayerData.PlayerResourcesData.AddMoney(diamonds - 5, TypeMoney.Diamond);
		});
	}

	private CatShopElem[] OpenShop()
	{
		GuiController.Instance.OpenCatsShopPopup();
		GameHost.RunFrames(1f);
		return Popup<CatShopPopup>().GetComponentsInChildren<CatShopElem>();
	}

	[Fact]
	public void CreaturesAreBoughtForCoinsDiamondsOrAnAdAndPricesRise()
	{
		StartWith(opened: 6, coins: 1000, diamonds: 20, boughtFirst: 1);
		var r = PlayerData.PlayerResourcesData;
		var shop = OpenShop();
		// With these settings the shop shows 4 entries.
		Assert.Equal(4, shop.Length);
		shop[0].BuyForCoins();
		// After one earlier purchase creature 0 costs 560 × 1.15 = 644, leaving 356 coins, and its
		// price then rises to 560 × 1.15² ≈ 740.6.
		Assert.Equal(1000 - 560 * 1.15, r.Coins, 1);
		Assert.Equal(560 * 1.15 * 1.15, shop[0].GetCoinsPrice, 1);
		// Entry 2 costs 15 diamonds, so 20 − 15 = 5 remain, and the next price is 25.
		shop[2].BuyForDiamonds();
		Assert.Equal(5ul, r.Diamonds);
		Assert.Equal(25, shop[2].GetDiamondPrice);
		Assert.True(Field<GameObject>(shop[1], "adsButton").activeSelf);
		shop[1].BuyForAds();
		// Half a second lets the ad reward arrive before the creatures are counted.
		GameHost.RunFrames(0.5f);
		Assert.Equal(new[] { 0, 1, 2 }, r.GetCats().Select(c => c.Id).OrderBy(id => id));
		Assert.Equal(3, GameController.Instance.CatController.GetAllActiveCats().Count);
		// The shop stays open after the purchases.
		Assert.NotNull(Popup<CatShopPopup>());
	}

	[Theory]
	[InlineData(0, TypeMoney.Coin, 0, typeof(ScaleGrowUpAnimationPopup))]
	[InlineData(2, TypeMoney.Diamond, 0, typeof(NoDiamondsPopup))]
	[InlineData(0, TypeMoney.Coin, 15, typeof(NoRoomPopup))]
	public void TooLittleMoneyOrAFullFieldOpensItsPopupAndBuysNothing(int entry, TypeMoney money, int creatures, Type popup)
	{
		// 100 coins (a creature costs 560) and 5 diamonds (15); 15 creatures and the capsule fill region 0.
		StartWith(opened: 6, coins: 100, creatures: creatures);
		var shop = OpenShop();
		var r = PlayerData.PlayerResourcesData;
		var before = (r.Coins, r.Diamonds, r.GetCats().Length);
		if (money == TypeMoney.Coin) shop[entry].BuyForCoins();
		else shop[entry].BuyForDiamonds();
		// IsType needs the exact popup type, so each case checks which popup appeared, not only
		// that one did.
		Assert.IsType(popup, Popup<ScaleGrowUpAnimationPopup>());
		// The tuple compares coins, diamonds and creature count together, so none of them may
		// change.
		Assert.Equal(before, (r.Coins, r.Diamonds, r.GetCats().Length));
	}

	[Fact]
	public void BuyMaxBuysTheBestIncomePerCoinWhenItCanBePaid()
	{
		// Creatures 0-2 offered; creature 0 bought 5 times costs 1126 for 2/s, creature 1 costs 3360 for 6/s.
		StartWith(opened: 7, coins: 4000, boughtFirst: 5);
		var r = PlayerData.PlayerResourcesData;
		var button = Find<BuyMaxCreatureButton>();
		button.BuyClicked();
		// Income per coin is about 2/1126 ≈ 0.00178 for creature 0 and 6/3360 ≈ 0.00179 for
		// creature 1, so creature 1 is bought: 4000 − 3360 = 640.
		Assert.Equal(640, r.Coins, 1);
		Assert.Equal(new[] { 1 }, r.GetCats().Select(c => c.Id));
		// Now creature 0 is the best, and 640 coins cannot pay it.
		button.BuyClicked();
		// Creature 1's price has now risen, so creature 0 ranks first, but its price of 1126 is
		// above 640, so nothing is bought and the coins stay the same.
		Assert.Equal(640, r.Coins, 1);
		Assert.Single(r.GetCats());
	}

	[Fact]
	public void BoughtCountsAreKeptByCreatureAndMoney()
	{
		PlayerData.Init();
		var p = PlayerData.PlayerProgressData;
		p.AddNewCatInRegion(0);
		Assert.Equal(0, p.GetCountOfBoughtCat(1, TypeMoney.Coin));
		p.CatWasBought(1, TypeMoney.Coin);
		// After the first purchase of creature 1, the one-purchase check is true.
		Assert.True(p.IsCountOfCatBougth1());
		p.CatWasBought(1, TypeMoney.Coin);
		p.CatWasBought(1, TypeMoney.Diamond);
		Assert.Equal(new[] { 2, 1, 0 }, new[] { p.GetCountOfBoughtCat(1, TypeMoney.Coin),
			p.GetCountOfBoughtCat(1, TypeMoney.Diamond), p.GetCountOfBoughtCat(0, TypeMoney.Coin) });
		Assert.True(p.IsCatBoughtInStore(1));
		Assert.False(p.IsCatBoughtInStore(0));
		// Three purchases of creature 1 (two for coins, one for diamonds) turn the one-purchase
		// check false and the three-purchase check true.
		Assert.False(p.IsCountOfCatBougth1());
		Assert.True(p.IsCountOfCatBougth3());
	}
}
