/*
 * Checks the capsule timer: a capsule falls every ten seconds while the field has room for 16, and
 * opening one by tap or by starting a drag turns it into a level-0 creature.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CapsuleTests : GameTest
{
	[Fact]
	public void CapsuleFallsEveryTenSecondsUntilSixteenAndOpensIntoALevelZeroCreature()
	{
		// A save stamped before 1970 counts as a first session: no offline capsules. 14 creatures leave
		// room for two.
		StartReturningPlayer(1e10, () => SaveCreatures(cats: Enumerable.Repeat(0, 14)));
		var r = PlayerData.PlayerResourcesData;
		var progress = GuiController.Instance.MainGameWindow.GetCapsuleProgress;
		// Reads the seconds left from the capsule button's timer text.
		int SecondsShown() => int.Parse(Field<Text>(progress, "timerText").text);
		// One capsule already waits at start, so 15 of the 16 places are taken.
		Assert.Equal(1, r.GetCountCapsules);
		int shown = SecondsShown();
		GameHost.RunFrames(8f);
		Assert.Equal(shown - 8, SecondsShown());
		Assert.Equal(1, r.GetCountCapsules);
		GameHost.RunFrames(2f);
		Assert.Equal(2, r.GetCountCapsules);
		GameHost.RunFrames(10f);
		// The field is full, so no third capsule comes and the timer is hidden.
		Assert.Equal(2, r.GetCountCapsules);
		Assert.False(Field<GameObject>(progress, "timerGameObject").activeSelf);
		var capsules = Find<MainGameController>().GetComponentsInChildren<Capsule>();
		Assert.Equal(2, capsules.Length);
		capsules[0].OnPointerClick(new PointerEventData());
		capsules[1].OnBeginDrag(new PointerEventData());
		GameHost.RunFrames(0.5f);
		Assert.Equal(0, r.GetCountCapsules);
		Assert.Equal(16, r.GetCountCatsById(0));
		Assert.Equal(16, Cats(0).Count);
		Assert.Empty(Find<MainGameController>().GetComponentsInChildren<Capsule>());
	}
}
