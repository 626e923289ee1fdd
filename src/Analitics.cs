using Dordevel;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analitics.
/// </summary>
public static class Analitics
{
	/// <summary>
	/// Sets the main users properties.
	/// </summary>
	static void SetMainUsersProperties()
	{
		Dictionary<string, object> eventProperties = new Dictionary<string, object>();
		eventProperties.Add("money_amount", PlayerData.PlayerResourcesData.Coins);
		eventProperties.Add("crystalls_amount", PlayerData.PlayerResourcesData.Diamonds);
		eventProperties.Add("money_per_second", PlayerData.PlayerResourcesData.CoinsPerSecond);
		eventProperties.Add("clicks_completed", PlayerData.PlayerStatisticData.CountGlobalTappedCats);
		eventProperties.Add("creatures_purchased", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtCatsForCoins);
		eventProperties.Add("creatures_purchased_ch", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtCatsForDiamonds);
		eventProperties.Add("upgrades_purchased", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtImprovements);
		eventProperties.Add("merges_hand_completed", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfHandMerges);
		eventProperties.Add("merges_magnet_completed", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges);
		eventProperties.Add("collection_button_clicked", PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfOpenedWikiPopup);
		eventProperties.Add("piggybank_clicked", PlayerData.PlayerStatisticData.PlayerStatisticData.PiggybankClicked);
		eventProperties.Add("paying_user", PlayerData.PlayerStatisticData.PlayerStatisticData.IsUserPaing);

		eventProperties.Add("cps_low", PlayerData.PlayerStatisticData.PlayerStatisticData.LowCPSMerged);

		Amplitude.Instance.setUserProperties(eventProperties);
	}

	/// <summary>
	/// Gets the new clear dictionary.
	/// </summary>
	/// <returns>The new clear dictionary.</returns>
	static Dictionary<string, object> GetNewClearDictionary()
	{
		return new Dictionary<string, object>();
	}

	/// <summary>
	/// Sets the traffic parametr.
	/// </summary>
	public static void SetTrafficParametr()
	{
	}

	/// <summary>
	/// Sessions the start.
	/// </summary>
	public static void SessionStart()
	{
		// When analytics is off, nothing is sent, not even the user properties.
		if(!PlayerData.IsAnaliticsAvailable){
			return;
		}

		SetMainUsersProperties();
		Dictionary<string, object> eventProperties = GetNewClearDictionary();
		eventProperties.Add("count", PlayerData.PlayerStatisticData.GetNowSession());
		// The source is "notification" or "launcher", depending on how the app was opened.
		eventProperties.Add("source", LocalNotification.IsLaunchedFromNotification() ? "notification" : "launcher");
		Amplitude.Instance.logEvent("Session_Start", eventProperties);
	}

	/// <summary>
	/// Creatures the was opened.
	/// </summary>
	/// <param name="idCat">Identifier cat.</param>
	public static void CatWasOpened(int idCat)
	{
		var newDict = GetNewClearDictionary();
		newDict.Add("num", idCat);
		if(!PlayerData.IsAnaliticsAvailable){
			return;
		}
		SetMainUsersProperties();
		Amplitude.Instance.logEvent("Creature_Open", newDict);
	}

	/// <summary>
	/// Purchases the is bought.
	/// </summary>
	/// <param name="idPurchase">Identifier purchase.</param>
	/// <param name="receipt">Receipt.</param>
	/// <param name="priceInfo">Price info.</param>
	public static void PurchaseIsBought(string idPurchase, string receipt, string priceInfo)
	{
		// The purchase is sent to the plugin before the analytics check, so it is reported even
		// when Amplitude is off.
		DordevelLocator.getPlugin().SendEvent("inapp_purchased", receipt, priceInfo);

		if(!PlayerData.IsAnaliticsAvailable){
			return;
		}
		// User properties are refreshed before each event, so the event carries the current
		// balances.
		SetMainUsersProperties();

		var eventProperties = GetNewClearDictionary();
		eventProperties.Add("type", idPurchase);
		Amplitude.Instance.logEvent("Inapp_Bought", eventProperties);
	}

	/// <summary>
	/// Purchases the restored.
	/// </summary>
	/// <param name="idPurchase">Identifier purchase.</param>
	/// <param name="receipt">Receipt.</param>
	public static void PurchaseRestored(string idPurchase, string receipt)
	{
		// Restores and failures go only to the plugin, never to Amplitude.
		DordevelLocator.getPlugin().SendEvent("inapp_restored", receipt);
	}

	/// <summary>
	/// Purchases the failed.
	/// </summary>
	/// <param name="idPurchase">Identifier purchase.</param>
	/// <param name="receipt">Receipt.</param>
	public static void PurchaseFailed(string idPurchase, string receipt)
	{
		DordevelLocator.getPlugin().SendEvent("inapp_purchase_failed", receipt);
	}

	/// <summary>
	/// Adses the request double coins.
	/// </summary>
	/// <param name="bonus">Bonus.</param>
	public static void AdsRequestDoubleCoins(int bonus)
	{
	}

	/// <summary>
	/// Adses the request x2.
	/// </summary>
	/// <param name="countOfMoney">Count of money.</param>
	public static void AdsRequestX2(double countOfMoney)
	{
	}

	/// <summary>
	/// Adses the request no crystals.
	/// </summary>
	public static void AdsRequestNoCrystals()
	{
	}

	/// <summary>
	/// Adses the request free diamond.
	/// </summary>
	public static void AdsRequestFreeDiamond()
	{
	}

