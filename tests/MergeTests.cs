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
		StartReturningPlayer(0, () => Moves.Save(opened: 6, cats: new[] { 5, 5 }));
		var pair = Moves.Cats(5);
		Moves.Drag(pair[0], pair[1]);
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
		StartReturningPlayer(0, () => Moves.Save(opened: 6, cats: new[] { 5, 5 }.Concat(Enumerable.Repeat(6, 16))));
		var pair = Moves.Cats(5);
		Moves.Drag(pair[0], pair[1]);
		GameHost.RunFrames(0.5f);
		Assert.NotNull(Popup<NoRoomPopup>());
		Assert.Equal(2, Moves.Cats(5).Count);
		Assert.Equal(1, PlayerData.PlayerProgressData.GetCountOpenedRegions);
	}
}

/// <summary>The player's part on the field, as GameHost.Act plays it, and the saves the tests start from.</summary>
internal static class Moves
{
	/// <summary>The save's progress (creatures opened in region 0, then region 1) and its creatures by level.</summary>
	public static void Save(int opened = 1, IEnumerable<int> cats = null)
	{
		for (int i = 1; i < opened; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(i / 6);
		foreach (int id in cats ?? Enumerable.Empty<int>())
			PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = id, IdRegion = id / 6 });
	}

	public static List<Cat> Cats(int level) =>
		GameController.Instance.CatController.GetAllActiveCats().Where(c => !c.IsMergingCat && c.GetId == level).ToList();

	public static PointerEventData At(Component c) =>
		new PointerEventData { position = Camera.main.WorldToScreenPoint(c.transform.position) };

	public static void Drag(Cat cat, Cat onto)
	{
		var drag = cat.GetComponent<CatTapDragLogic>();
		drag.OnBeginDrag(At(cat));
		drag.OnDrag(At(onto));
		drag.OnEndDrag(At(onto));
	}

	public static void Tap(Cat cat) => cat.GetComponent<CatTapDragLogic>().OnPointerClick(new PointerEventData());
}
