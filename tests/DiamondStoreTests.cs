using System.Linq;
using Dordevel.Purchase;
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

		elems["diamonds50"].TryBuy();
		GameHost.RunFrames(1f);
		Assert.Equal(diamonds, PlayerData.PlayerResourcesData.Diamonds);
		Assert.Null(Popup<TakeDiamondGoodsPopup>());

		elems["Diamond_Free"].TryBuy();
		GameHost.RunFrames(1f);
		Assert.Equal(diamonds + 1, PlayerData.PlayerResourcesData.Diamonds);
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(1f);

		Billing.SetPaid("com.selrarel.spacecats.diamonds150");
		elems["diamonds150"].TryBuy();
		GameHost.RunFrames(1f);
		Popup<TakeDiamondGoodsPopup>().PressYes();
		GameHost.RunFrames(1f);
		Assert.Equal(diamonds + 151, PlayerData.PlayerResourcesData.Diamonds);
	}
}