	/// <summary>
	/// Adses the request free cat.
	/// </summary>
	/// <param name="levelCat">Level cat.</param>
	public static void AdsRequestFreeCat(int levelCat)
	{
	}

	/// <summary>
	/// Adses the show double coins.
	/// </summary>
	/// <param name="bonus">Bonus.</param>
	public static void AdsShowDoubleCoins(int bonus)
	{
	}

	/// <summary>
	/// Adses the show x2.
	/// </summary>
	/// <param name="countOfMoney">Count of money.</param>
	public static void AdsShowX2(double countOfMoney)
	{
	}

	/// <summary>
	/// Adses the show free diamond.
	/// </summary>
	public static void AdsShowFreeDiamond()
	{
	}

	/// <summary>
	/// Adses the show free cat.
	/// </summary>
	/// <param name="levelCat">Level cat.</param>
	public static void AdsShowFreeCat(int levelCat)
	{
	}

	/// <summary>
	/// Adses the show no crystals.
	/// </summary>
	public static void AdsShowNoCrystals()
	{
	}

	/// <summary>
	/// Hats the shop popup opened.
	/// </summary>
	public static void HatShopPopupOpened()
	{
	}
	
	/// <summary>
	/// Hats the shop try buy.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="idCat">Identifier cat.</param>
	/// <param name="idHat">Identifier hat.</param>
	public static void HatShopTryBuy(string result, int idCat, int idHat)
	{
	}
	
	/// <summary>
	/// Innapps the window open.
	/// </summary>
	public static void InnappWindowOpen()
	{
	}
	
	/// <summary>
	/// Indicators the is used.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="status">If set to <c>true</c> status.</param>
	public static void IndicatorIsUsed(string name, bool status)
	{
	}
	
	/// <summary>
	/// Offers the purchase popup opened.
	/// </summary>
	public static void OfferPurchasePopupOpened()
	{
	}
	
	/// <summary>
	/// Rateds the us.
	/// </summary>
	/// <param name="isRated">If set to <c>true</c> is rated.</param>
	public static void RatedUs(bool isRated)
	{
	}

	/// <summary>
	/// Regions the was opened.
	/// </summary>
	/// <param name="region">Region.</param>
	public static void RegionWasOpened(int region)
	{
	}

	/// <summary>
	/// Tries the buy cat.
	/// </summary>
	/// <param name="typeMoney">Type money.</param>
	/// <param name="type">Type.</param>
	/// <param name="count">Count.</param>
	/// <param name="result">Result.</param>
	public static void TryBuyCat(TypeMoney typeMoney, int type, int count, bool result)
	{
	}

	/// <summary>
	/// Tries the buy innapp diamonds.
	/// </summary>
	/// <param name="idProduct">Identifier product.</param>
	/// <param name="count">Count.</param>
	/// <param name="result">Result.</param>
	public static void TryBuyInappDiamonds(string idProduct, int count, bool result)
	{
	}

	/// <summary>
	/// Tries the buy improvement.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="level">Level.</param>
	/// <param name="result">Result.</param>
	public static void TryBuyImprovement(string type, int level, bool result)
	{
	}

	/// <summary>
	/// Tutorial the scenario passed.
	/// </summary>
	/// <param name="scenario">Scenario.</param>
	public static void TutorialScenarioPassed(TypeTutorialScenario scenario)
	{
	}

	/// <summary>
	/// Worlds the button pressed.
	/// </summary>
	/// <param name="num">Number.</param>
	public static void WorldButtonPressed(int num)
	{
	}

	/// <summary>
	/// Appearances the tutor important button.
	/// </summary>
	/// <param name="nameEvent">Name event.</param>
	public static void AppearanceTutorImportantButton(string nameEvent)
	{
	}

	/// <summary>
	/// Firsts the region is full notify.
	/// </summary>
	public static void TheFirstRegionIsFullNotify()
	{
	}

	/// <summary>
	/// Shows the non diamond first.
	/// </summary>
	public static void ShowNoDiamondFirst()
	{
	}

	/// <summary>
	/// Shows the non diamond second.
	/// </summary>
	public static void ShowNoDiamondSecond()
	{
	}

	/// <summary>
	/// X2s the CPS is got.
	/// </summary>
	/// <param name="step">Step.</param>
	public static void X2EffectIsGot(int step)
	{
	}

	/// <summary>
	/// Globals the taping.
	/// </summary>
	/// <param name="num">Number.</param>
	public static void GlobalTaping(int num)
	{
	}

	/// <summary>
	/// Starts the tutorial x2 CPS effect.
	/// </summary>
	public static void StartTutorialX2Effect()
	{
	}

	/// <summary>
	/// Opens the cats popup.
	/// </summary>
	public static void OpenWikiPopup()
	{
	}
	
	/// <summary>
	/// Showeds the interstitional.
	/// </summary>
	public static void ShowedInterstitional()
	{
	}


	/// <summary>
	/// Shares the button is showed.
	/// </summary>
	public static void ShareButtonIsShowed()
	{
	}
	
	/// <summary>
	/// Presses the share in popup.
	/// </summary>
	public static void PressShareInPopup()
	{
	}
	
	/// <summary>
	/// Presses the close share in popup.
	/// </summary>
	public static void PressCloseShareInPopup()
	{
	}
	
	/// <summary>
	/// Starts the sharing.
	/// </summary>
	public static void StartSharing()
	{
	}
}
