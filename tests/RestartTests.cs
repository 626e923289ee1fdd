/*
 * Checks restarting from the last region. With four of its kinds opened, the restart resets
 * progress, creatures and coins and raises the universe level, which adds 30% to coin income. With
 * fewer, a fail popup opens and nothing is reset.
 */
using UnityEngine;
using Xunit;

public class RestartTests : GameTest
{
	[Fact]
	public void RestartFromRegionFiveWithFourCreaturesRaisesTheUniverseLevel()
	{
		StartInRegionFive(4);
		// The restart button is shown.
		Assert.True(Field<GameObject>(GuiController.Instance.MainGameWindow.GetRegionButtonsController, "restartGameButton").activeSelf);
		GuiController.Instance.MainGameWindow.TryRestartGame();
		GameHost.RunFrames(1f);
		Popup<FallAnimationPopup>().PressYes();

		var r = PlayerData.PlayerResourcesData;
		Assert.Empty(r.GetCats());
		Assert.Equal(0, r.GetCountCapsules);
		Assert.Equal(0d, r.Coins);
		Assert.Equal(35ul, r.Diamonds);
		// Only kind 0 stays opened.
		Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedCats());
		Assert.Equal(1, PlayerData.PlayerProgressData.GetLevelUniverse(0));
		Assert.Equal(1.3f, PlayerData.GetBonusCoinFactor);
		GameHost.RunFrames(2f);
		Assert.Equal(0, PlayerData.ActualRegion);
		Assert.Empty(GameController.Instance.CatController.GetAllActiveCats());
	}

	[Fact]
	public void RestartWithFewerThanFourCreaturesInRegionFiveOpensTheFailPopup()
	{
		StartInRegionFive(3);
		GuiController.Instance.MainGameWindow.TryRestartGame();
		GameHost.RunFrames(1f);
		var popup = Popup<FallAnimationPopup>();
		Assert.StartsWith("failRestartGamePopup", popup.name);
		popup.PressYes();
		GameHost.RunFrames(2f);
		Assert.Equal(0, PlayerData.PlayerProgressData.GetLevelUniverse(0));
		// 27 kinds stay opened: kind 0 and the 26 added by StartInRegionFive(3).
		Assert.Equal(27, PlayerData.PlayerProgressData.GetCountOpenedCats());
		Assert.Single(PlayerData.PlayerResourcesData.GetCats());
	}

	/// <summary>
	/// A returning player (paid for an hour away) with every creature of regions 1-4 and
	/// openedInLast of region 5 opened and a creature in region 5, moved to region 5.
	/// </summary>
	private static void StartInRegionFive(int openedInLast)
	{
		StartReturningPlayer(0, () =>
		{
			// Adds kinds 1 to 23 + openedInLast, so the last region gets openedInLast of its
			// kinds.
			for (int i = 1; i < 24 + openedInLast; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(i / 6);
			PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = 24, IdRegion = 4 });
		});
		// The last region's index is 4.
		GuiController.Instance.MainGameWindow.TryChangeRegion(4);
		GameHost.RunFrames(2f);
		Assert.Equal(4, PlayerData.ActualRegion);
	}
}
