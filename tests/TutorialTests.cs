using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TutorialTests : GameTest
{
	[Fact]
	public void FirstPlayTutorialTeachesCapsulesMergeBuyAndTapsThenTheGameStarts()
	{
		StartNewPlayer();
		var capsules = Find<MainGameController>().GetComponentsInChildren<Capsule>();
		Assert.Equal(2, capsules.Length);
		Assert.True(GameController.Instance.IsGamePaused);
		foreach (var capsule in capsules) capsule.OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

		var cats = Cats();
		Drag(cats[0], cats[1]);
		GameHost.RunFrames(1f);
		Assert.NotNull(Popup<NewCatPopup>());
		var buyMax = Field<GameObject>(GuiController.Instance.MainGameWindow.GetShopsButtons, "buyMaxCreatureButton");
		Assert.False(buyMax.activeSelf);
		Input.PressKey(KeyCode.Escape);
		GameHost.RunFrames(1f);
		Assert.Null(Popup<NewCatPopup>());
		Assert.True(buyMax.activeSelf);
		Assert.True(PlayerData.PlayerResourcesData.Coins >= 2000);

		buyMax.GetComponent<BuyMaxCreatureButton>().BuyClicked();
		GameHost.RunFrames(1f);
		Assert.Equal(2, Cats().Length);

		Assert.True(TutorialController.Instance.IsTutorialActive());
		var top = Cats().OrderByDescending(c => c.GetId).First();
		for (int i = 0; i < 10; i++) top.GetComponent<CatTapDragLogic>().OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		Assert.False(TutorialController.Instance.IsTutorialActive());
		Assert.False(GameController.Instance.IsGamePaused);
		Assert.True(PlayerData.GetSyncTimeOfLastSave > 0);
		GameHost.RunFrames(10f);
		Assert.True(PlayerData.PlayerResourcesData.GetCountCapsules > 0);
	}

	/// <summary>A first play: the comic's pages turned, up to the Main scene.</summary>
	internal static void StartNewPlayer()
	{
		GameHost.Start();
		for (int i = 0; i < 100 && Find<ComicsController>() == null; i++) GameHost.RunFrames(0.1f);
		var comics = Find<ComicsController>();
		for (int i = 0; i < comics.Parent.childCount; i++) comics.OnNext();
		GameHost.RunFrames(2f);
	}

	private static Cat[] Cats() => GameController.Instance.CatController.GetAllActiveCats().ToArray();

	private static void Drag(Cat cat, Cat onto)
	{
		var drag = cat.GetComponent<CatTapDragLogic>();
		drag.OnBeginDrag(At(cat));
		drag.OnDrag(At(onto));
		drag.OnEndDrag(At(onto));
	}

	private static PointerEventData At(Cat cat) => new PointerEventData { position = Camera.main.WorldToScreenPoint(cat.transform.position) };
}
