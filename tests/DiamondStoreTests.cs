/*
 * Checks the diamond store's listed packs and what each kind of purchase grants. It also checks
 * that the store still initializes when its sheet cannot be downloaded, and that a repeating
 * diamond shine stops once its object is hidden.
 */
using System.Linq;
using System.Reflection;
using Dordevel.Purchase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiamondStoreTests : GameTest
{
	[Fact]
	public void PacksAreListedUnpaidGrantsNothingAdAndPaidPurchasesGrantWithTheTakeGoodsPopup()
	{
		StartReturningPlayer();
		GuiController.Instance.OpenStoreDiamond();
		GameHost.RunFrames(1f);
		var elems = Popup<StoreDiamondPopup>().GetComponentsInChildren<StoreElem>()
			.ToDictionary(e => Field<StoreGoodsKey>(e, "keyOfGoods").Key.Replace("com.selrarel.spacecats.", ""));
		Assert.Equal("150 crystals", Field<Text>(elems["diamonds150"], "title").text);
		Assert.Equal("1.99 USD", Field<Text>(elems["diamonds150"], "price").text);
		ulong diamonds = PlayerData.PlayerResourcesData.Diamonds;

		// Not marked paid, so the purchase grants nothing and opens no popup.
		elems["diamonds50"].TryBuy();
		GameHost.RunFrames(1f);
		Assert.Equal(diamonds, PlayerData.PlayerResourcesData.Diamonds);
		Assert.Null(Popup<TakeDiamondGoodsPopup>());

		elems["Diamond_Free"].TryBuy();
		GameHost.RunFrames(1f);
		// The ad pack grants its single diamond before its take-goods popup is confirmed.
		Assert.Equal(diamonds + 1, PlayerData.PlayerResourcesData.Diamonds);
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(1f);

		Billing.SetPaid("com.selrarel.spacecats.diamonds150");
		elems["diamonds150"].TryBuy();
		GameHost.RunFrames(1f);
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(1f);
		// 151 is the free pack's 1 plus the paid pack's 150.
		Assert.Equal(diamonds + 151, PlayerData.PlayerResourcesData.Diamonds);
	}

	[Fact]
	public void StoreStartsWhenTheSheetCannotBeDownloaded()
	{
		string map = System.Environment.GetEnvironmentVariable("WWW_URL_MAP");
		// Points the sheet's address prefix at a folder under the temp path that is never created.
		// The old value is put back in finally, so later tests download as before.
		System.Environment.SetEnvironmentVariable("WWW_URL_MAP", "https://sheets.example/=" + System.IO.Path.GetTempPath() + "no-sheet/");
		try
		{
			StartReturningPlayer();
			Assert.True(StoreController.Instance.IsInitialized());
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("WWW_URL_MAP", map);
		}
	}

	[Fact]
	public void RepeatingDiamondShineStopsWhenItsObjectIsHidden()
	{
		// A repeating shine as a scene holds it: 0.2 s apart, 0.6 s long.
		var go = new GameObject("Shine");
		// The object stays inactive until its references and fields are set, so the script starts
		// with these values.
		go.SetActive(false);
		var shine = go.AddComponent<DiamondShineScript>();
		EngineHost.FillReferences(go, GameHost.PrefabFor);
		foreach (var (name, value) in new[] { ("delayTime", 0.2f), ("animationTime", 0.6f) })
			typeof(DiamondShineScript).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(shine, value);
		go.SetActive(true);
		GameHost.RunFrames(0.1f);
		go.SetActive(false);
		// Twenty 0.1 s steps cover 2 s, more than two cycles of 0.2 s delay plus 0.6 s animation.
		for (int i = 0; i < 20; i++)
		{
			GameHost.RunFrames(0.1f);
			Assert.Equal(Vector3.zero, Field<Transform>(shine, "myTransform").localScale);
		}
	}
}
