/*
 * A popup that hands the player collected coins. The player either takes them as they are or
 * watches a rewarded video for double. The video button stays grey with a loader until an ad is
 * ready. A coroutine polls for the ad so the button turns on once it loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartCollectPopup : FallAnimationPopup {

    [Header("Settings of popup window")]
    [SerializeField] private GameObject loader;
    [SerializeField] private Button videoButton;
    [SerializeField] private Text coinText;
    [SerializeField] private Image videoButtonImage;
    [SerializeField] private Sprite videoButtonGreen;
    [SerializeField] private Sprite videoButtonGray;

    /// <summary>
    /// Stays 0 unless SetCoins is called, so the No path would add nothing.
    /// </summary>
    double coins;

    bool IsAdsLoaded {
        get {
            return Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;
        }
    }

    protected override void Init() {
        base.Init();
        videoButton.gameObject.SetActive(true);
        // When an ad is already loaded, the button keeps its current state and the coroutine sets
        // the green sprite.
        if (IsAdsLoaded)
            return;
        loader.SetActive(true);
        videoButtonImage.sprite = videoButtonGray;
        videoButton.interactable = false;
    }

    void Start() {
        StartCoroutine(AdsDebug());
    }

    public void SetCoins(double coins) {
        this.coins = coins;
        coinText.text = GameHelper.FormatPrice(this.coins, true);
    }

    IEnumerator AdsDebug() {
        // Checks every half second. If an ad is ready at start, the loop ends at once and the
        // button is enabled right away.
        while (!IsAdsLoaded) {
            yield return new WaitForSeconds(0.5f);
        }
        videoButton.gameObject.SetActive(IsAdsLoaded);
        videoButtonImage.sprite = videoButtonGreen;
        loader.SetActive(false);
        videoButton.interactable = true;
    }

    protected override void OnPressNo() {
        // The plain coin amount is added before the base No handling runs.
        PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin, true);
        base.OnPressNo();
    }

    public void TakeX2Coins() {
        // Twice the amount is paid only inside the reward callback, and the popup closes after the
        // payout.
        Dordevel.DordevelLocator.getPlugin().ShowRewardedVideoAd(() => {
            PlayerData.PlayerResourcesData.AddMoney(coins * 2, TypeMoney.Coin, true);
            Analitics.AdsShowX2(coins * 2);
            Close();
        });
    }
}
