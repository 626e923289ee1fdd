/*
 * Plays the first-game tutorial from end to end: open two capsules, merge the two creatures, buy
 * with buy-max, and tap the top creature. The game then unpauses, the save gets a time stamp and
 * capsules start falling.
 */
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
		// The game stays paused while the tutorial waits for the capsules to be opened.
		Assert.True(GameController.Instance.IsGamePaused);
		foreach (var capsule in capsules) capsule.OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

		var cats = Cats();
		// Dragging one creature 0 onto the other merges them, which opens the new-creature popup.
		Drag(cats[0], cats[1]);
		GameHost.RunFrames(1f);
		Assert.NotNull(Popup<NewCatPopup>());
		var buyMax = Field<GameObject>(GuiController.Instance.MainGameWindow.GetShopsButtons, "buyMaxCreatureButton");
		// Buy-max stays hidden while the popup is open and appears once Escape closes it.
		Assert.False(buyMax.activeSelf);
		Input.PressKey(KeyCode.Escape);
		GameHost.RunFrames(1f);
		Assert.Null(Popup<NewCatPopup>());
		Assert.True(buyMax.activeSelf);
		Assert.True(PlayerData.PlayerResourcesData.Coins >= 2000);

		buyMax.GetComponent<BuyMaxCreatureButton>().BuyClicked();
		GameHost.RunFrames(1f);
		// The merged creature plus the one just bought makes two.
		Assert.Equal(2, Cats().Length);

		Assert.True(TutorialController.Instance.IsTutorialActive());
		var top = Cats().OrderByDescending(c => c.GetId).First();
		// Ten taps on the highest-id creature finish the tutorial.
		for (int i = 0; i < 10; i++) top.GetComponent<CatTapDragLogic>().OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		Assert.False(TutorialController.Instance.IsTutorialActive());
		Assert.False(GameController.Instance.IsGamePaused);
		Assert.True(PlayerData.GetSyncTimeOfLastSave > 0);
		// Ten seconds of play let capsules fall once the game is running.
		GameHost.RunFrames(10f);
		Assert.True(PlayerData.PlayerResourcesData.GetCountCapsules > 0);
	}

	private static Cat[] Cats() => GameController.Instance.CatController.GetAllActiveCats().ToArray();
}
