/*
 * A diamond store popup whose child store items are set up in Init. Its no-ads button row matches
 * the NoAds flag on every physics step. Completed purchases are watched only to log the
 * free-diamond ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreDiamondPopup : FallAnimationPopup {

    [Header("Settings of popup window")]
    [Header("Звуки")]
    [SerializeField] private SoundName fineBuySound;
    [SerializeField] private SoundName badBuySound;
    [SerializeField] private GameObject noAdsBuyButton;
    [SerializeField] private GameObject noAdsUnavailableBuyButton;
    [SerializeField] private GameObject noAdsBoughtButton;
    [SerializeField] private Button noAdsStoreElemButton;

    protected override void Init() {
        base.Init();

        // Every StoreElem under this popup is set up, so items added to the layout need no extra
        // wiring.
        StoreElem[] storeElems = GetComponentsInChildren<StoreElem>();
        foreach(StoreElem storeElem in storeElems) {
            storeElem.SetPrefixMoneyVisual = "+";
            storeElem.Init();
        }
        StoreController.Instance.SetSounds(fineBuySound, badBuySound);
        StoreController.Instance.BuyCompliteEvent += BuyComplite;
        // Called once here so the no-ads buttons are right on the first frame, before any physics
        // step.
        FixedUpdate();
    }

    void BuyComplite(int count, TypeMoney typeMoney, string id) {
        if (id == "Diamond_Free")
        {
            Analitics.AdsShowFreeDiamond();
        }
    }

    void OnDestroy() {
        StoreController.Instance.BuyCompliteEvent -= BuyComplite;
    }

    /// <summary>
    /// Polls the NoAds flag so a no-ads purchase made while the popup is open shows at once.
    /// </summary>
    void FixedUpdate() {
        if (PlayerData.PlayerResourcesData.NoAds)
        {
            noAdsStoreElemButton.enabled = false;
            noAdsBuyButton.SetActive(false);
            noAdsUnavailableBuyButton.SetActive(false);
            noAdsBoughtButton.SetActive(true);
        }
        else
        {
            noAdsStoreElemButton.enabled = true;
            // This branch leaves the buy and unavailable buttons as they are, so their visibility
            // is set elsewhere.
            noAdsBoughtButton.SetActive(false);
        }
    }
}
