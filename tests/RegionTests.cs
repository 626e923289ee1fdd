/*
 * Checks the region buttons and switching regions, the locked-region popup's count, and the
 * progress data's counts of opened kinds and regions. Kinds open in order, six to a region, so
 * kind n belongs to region n / 6.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RegionTests : GameTest
{
	[Fact]
	public void ButtonsShowTheOpenedRegionsAndChoosingOneShowsItsBackgroundAndCreatures()
	{
		// Seven kinds opened make regions 0 and 1, with two level-0 creatures in region 0 and a
		// level-6 one in region 1.
		StartReturningPlayer(0, () => SaveCreatures(opened: 7, cats: new[] { 0, 0, 6 }));
		var window = GuiController.Instance.MainGameWindow;
		var buttons = window.GetRegionButtonsController.GetRegionButtons();
		// One button for each of the five regions; only the opened ones are active.
		Assert.Equal(new[] { true, true, false, false, false }, buttons.Select(b => b.gameObject.activeSelf));
		window.TryChangeRegion(1);
		// 1.5 s lets the switch and its background change finish.
		GameHost.RunFrames(1.5f);
		Assert.Equal(1, PlayerData.ActualRegion);
		var changer = Field<BackGroundChangerScript>(GuiController.Instance, "backGroundChangerScript");
		Assert.Equal("Background1", Field<Image>(changer, "backGroundAboveImage").sprite.name);
		Assert.Equal(new[] { 6 }, GameController.Instance.CatController.GetAllActiveCats().Select(c => c.GetId));
		// Region 1 has no capsules at this point.
		Assert.Empty(Find<MainGameController>().GetComponentsInChildren<Capsule>());
		window.TryChangeRegion(0);
		GameHost.RunFrames(1.5f);
		Assert.Equal("Background0", Field<Image>(changer, "backGroundAboveImage").sprite.name);
		Assert.Equal(new[] { 0, 0 }, GameController.Instance.CatController.GetAllActiveCats().Select(c => c.GetId));
		// The first visit to region 1 filled region 0 up to 15: its 2 creatures and 13 capsules.
		Assert.Equal(13, Find<MainGameController>().GetComponentsInChildren<Capsule>().Length);
	}

	[Fact]
	public void LockedRegionPopupShowsTheCreaturesLeftToOpenTheNextRegion()
	{
		// Two of region 1's six creatures opened: four more and the first of region 2 are left.
		StartReturningPlayer(0, () => SaveCreatures(opened: 8));
		// Nothing in the game opens this popup (RegionButtonsController.ShowLockButton always hides the lock
		// button): it is made here as a scene would hold it.
		var go = new GameObject("LockedRegionPopup");
		go.SetActive(false);
		var popup = go.AddComponent<LockedRegionPopup>();
		// The object stays inactive until its references are filled and its number sprites set.
		EngineHost.FillReferences(go, GameHost.PrefabFor);
		typeof(LockedRegionPopup).GetField("numbers", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(popup, Enumerable.Range(1, 6).Select(i => Sprite.Placeholder(i.ToString())).ToArray());
		popup.Init((RectTransform)GuiController.Instance.GetPopupController.GetPopupParent);
		Assert.Equal("5", Field<Image>(popup, "numberImage").sprite.name);
	}

	[Fact]
	public void OpenedCreaturesAndRegionsCountUpAsKindsOpen()
	{
		// Runs on PlayerData alone, without starting the game.
		PlayerData.Init();
		var p = PlayerData.PlayerProgressData;
		int raised = 0;
		p.OpenedNewCatEvent += () => raised++;
		// Kind 0 is opened from the start.
		Assert.True(p.IsCatOpened(0, 0));
		Assert.False(p.IsCatOpened(1, 0));
		for (int i = 1; i < 6; i++) p.AddNewCatInRegion(0);
		Assert.True(p.IsCatOpened(5, 0));
		Assert.False(p.IsRegionOpened(1));
		Assert.False(p.IsCatOpened(6, 1));
		p.AddNewCatInRegion(1);
		Assert.True(p.IsRegionOpened(1));
		Assert.True(p.IsCatOpened(6, 1));
		Assert.False(p.IsCatOpened(7, 1));
		Assert.Equal(new[] { 6, 1, 0 }, new[] { 0, 1, 2 }.Select(p.GetCountOpenedCatsInRegion));
		Assert.Equal(7, p.GetCountOpenedCats());
		Assert.Equal(2, p.GetCountOpenedRegions);
		// Once for each of the six kinds added.
		Assert.Equal(6, raised);
	}
}
