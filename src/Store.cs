using System;
using System.Collections.Generic;
using Dordevel.Purchase;

/// <summary>
/// The in-app store: the goods of StoreItems, bought through the app store's billing, or paid
/// with a rewarded ad (TypeProduct.Free).
/// </summary>
public static class Store
{
    /// <summary>
    /// Raised when the billing has listed the products.
    /// </summary>
    public static event Action InitedEvent;

    /// <summary>
    /// Raised with the count, the money type and the product id of granted goods.
    /// </summary>
    public static event Action<int, TypeMoney, string> BuyCompliteEvent;

    /// <summary>
    /// Raised when a purchase ends, granted or not.
    /// </summary>
    public static event Action BuyProcedureEndEvent;

    /// <summary>
    /// Played when goods are granted.
    /// </summary>
    public static SoundName SoundFine;

    /// <summary>
    /// Played when a purchase fails.
    /// </summary>
    public static SoundName SoundFatal;

    /// <summary>
    /// Registers every paid product with the billing.
    /// </summary>
    public static void Init()
    {
        var products = new Dictionary<string, ProductType>();
        foreach (StoreItems.StoreItem item in StoreItems.GetAll())
        {
            if (item.Product != TypeProduct.Free)
            {
                products[item.Key] = item.Product == TypeProduct.Consumable ? ProductType.Consumable : ProductType.NonConsumable;
            }
        }
        Billing.Init(products);

        if (InitedEvent != null)
        {
            InitedEvent();
        }
    }

    /// <summary>
    /// Buys the goods through the billing; they are granted only when paid.
    /// </summary>
    /// <param name="key">Product id.</param>
    public static void BuyGoods(string key)
    {
        StoreItems.StoreItem item = StoreItems.Get(key);
        PurchaseResult result = Billing.Purchase(key);
        Analitics.TryBuyInappDiamonds(key, item.CountGoods, result.Paid);

        if (result.Paid)
        {
            Product product = Billing.GetProduct(key);
            Analitics.PurchaseIsBought(key, result.Receipt, product.LocalizedPrice);
#if UNITY_IOS
            TenjinInitializer.CompletedIosPurchase(key, product.CurrencyCode, 1, (double)product.Price, result.TransactionId, result.Receipt);
#else
            TenjinInitializer.CompletedAndroidPurchase(key, product.CurrencyCode, 1, (double)product.Price, result.Receipt, null);
#endif
            Grant(item);
        }
        else
        {
            SoundController.Play2D(SoundFatal);
            Analitics.PurchaseFailed(key, result.Error);
        }

        if (BuyProcedureEndEvent != null)
        {
            BuyProcedureEndEvent();
        }
    }

    /// <summary>
    /// Grants goods that were paid with a rewarded ad.
    /// </summary>
    /// <param name="key">Product id.</param>
    public static void BuyComplite(string key)
    {
        Grant(StoreItems.Get(key));

        if (BuyProcedureEndEvent != null)
        {
            BuyProcedureEndEvent();
        }
    }

    public static bool IsInitialized()
    {
        return Billing.IsInitialized;
    }

    public static string GetProductLocalizedTitleById(string key)
    {
        Product product = Billing.GetProduct(key);
        return product != null ? product.Title : string.Empty;
    }

    public static string GetProductLocalizedDescriptionById(string key)
    {
        Product product = Billing.GetProduct(key);
        return product != null ? product.Description : string.Empty;
    }

    public static string GetProductLocalizedPriceById(string key)
    {
        Product product = Billing.GetProduct(key);
        return product != null ? product.LocalizedPrice : string.Empty;
    }

    /// <summary>
    /// Grants again the non-consumable goods that the billing says were bought.
    /// </summary>
    public static void RestorePurchases()
    {
        foreach (PurchaseResult result in Billing.Restore())
        {
            Analitics.PurchaseRestored(result.ProductId, result.Receipt);
            Grant(StoreItems.Get(result.ProductId));
        }
    }

    private static void Grant(StoreItems.StoreItem item)
    {
        SoundController.Play2D(SoundFine);

        if (BuyCompliteEvent != null)
        {
            BuyCompliteEvent(item.CountGoods, item.Money, item.Key);
        }
    }
}
