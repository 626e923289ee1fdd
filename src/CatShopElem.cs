/*
 * One cat shop entry for the current universe. It shows the cat with coin and diamond prices and
 * an optional free-for-ad button, and it raises TryBuyEvent with the chosen currency so outside
 * code performs the purchase. Init stores the id, flags and prices that RefreshAccess and the buy
 * methods use, so it must run first; RefreshAfterBought re-runs it with the same flags. LateUpdate
 * re-checks the ad button every frame. The static ad counter is shared by all entries, so two ad
 * purchases anywhere hide the ad option in every entry.
 */
using System;
using GuiScripts;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CatShopElem : MonoBehaviour
{
    /// <summary>
    /// Coin price inputs for GetCoinsPriceForCat: base, growth per cat bought, and growth per step
    /// of cat id.
    /// </summary>
    public const float BasePrice = 560;
    public const float BaseBoughtCoef = 1.15f;

    public const float IdCatPriceFacor = 6;

    /// <summary>
    /// Diamonds added to the price per diamond purchase.
    /// </summary>
    private const float InflationDiamondPrice = 10f;

	
    [SerializeField]
    private Image catImage;
    [SerializeField]
    private Text catNameText;
    [SerializeField]
    private Text catInfoText;

    [SerializeField]
    private GameObject attentionIco;

    [SerializeField]
    private GameObject buyForCoinButton;

    [SerializeField]
    private GameObject adsButton;
    
    [SerializeField]
    private Text coinPriceText;
    [SerializeField]
    private Text diamondPriceText;

    [SerializeField]
    private CanvasGroup moneyCanvasGroup;
    [SerializeField]
    private CanvasGroup diamondCanvasGroup;

    /// <summary>
    /// Ad purchases across all entries; the ad button needs this below 2.
    /// </summary>
    private static int countShowedAdsForCat;

    public Action<CatShopElem, TypeMoney> TryBuyEvent;

    private int idCat;
    private int countBoughForCoins;

    private bool willShowAds;
    private bool willShowCrystallsButton;

    private int diamondPrice;
    private double coinPrice;

    private int countRequestAd;
    /// <summary>
    /// Per-entry log keyed 0, 1, 2…; the last entry is 0 while a request analytic is still owed and
    /// 1 once it is sent or not needed.
    /// </summary>
    private Dictionary<int, int> dictionaryForRequestAndShowAdsCheck;

    public void Init(int idCat, bool willShowAds, bool willShowCrystallsButton)
    {
        this.idCat = idCat;
        this.willShowAds = willShowAds;
        this.willShowCrystallsButton = willShowCrystallsButton;

        // Coin and diamond purchases are counted separately; each count raises only its own
        // currency's price.
        countBoughForCoins = PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Coin);

        var countBoughForDiamonds = PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Diamond);

        var universe = PlayerData.PlayerProgressData.GetActualUniverse;

        var catInfo = CatsAndUniversesDB.GetCatInfo(universe, idCat);

        catImage.sprite = catInfo.CatSprite;
        catNameText.text = Dordevel.Localizator.Translate(catInfo.Name);

        // Production shown is base CoinPerSecond times the creature's current bonus.
        catInfoText.text = $"{string.Format(Dordevel.Localizator.Translate("produce"), GameHelper.FormatPrice(catInfo.CoinPerSecond * UpgradeDB.GetBonusForCreature(idCat)))}" +
                           $"\n{string.Format(Dordevel.Localizator.Translate("purchased"), countBoughForCoins)}";

        diamondPrice = GetDiamondsPriceForCat(catInfo.PriceDiamond, countBoughForDiamonds);
        diamondPriceText.text = $"{diamondPrice}";

        coinPrice = GetCoinsPriceForCat(idCat, countBoughForCoins);
        coinPriceText.text = GameHelper.FormatPrice(coinPrice);

        attentionIco.SetActive(!PlayerData.PlayerProgressData.IsCountOfCatBougth3());

        // Initial state only; LateUpdate re-evaluates this button every frame with stricter
        // conditions.
        adsButton.SetActive(willShowAds && countShowedAdsForCat < 2);

        RefreshAccess();
    }

    public void RefreshAfterBought()
    {
        Init(idCat, willShowAds, willShowCrystallsButton);
        GuiController.Instance.MainGameWindow.GetShopsButtons.RefreshAttentions();
    }

    /// <summary>
    /// Coin and diamond buttons are exclusive by willShowCrystallsButton, the diamond group also
    /// hides while the ad button is active, and only the coin group is dimmed to half alpha and
    /// made non-interactive when coins fall short.
    /// </summary>
    public void RefreshAccess()
    {
        var isEnoughMoney = PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(coinPrice, TypeMoney.Coin);

        buyForCoinButton.gameObject.SetActive(!willShowCrystallsButton);
        diamondCanvasGroup.gameObject.SetActive(willShowCrystallsButton && !(adsButton.activeSelf));

        moneyCanvasGroup.blocksRaycasts =
            moneyCanvasGroup.interactable = isEnoughMoney;

        moneyCanvasGroup.alpha = !isEnoughMoney ? 0.5f : 1;
    }

    public Sprite GetSpriteOfCat
    {
        get
        {
            return catImage.sprite;
        }
    }

    public int GetIdCat
    {
        get
        {
            return idCat;
        }
    }

    public Vector3 GetPositionOfCatImage
    {
        get
        {
            return catImage.transform.position;
        }
    }

    public int GetDiamondPrice
    {
        get
        {
            return diamondPrice;
        }
    }

    public double GetCoinsPrice
    {
        get
        {
            return coinPrice;
        }
    }

    public void BuyForCoins()
    {
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Coin);
        }
    }

    public void BuyForDiamonds()
    {
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Diamond);
        }
    }
    /// <summary>
    /// The shared counter rises even if no handler is attached, and AdShowEnd then logs the view.
    /// </summary>
    public void BuyForAds()
    {
        countShowedAdsForCat++;
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Free);
        }
        AdShowEnd();
    }

    public GameObject GetBuyForCoinsButton()
    {
        return buyForCoinButton;
    }

    /// <summary>
    /// 560 × 6^idCat × 1.15^countBought; e.g. idCat 2 with 1 bought gives 560 × 36 = 20160, then
    /// 23184. Kept in double since prices grow geometrically.
    /// </summary>
    private double GetCoinsPriceForCat(int idCat, int countBought)
    {
        double priceBase = BasePrice;

        for (int i = 0; i < (idCat); i++)
        {
            priceBase *= IdCatPriceFacor;
        }

        for (int i = 0; i < countBought; i++)
        {
            priceBase *= BaseBoughtCoef;
        }

        return   priceBase;
    }

    /// <summary>
    /// e.g. base 50 with 3 bought gives 50 + 30 = 80.
    /// </summary>
    private int GetDiamondsPriceForCat(int basePriceDiamond, int countBought)
	{
        return basePriceDiamond + (int)(InflationDiamondPrice * countBought);
	}

    private void LateUpdate()
    {
        if (!willShowAds)
        {
            return;
        }
        bool isRewardedVideoLoaded = Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;
        // Needs fewer than 2 ad purchases, a session after the first, no active tutorial and a
        // loaded rewarded video.
        if ((countShowedAdsForCat < 2) && ((PlayerData.PlayerStatisticData.GetNowSession() > 1) && (!TutorialController.Instance.IsTutorialActive())) && isRewardedVideoLoaded==true)
        {
            // The button is refreshed every frame but the request analytic is sent at most once
            // per log entry.
            if (CanSendRequestAnalitick())
            {
                Analitics.AdsRequestFreeCat(idCat);
            }
            adsButton.SetActive(true);
        }
        else
        {
            adsButton.SetActive(false);
        }
    }

    private void Awake()
    {
        dictionaryForRequestAndShowAdsCheck = new Dictionary<int, int>();
    }

    /// <summary>
    /// The first call seeds key 0 with 1 and returns true. Later calls read the last key (Count -
    /// 1), return true only if it holds 0, and set it to 1 so later frames return false. E.g. after
    /// one ad AdShowEnd adds key 1 = 0, and the next eligible frame sends one request.
    /// </summary>
    private bool CanSendRequestAnalitick()
    {
        if (dictionaryForRequestAndShowAdsCheck.Count == 0)
        {
            dictionaryForRequestAndShowAdsCheck.Add(0, 1);
            return true;
        }
        else
        {
            bool showAnalitic = dictionaryForRequestAndShowAdsCheck[dictionaryForRequestAndShowAdsCheck.Count - 1]==0;
            dictionaryForRequestAndShowAdsCheck[dictionaryForRequestAndShowAdsCheck.Count - 1] = 1;
            return showAnalitic;
        }
    }

    /// <summary>
    /// Keys use Count so they stay contiguous from 0, which the Count - 1 lookup relies on; after
    /// the second ad a 1 is logged, so no further request is owed.
    /// </summary>
    private void AdShowEnd()
    {
        if(countShowedAdsForCat==2)
        {
            dictionaryForRequestAndShowAdsCheck.Add(dictionaryForRequestAndShowAdsCheck.Count, 1);
        }
        else
        {
            dictionaryForRequestAndShowAdsCheck.Add(dictionaryForRequestAndShowAdsCheck.Count, 0);
        }
    }
}
