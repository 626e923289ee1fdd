using System.Linq;
using Xunit;

public class CoinTests : GameTest
{
	[Fact]
	public void CreaturesEarnOnTheirOwnAndWhenTappedAndTenQuickTapsStartX2()
	{
		// Two level-0 and one level-1 creature, level 0 upgraded (x2), universe level 1 (+30%). The save
		// stamped before 1970 counts as a first session's: no offline pay.
		StartReturningPlayer(1e10, () =>
		{
			SaveCreatures(opened: 2, cats: new[] { 0, 0, 1 });
			PlayerData.PlayerProgressData.BuyUpgrade("upgrade_0");
			PlayerData.PlayerProgressData.AddLevelToUniverse(0);
		});
		var r = PlayerData.PlayerResourcesData;
		Assert.Equal((2 * 2 * 2 + 6) * 1.3f, r.CoinsPerSecond, 3);
		double coins = r.Coins;
		GameHost.RunFrames(3f);
		Assert.Equal(3 * r.CoinsPerSecond, r.Coins - coins, 1);

		var cat = Cats(1).Single();
		coins = r.Coins;
		for (int i = 0; i < 9; i++) Tap(cat);
		Assert.Equal(9 * 6 * 1.3, r.Coins - coins, 1);
		Assert.False(Field<CatMoneyGeneratorLogic>(cat, "catMoneyGeneratorLogic").IsX2Effect);
		Tap(cat);
		// The tenth quick tap pays double and starts the x2 effect for 5 s.
		Assert.Equal(11 * 6 * 1.3, r.Coins - coins, 1);
		Assert.True(Field<CatMoneyGeneratorLogic>(cat, "catMoneyGeneratorLogic").IsX2Effect);
		GameHost.RunFrames(5.5f);
		Assert.False(Field<CatMoneyGeneratorLogic>(cat, "catMoneyGeneratorLogic").IsX2Effect);
	}
}
