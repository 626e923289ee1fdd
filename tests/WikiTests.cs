/*
 * Checks the wiki. The list shows every creature slot and the count opened, and choosing a
 * creature opens a detail popup. The detail popup steps between creatures, shows "???" for one not
 * yet opened, and marks each opened creature it shows as seen; closing it returns to the list.
 */
using Dordevel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WikiTests : GameTest
{
	[Fact]
	public void WikiListsOpenedCreaturesAndItsDetailStepsThroughThemMarkingThemSeen()
	{
		StartReturningPlayer(0, () =>
		{
			// Two more creatures open in region 0, giving three in all.
			for (int i = 1; i < 3; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(0);
		});
		Assert.True(PlayerData.PlayerProgressData.AreThereAnyNotShowedTypeCatInWiki());
		GuiController.Instance.OpenWikiPopup();
		GameHost.RunFrames(1f);
		var wiki = Popup<WikiPopup>();
		var buttons = wiki.GetComponentsInChildren<WikiCatButtonScript>();
		Assert.Equal(30, buttons.Length);
		// All 30 creature slots are listed, and 3 of them are opened.
		Assert.Equal("Opened 3/30", Field<Text>(wiki, "openText").text);

		buttons[0].OnPointerClick(new PointerEventData());
		GameHost.RunFrames(1f);
		// The detail popup replaces the list rather than opening on top of it.
		Assert.Null(Popup<WikiPopup>());
		var detail = Popup<WikiDetailPopup>();
		Assert.True(PlayerData.PlayerProgressData.IsCatShowedInWiki(0));
		// The left button is hidden on the first creature.
		Assert.False(Field<GameObject>(detail, "leftButton").activeSelf);
		detail.NextCat();
		detail.NextCat();
		Assert.Equal(Localizator.Translate("Universe0_Name2"), Field<Text>(detail, "nameText").text);
		detail.NextCat();
		// Creature 3 is not opened, so its name shows as "???".
		Assert.Equal("???", Field<Text>(detail, "nameText").text);
		detail.PrevCat();
		Assert.Equal(Localizator.Translate("Universe0_Name2"), Field<Text>(detail, "nameText").text);
		// Creatures 0 to 2 have each been shown, so none is left unseen.
		Assert.False(PlayerData.PlayerProgressData.AreThereAnyNotShowedTypeCatInWiki());

		detail.PressNo();
		GameHost.RunFrames(1f);
		Assert.NotNull(Popup<WikiPopup>());
	}
}
