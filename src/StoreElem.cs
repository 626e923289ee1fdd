/*
 * Presents one store product and starts its purchase. Init loads the item by key and shows its
 * reward amount. For paid items, it fills the title, description and price from the store
 * controller if that controller is initialized, and otherwise waits for its init event. Free items
 * are bought by watching a rewarded video, and FixedUpdate makes their buttons follow ad
 * availability. A static flag blocks any new purchase from every element until the store reports
 * that the purchase procedure has ended.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class StoreElem : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text description;
    [SerializeField]
    private Image ico;
    [SerializeField]
    private Text price;

    [SerializeField]
    private GameObject buttonBuyAvailable;
    [SerializeField]
    private GameObject buttonBuyUnavailable;

    [SerializeField]
    private MoneyVisual moneyVisual;

    [SerializeField]
    private StoreGoodsKey keyOfGoods;
    [SerializeField]
    private string prefixMoneyVisual = string.Empty;

    [SerializeField]
    private SoundName failBuySound;

    /// <summary>
    /// Static, so the flag is shared by every StoreElem and only one purchase runs at a time.
    /// </summary>
    public static bool IsPurchaseProcess { get; private set; }

    private StoreItems.StoreItem item;
    private bool canTakeFreeDiamond = false;

    public bool CanTakeFreeDiamond
    {
        get
        {
            return canTakeFreeDiamond;
        }

        set
        {
            canTakeFreeDiamond = value;
        }
    }

    public StoreGoodsKey SetStoreGoodsKey
    {
        set
        {
            // A null key is ignored and the serialized key is kept.
            if (value != null)
            {
                keyOfGoods = value;
            }
        }
    }

    public string SetPrefixMoneyVisual
    {
        set
        {
            prefixMoneyVisual = value;
        }
    }

    public void Init()
    {
        item = StoreItems.Get(keyOfGoods);
        moneyVisual.SetValue(prefixMoneyVisual + item.CountGoods);

        // Free items skip text and price setup because FixedUpdate drives their buttons.
        if (item.Product == TypeProduct.Free)
        {
            return;
        }

        // Placeholders stay until store data arrives, and the buy button starts out unavailable.
        title.text = description.text = price.text = "???";
        ResizeImage();

        buttonBuyAvailable.SetActive(false);
        buttonBuyUnavailable.SetActive(true);

        if (StoreController.Instance.IsInitialized())
        {
            // On a rooted device only the texts are filled, so the available button never shows
            // and a tap reports the rooted-device message.
            if (PlayerData.Root)
            {
                RefreshText();
            }
            else
            {
                Refresh();
            }
        }
        else
        {
            // ReInit unsubscribes and runs Init again once the store finishes initializing.
            StoreController.Instance.InitedEvent += ReInit;
        }
    }

    public void RefreshImage()
    {
        ico.sprite = item.Ico;

        ResizeImage();
    }

    public void TryBuy()
    {
        if (IsPurchaseProcess)
        {
            return;
        }

        if (buttonBuyAvailable.activeInHierarchy)
        {
            Buy();
        }
        else
        {
            FailBuy();
        }
    }

    private void Buy()
    {
        IsPurchaseProcess = true;

        // The static handler clears the purchase flag; for rewarded videos it is also passed to
        // the ad call as its second callback.
        StoreController.Instance.BuyProcedureEndEvent += BuyProcedureEndHandler;

        if (item.Product != TypeProduct.Free)
        {
            StoreController.Instance.BuyGoods(item.Key);
        }
        else
        {
            DordevelLocator.getPlugin().ShowRewardedVideoAd(
                () => StoreController.Instance.BuyComplite(item.Key),
                 BuyProcedureEndHandler);
        }
    }

    private void FailBuy()
    {
        // Free items fail silently, with no sound or popup.
        if(item.Product == TypeProduct.Free)
        {
            return;
        }

        SoundController.Play2D(failBuySound, 1f);
        GuiController.Instance.OpenNoGoodsInformation(PlayerData.Root == false ? "Unavailable_Info" : "rooted_device");
    }

    private void ReInit()
    {
        StoreController.Instance.InitedEvent -= ReInit;
        Init();
    }

    private void OnDestroy()
    {
        StoreController.Instance.InitedEvent -= ReInit;
        item = null;
    }

    private void ResizeImage()
    {
    }

    private void Refresh()
    {
        RefreshPrice();
        RefreshText();
    }

    private void RefreshPrice()
    {
        buttonBuyAvailable.SetActive(true);
        buttonBuyUnavailable.SetActive(false);

        // Removes only the first "RUB" occurrence from the localized price string.
        price.text = new Regex("RUB").Replace(StoreController.Instance.GetProductLocalizedPriceById(item.Key), string.Empty, 1);
    }

    private void RefreshText()
    {
        // Keeps the text before the first '(' only, so "Pack (App)" becomes "Pack ".
        title.text = StoreController.Instance.GetProductLocalizedTitleById(item.Key).Split('(')[0];
        description.text = StoreController.Instance.GetProductLocalizedDescriptionById(item.Key).Split('(')[0];
    }

    private static void BuyProcedureEndHandler()
    {
        StoreController.Instance.BuyProcedureEndEvent -= BuyProcedureEndHandler;
        IsPurchaseProcess = false;
    }

    private void FixedUpdate()
    {
        // Runs only for a loaded free item.
        if(item == null || item.Product != TypeProduct.Free)
        {
            return;
        }

        bool isAdsAvailable = DordevelLocator.getPlugin().IsRewardedVideoLoaded;
        buttonBuyUnavailable.SetActive(!isAdsAvailable);
        buttonBuyAvailable.SetActive(isAdsAvailable);

        if (isAdsAvailable)
        {
            // The ad-request analytics call fires once per element, on the first frame an ad is
            // available, because canTakeFreeDiamond then stays true.
            if (!canTakeFreeDiamond)
            {
                Analitics.AdsRequestFreeDiamond();
                canTakeFreeDiamond = true;
            }
        }
    }
}
