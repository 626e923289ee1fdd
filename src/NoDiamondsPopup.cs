/*
 * A popup offered when the player runs out of diamonds, with a one-time first offer and a fallback
 * offer. Init wires each store slot to its goods key and subscribes to the store's
 * purchase-complete event. Any completed purchase then closes the popup. The static flag chooses
 * which offer panel shows and is kept for the whole session. OnDestroy removes the event handler
 * so the store controller does not call into a destroyed popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoDiamondsPopup : ScaleGrowUpAnimationPopup {

    public static bool IsFirstOfferUsed;

    [SerializeField] private GameObject theFirstOffer;
    [SerializeField] private GameObject theAnotherOffer;

    [SerializeField] private StoreGoodsKey[] GoodsKeys = new StoreGoodsKey[4];
    [SerializeField] private StoreElem[] StoreElems = new StoreElem[4];

    protected override void Init() {
        base.Init();
        // Slot i takes GoodsKeys[i], so GoodsKeys must have at least as many entries as
        // StoreElems. When PlayerData.Root is set, the slots are configured but all hidden.
        for(int i = 0; i < StoreElems.Length; i++) {
            StoreElems[i].CanTakeFreeDiamond = true;
            StoreElems[i].SetStoreGoodsKey = GoodsKeys[i];
            StoreElems[i].SetPrefixMoneyVisual = "+";
            StoreElems[i].Init();
            StoreElems[i].RefreshImage();
            if (PlayerData.Root)
                StoreElems[i].gameObject.SetActive(false);
        }

        theFirstOffer.SetActive(!IsFirstOfferUsed);
        theAnotherOffer.SetActive(IsFirstOfferUsed);
        if(!IsFirstOfferUsed) {
            Analitics.ShowNoDiamondFirst();
        } else {
            Analitics.ShowNoDiamondSecond();
        }

        if (DordevelLocator.getPlugin().IsRewardedVideoLoaded) {
            Analitics.AdsRequestNoCrystals();
        }

        StoreController.Instance.BuyCompliteEvent += BuyComplite;
    }

    /// <summary>
    /// Every completed purchase closes the popup, whatever its id. The free-diamond id only adds
    /// the ad analytics call.
    /// </summary>
    void BuyComplite(int count, TypeMoney typeMoney, string id) {
        if (id == "Diamond_Free")
        {
            Analitics.AdsShowNoCrystals();
        }
        // The first offer counts as used only outside the Root state, so under Root the first
        // offer keeps showing.
        if (!PlayerData.Root) {
            IsFirstOfferUsed = true;
        }
        Close();
    }

    void OnDestroy() {
        StoreController.Instance.BuyCompliteEvent -= BuyComplite;
    }
}
