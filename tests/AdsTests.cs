/*
 * Checks when interstitials show and what the no-ads purchase sends, reading the ad plugins' show
 * counters and the recorded event lists. The interstitial checks go through OpenAndCloseWiki,
 * which runs a second of frames after opening the wiki popup and after closing it.
 */
using System.Linq;
using Dordevel;
using Dordevel.Purchase;
using UnityEngine;
using UnityEngine.EventSystems;
using Wazzapps;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// Product key of the no-ads offer: it is marked paid before the offer is accepted and looked
	/// for in the purchase events.
	/// </summary>
	private const string NoAdsKey = "com.selrarel.spacecats.offernoads";

	[Fact]
	public void InterstitialsComeAtMostEvery120SecondsUntilNoAdsIsBoughtAndEventsAreSent()
	{
		StartReturningPlayer(0, () =>
		{
			SaveCreatures(6);
			// Six opened creatures and a running day-long offer timer let the offer popup be
			// opened later on.
			TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchaseNoAdsAnd60Diamonds, 86400d);
		});
		Assert.Contains(Amplitude.Instance.Events, e => e.StartsWith("Session_Start"));
		var ads = WazzappsLocator.getPlugin();
		OpenAndCloseWiki();
		Assert.Equal(0, ads.InterstitialsShown);
		// The first visit showed nothing; 120 s later, only one of the next two visits shows an
		// interstitial, since they come less than 120 s apart.
		GameHost.RunFrames(120f);
		OpenAndCloseWiki();
		OpenAndCloseWiki();
		Assert.Equal(1, ads.InterstitialsShown);

		GuiController.Instance.MainGameWindow.TryOpenOfferPopup();
		GameHost.RunFrames(1f);
		Billing.SetPaid(NoAdsKey);
		Popup<OfferPurchasePopup>().PressYes();
		GameHost.RunFrames(1f);
		Assert.True(PlayerData.PlayerResourcesData.NoAds);
		Assert.Contains(DordevelLocator.getPlugin().Events, e => e.StartsWith("inapp_purchased"));
		Assert.Contains(Amplitude.Instance.Events, e => e.StartsWith("Inapp_Bought {type=" + NoAdsKey));
		Assert.Contains(Tenjin.Events, e => e.StartsWith("transaction " + NoAdsKey));
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(120f);
		OpenAndCloseWiki();
		Assert.Equal(1, ads.InterstitialsShown);
	}

	[Fact]
	public void NoInterstitialBeforeSixCreaturesAreOpened()
	{
		// Five opened creatures, one short of the six the ads need.
		StartReturningPlayer(0, () => SaveCreatures(5));
		GameHost.RunFrames(120f);
		OpenAndCloseWiki();
		Assert.Equal(0, WazzappsLocator.getPlugin().InterstitialsShown);
	}

	[Fact]
	public void NoAdsPlayerOpeningANewCreatureSeesNoInterstitial()
	{
		StartReturningPlayer(0, () =>
		{
			SaveCreatures(6);
			PlayerData.PlayerResourcesData.NoAds = true;
			// Two level-5 creatures; merging them opens the seventh kind.
			for (int i = 0; i < 2; i++) PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = 5 });
		});
		GameHost.RunFrames(120f);
		var cats = GameController.Instance.CatController.GetAllActiveCats().ToArray();
		Drag(cats[0], cats[1]);
		GameHost.RunFrames(1f);
		Assert.Equal(7, PlayerData.PlayerProgressData.GetCountOpenedCats());
		Assert.Equal(0, DordevelLocator.getPlugin().InterstitialsShown);
	}

	[Fact]
	public void AttributionServiceConnectsAtStartAndOnResume()
	{
		StartReturningPlayer();
		EngineHost.SendApplicationPause(false);
		// One Connect at start and another when the app resumes from pause.
		Assert.Equal(new[] { "OptOut", "Connect", "Connect" }, Tenjin.Events);
	}

	private static void OpenAndCloseWiki()
	{
		GuiController.Instance.OpenWikiPopup();
		GameHost.RunFrames(1f);
		Popup<WikiPopup>().PressNo();
		GameHost.RunFrames(1f);
	}
}
