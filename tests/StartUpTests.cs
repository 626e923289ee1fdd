/*
 * Follows a new player from game start through loading to the comics and then the main scene. It
 * checks the starting diamonds, magnets and volumes, pages through the comics, and confirms that
 * the tutorial is active once the main game opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	[Fact]
	public void NewPlayerGoesFromInitThroughLoadingAndComicsToMain()
	{
		GameHost.Start();
		GameHost.RunFrames(0.5f);
		Assert.Equal(5ul, PlayerData.PlayerResourcesData.Diamonds);
		Assert.Equal(3ul, PlayerData.PlayerResourcesData.Magnets);
		Assert.Equal(1f, PlayerData.SoundVolume);
		Assert.Equal(0.5f, PlayerData.MusicVolume);
		// Polls in steps of 0.1 s for up to 10 s until the comics appear.
		for (int i = 0; i < 100 && Find<ComicsController>() == null; i++) GameHost.RunFrames(0.1f);
		var comics = Find<ComicsController>();
		Assert.NotNull(comics);
		// Presses next once for each comics page, so the comics finish.
		for (int i = 0; i < comics.Parent.childCount; i++) comics.OnNext();
		GameHost.RunFrames(0.5f);
		Assert.True(PlayerData.PlayerStatisticData.IsComicsShown);
		Assert.NotNull(Find<MainGameController>());
		Assert.True(TutorialController.Instance.IsTutorialActive());
	}
}
