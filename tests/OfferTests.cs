/*
 * Checks the day-long no-ads offer: when it starts, its tab while it runs, what buying it grants,
 * and that kinds opened behind another popup start it only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Dordevel.Purchase;
using Xunit;

public class OfferTests : GameTest
{
	private static bool TabShown()
	{
		// The tab counts as shown while its canvas group takes clicks.
		return Field<TabButtonSpript>(GuiController.Instance.MainGameWindow, "offerPurchaseTab").GetComponent<CanvasGroup>().blocksRaycasts;
	}

	[Fact]
	public void AMergeWithSixCreaturesOpenedStartsTheDayLongOfferWhoseTabStaysUntilItEnds()
	{
		StartReturningPlayer(0, () =>
		{
			// With kind 0, five more make six opened kinds in region 0; the merge of the two
			// level-0 creatures then starts the offer.
			for (int i = 0; i < 5; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(0);
			for (int i = 0; i < 2; i++) PlayerData.PlayerResourcesData.AddNewCat(new CatItem());
		});
		Assert.False(TabShown());
		var cats = GameController.Instance.CatController.GetAllActiveCats();
		Drag(cats[0], cats[1]);
		// Four seconds let the merge finish and the offer popup open.
		GameHost.RunFrames(4f);

		var popup = Popup<OfferPurchasePopup>();
		// The 24-hour timer shows 23 hours and some minutes.
		Assert.StartsWith("23", Field<UnityEngine.UI.Text>(popup, "timerText").text);
		popup.PressNo();
		GameHost.RunFrames(1f);
		Assert.True(TabShown());

		// Moves the clock a whole day on, past the offer's end.
		TimeController.Instance.HardSetSyncTime(TimeController.Instance.GetCurrentTime() + 86400);
		GuiController.Instance.MainGameWindow.TryOpenOfferPopup();
		GameHost.RunFrames(1f);
		Assert.True(OfferPurchasesController.GetOfferTimer().IsDone);
		Assert.False(TabShown());
	}

	[Fact]
	public void BuyingTheOfferRemovesAdsGivesSixtyDiamondsAndEndsIt()
	{
		StartReturningPlayer(0, () =>
		{
			// Starts the offer in the save, so its tab is shown at launch.
			TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchaseNoAdsAnd60Diamonds, 86400);
			PlayerData.PlayerResourcesData.AddMoney(100, TypeMoney.Diamond);
		});
		Assert.True(TabShown());
		ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;
		GuiController.Instance.MainGameWindow.TryOpenOfferPopup();
		GameHost.RunFrames(1f);
		Billing.SetPaid("com.selrarel.spacecats.offernoads");
		Popup<OfferPurchasePopup>().PressYes();
		GameHost.RunFrames(1f);
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(1f);
		Assert.True(PlayerData.PlayerResourcesData.NoAds);
		Assert.True(OfferPurchasesController.GetOfferTimer().IsDone);
		Assert.False(TabShown());
		Assert.Equal(diamonds + 60, PlayerData.PlayerResourcesData.Diamonds);
	}

	[Fact]
	public void KindsOpenedBehindAPopupStartTheOfferOnceWhenItCloses()
	{
		StartReturningPlayer(0, () => SaveCreatures(opened: 6));
		GuiController.Instance.OpenSettingsPopup();
		GameHost.RunFrames(1f);
		// Three kinds are opened in region 1 while the settings popup covers the field.
		for (int i = 0; i < 3; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(1);
		Popup<SettingsPopup>().PressNo();
		GameHost.RunFrames(2f);
		Popup<OfferPurchasePopup>().PressNo();
		GameHost.RunFrames(3f);
		// Closing the offer popup does not bring it back.
		Assert.Null(Popup<OfferPurchasePopup>());
	}
}
