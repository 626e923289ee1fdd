using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MergeTests : GameTest
{
	[Fact]
	public void TwoOfALevelDraggedTogetherBecomeTheNextAndANewKindOpensItsRegion()
	{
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
		GameHost.RunFrames(1.5f);
		Assert.DoesNotContain(GameController.Instance.CatController.GetAllActiveCats(), c => c.GetId >= 5);
	}

	[Fact]
	public void MergeIntoAFullRegionOpensNoRoomAndKeepsThePair()
	{
		StartReturningPlayer(0, () => SaveCreatures(opened: 6, cats: new[] { 5, 5 }.Concat(Enumerable.Repeat(6, 16))));
		var pair = Cats(5);
		Drag(pair[0], pair[1]);
		GameHost.RunFrames(0.5f);
		Assert.NotNull(Popup<NoRoomPopup>());
		Assert.Equal(2, Cats(5).Count);
		Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedRegions);
	}
}
