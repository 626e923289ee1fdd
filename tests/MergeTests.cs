/*
 * Checks merging by drag. Two creatures of a level become one of the next, and a new kind
 * belonging to the next region opens that region. A full region refuses the merge, and merges
 * sometimes drop diamonds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MergeTests : GameTest
{
	[Fact]
	public void TwoOfALevelDraggedTogetherBecomeTheNextAndANewKindOpensItsRegion()
	{
		// Kinds 0 to 5 of region 0 opened, and two level-5 creatures.
		StartReturningPlayer(0, () => SaveCreatures(opened: 6, cats: new[] { 5, 5 }));
		var pair = Cats(5);
		Drag(pair[0], pair[1]);
		GameHost.RunFrames(0.5f);
		Assert.NotNull(Popup<NewCatPopup>());
		Assert.Equal(2, PlayerData.PlayerProgressData.GetCountOpenedRegions);
		Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(5));
		// The level-6 creature belongs to region 1: it is saved there and flies to its button.
		Assert.Single(PlayerData.PlayerResourcesData.GetCatsInRegion(1), c => c.Id == 6);
		Assert.Single(GameController.Instance.CatController.GetAllActiveCats(), c => c.GetId == 6);
		// After its flight, no creature of level 5 or higher is left on region 0's field.
		GameHost.RunFrames(1.5f);
		Assert.DoesNotContain(GameController.Instance.CatController.GetAllActiveCats(), c => c.GetId >= 5);
	}

	[Fact]
	public void MergeIntoAFullRegionOpensNoRoomAndKeepsThePair()
	{
		// Sixteen level-6 creatures fill region 1, where the merged creature would go.
		StartReturningPlayer(0, () => SaveCreatures(opened: 6, cats: new[] { 5, 5 }.Concat(Enumerable.Repeat(6, 16))));
		var pair = Cats(5);
		Drag(pair[0], pair[1]);
		GameHost.RunFrames(0.5f);
		Assert.NotNull(Popup<NoRoomPopup>());
		// The pair stays on the field and region 1 is not opened.
		Assert.Equal(2, Cats(5).Count);
		Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedRegions);
	}

	[Fact]
	public void ANewKindsPopupShowsTheCountLeftBesideItsRegion()
	{
		StartReturningPlayer(0, () => SaveCreatures(cats: new[] { 0, 0 }));
		var pair = Cats(0);
		Drag(pair[0], pair[1]);
		GameHost.RunFrames(0.5f);
		// After this merge kinds 0 and 1 are opened; the text counts the 5 kinds still needed for
		// the next region.
		Assert.Equal("5 Earth region", Field<Text>(Popup<NewCatPopup>(), "remainCreaturesToUnlockAge").text);
	}

	[Fact]
	public void MergesDropDiamondsByChance()
	{
		// 32 level-24 creatures of region 4 merge 30 times up to level 28, each time with a chance of
		// about a third: no diamond at all has a chance of some millionths.
		StartReturningPlayer(0, () => SaveCreatures(opened: 29, cats: Enumerable.Repeat(24, 32)));
		// Region 4 holds the level-24 creatures (24 / 6 = 4); 1.5 s lets the switch finish.
		GuiController.Instance.MainGameWindow.TryChangeRegion(4);
		GameHost.RunFrames(1.5f);
		ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
		for (int level = 24; level < 28; level++)
			for (var pair = Cats(level); pair.Count >= 2; pair = Cats(level))
			{
				Drag(pair[0], pair[1]);
				// 0.6 s per merge lets it finish before the next pair is taken.
				GameHost.RunFrames(0.6f);
			}
		GameHost.RunFrames(3f);
		// Each level halves the count: 32, 16, 8, 4, then 2 at level 28.
		Assert.Equal(2, Cats(28).Count);
		Assert.True(PlayerData.PlayerResourcesData.Diamonds > diamonds);
	}
}
