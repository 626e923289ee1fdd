/*
 * Builds popups by type: GetPopupPrefab maps a TypePopup to one serialized prefab, and OpenPopup
 * instantiates it under popupsParent, wires its close event and initializes it. The returned
 * BasePopup belongs to this controller until it closes. ClosedPopupHandler then disposes it and
 * destroys its GameObject, so callers never destroy popups themselves.
 */
using UnityEngine;

public class GuiPopupController : MonoBehaviour
{
	[SerializeField] private RectTransform popupsParent;
	
	[SerializeField] private GameObject noCoinsPopupPrefab;
	[SerializeField] private GameObject noDiamondsPopupPrefab;
	[SerializeField] private GameObject newCatPopupPrefab;
	[SerializeField] private GameObject failRestartGamePopupPrefab;
	[SerializeField] private GameObject successRestartGamePopupPrefab;
	[SerializeField] private GameObject settingsPopupPrefab;
	[SerializeField] private GameObject rateUsPopupPrefab;
	[SerializeField] private GameObject doubleCoinsPopupPrefab;
	[SerializeField] private GameObject wikiPopupPrefab;
	[SerializeField] private GameObject wikiDetailPopupPrefab;
	[SerializeField] private GameObject catsShopPopupPrefab;
	[SerializeField] private GameObject upgradesPopupPrefab;
	[SerializeField] private GameObject noRoomPopupPrefab;
	[SerializeField] private GameObject storePopupPrefab;
	[SerializeField] private GameObject takeDiamondGoodsPopupPrefab;
	[SerializeField] private GameObject noGoodsInformationPopupPrefab;
	[SerializeField] private GameObject offerPurchasePopupPrefab;
	[SerializeField] private GameObject quitPopupPrefab;
	[SerializeField] private GameObject offerContinueX2PopupPrefab;
	[SerializeField] private GameObject offerMultiplyMoneyBoxPopupPrefab;
	[SerializeField] private GameObject getMagnetsForVideoPopupPrefab;
	[SerializeField] private GameObject startCollectPopupPrefab;

	/// <summary>
	/// Each listed enum value has exactly one prefab field; any value not in the switch yields
	/// null, so a new popup type needs both a field and a case here.
	/// </summary>
	private GameObject GetPopupPrefab(TypePopup popup)
	{
		switch (popup)
		{
			case TypePopup.NoCoins:
				return noCoinsPopupPrefab;
			case TypePopup.NoDiamonds:
				return noDiamondsPopupPrefab;
			case TypePopup.NewCat:
				return newCatPopupPrefab;
			case TypePopup.FailRestartGame:
				return failRestartGamePopupPrefab;
			case TypePopup.SuccessRestartGame:
				return successRestartGamePopupPrefab;
			case TypePopup.Settings:
				return settingsPopupPrefab;
			case TypePopup.RateUs:
				return rateUsPopupPrefab;
			case TypePopup.DoubleCoins:
				return doubleCoinsPopupPrefab;
			case TypePopup.Wiki:
				return wikiPopupPrefab;
			case TypePopup.WikiDetail:
				return wikiDetailPopupPrefab;
			case TypePopup.CatsShop:
				return catsShopPopupPrefab;
			case TypePopup.Upgrade:
				return upgradesPopupPrefab;
			case TypePopup.NoRoom:
				return noRoomPopupPrefab;
			case TypePopup.StoreDiamonds:
				return storePopupPrefab;
			case TypePopup.TakeDiamondGoods:
				return takeDiamondGoodsPopupPrefab;
			case TypePopup.NoGoodsInformation:
				return noGoodsInformationPopupPrefab;
			case TypePopup.OfferPurchase:
				return offerPurchasePopupPrefab;
			case TypePopup.Quit:
				return quitPopupPrefab;
			case TypePopup.OfferContinueX2:
				return offerContinueX2PopupPrefab;
			case TypePopup.OfferMultiplyMoneyBox:
				return offerMultiplyMoneyBoxPopupPrefab;
			case TypePopup.GetMagnetsForVideoPopupPrefab:
				return getMagnetsForVideoPopupPrefab;
			case TypePopup.StartCollectPopup:
				return startCollectPopupPrefab;
			default:
				return null;
		}
	}

	public BasePopup OpenPopup(TypePopup popup)
	{
		var popupPrefab = GetPopupPrefab(popup);

		// Parented to popupsParent so every popup shares one canvas layer.
		var newPopup = Instantiate(popupPrefab, popupsParent);
		// Resetting local position and scale centers the popup at unit size, whatever transform
		// the prefab or parent carried.
		newPopup.transform.localPosition = Vector3.zero;
		newPopup.transform.localScale = Vector3.one;

		var popupObject = newPopup.GetComponent<BasePopup>();
		// The handler is attached before Init, so this controller cleans the popup up whenever
		// ClosedEvent fires.
		popupObject.ClosedEvent += ClosedPopupHandler;
		// Init receives the same parent used for instantiation.
		popupObject.Init(popupsParent);

		return popupObject;
	}

	private void ClosedPopupHandler(BasePopup popupObject)
	{
		// Dispose runs while the GameObject still exists; Destroy removes it at the end of the
		// frame.
		popupObject.Dispose();
		
		Destroy(popupObject.gameObject);
	}

	/// <summary>
	/// Exposes the popup container so other code can place objects on the popup layer.
	/// </summary>
	public Transform GetPopupParent => popupsParent.transform;
}
