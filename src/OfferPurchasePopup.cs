/*
 * A limited-time purchase offer popup that shows a countdown tied to a shared offer timer. Awake
 * hooks the store's purchase event and the time controller's update event. The countdown text
 * refreshes on every update until the timer finishes or shows more than 24 hours, and then the
 * offer is stopped. Closing before the timer ends flies the popup toward the main window's offer
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OfferPurchasePopup : ScaleGrowUpAnimationPopup {
    [SerializeField] private Text timerText;
    [SerializeField] private StoreElem offerPurchasesElem;
    [SerializeField] private GameObject tipSale;

    private TimerObject timerOffer;

    [Header("Звуки")]
    [SerializeField] private SoundName fineBuySound;
    [SerializeField] private SoundName badBuySound;

    private void Awake() {
        AnimTimeDisappear = 0.4f;
        offerPurchasesElem.Init();
        // The handler is static and outlives the popup, so removing it before adding it keeps one
        // registration however often the popup opens.
        StoreController.Instance.BuyCompliteEvent -= BuyCompliteHandler;
        StoreController.Instance.BuyCompliteEvent += BuyCompliteHandler;
        StoreController.Instance.SetSounds(fineBuySound, badBuySound);
        TimeController.Instance.OnUpdateEvent += OnUpdateTimeControllerHandler;
        timerOffer = OfferPurchasesController.GetOfferTimer();
        Analitics.OfferPurchasePopupOpened();
    }

    void OnUpdateTimeControllerHandler() {
        TimeSpan timeView = TimeController.Instance.GetTimeLeft(timerOffer, TimeController.Instance.GetCurrentTime());
        // Hours use TotalHours, so 26 hours 5 minutes shows 26 in the hours field, not 2.
        timerText.text = GameHelper.GetTimeStringLikeClockWithTranslate((int)timeView.TotalHours, timeView.Minutes, timeView.Seconds);
        // A remaining time above 24 hours is treated as invalid: the timer is destroyed and the
        // offer stopped.
        if(timeView.TotalHours > 24) {
            TimeController.Instance.DestroyTimer(timerOffer);
            TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
            OfferPurchasesController.StopOfferPurchase();
        }
        if (!timerOffer.IsDone) {
            return;
        }
        TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
        OfferPurchasesController.StopOfferPurchase();
    }

    protected override void OnOpenWindowComplete() {
        base.OnOpenWindowComplete();
        // The offer timer runs only once the open animation has finished.
        timerOffer.SetPause(false, TimeController.Instance.GetCurrentTime());
    }

    protected override void OnPressYes() {
        // StoreElem.IsPurchaseProcess is static, so a purchase still running anywhere blocks this
        // one.
        if (StoreElem.IsPurchaseProcess) {
            return;
        }
        offerPurchasesElem.TryBuy();
    }

    /// <summary>
    /// Purchases with other ids leave the handler subscribed. The matching id grants NoAds, ends
    /// the offer and unsubscribes.
    /// </summary>
    static void BuyCompliteHandler(int count, TypeMoney typeMoney, string id) {
        if(id == "com.selrarel.spacecats.offernoads") {
            StoreController.Instance.BuyCompliteEvent -= BuyCompliteHandler;
            PlayerData.PlayerResourcesData.NoAds = true;
            OfferPurchasesController.StopOfferPurchase();
        }
    }

    public override void Close() {
        // While the offer still runs, the popup moves toward the offer button's screen position as
        // the base close scales it down, and the button is made visible as the target.
        if (!timerOffer.IsDone) {
            tipSale.SetActive(false);
            GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(true);
            Vector3 pos = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetOfferPurchaseButtonPosition);
            PopupWindowRectTransform.DOMove(pos, AnimTimeDisappear).SetEase(EasyClose);
        }
        // The handler must come off before closing, or updates would keep writing to this popup's
        // text.
        TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
        base.Close();
    }
}
