// Stand-in for the app store's billing (in-app purchases), which the game's Store (src/Store.cs) goes through.
// The store's product list is the plain price list products.csv beside the binaries (Dordevel/Purchase/):
// "id,price,currency,title,description" a line. No money changes hands here: a purchase is answered unpaid
// unless a test has first called Billing.SetPaid(productId), which pays for that product's next purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Dordevel.Purchase
{
    public enum ProductType { Consumable, NonConsumable }

    public class Product
    {
        public ProductType Type;
        public string Title;
        public string Description;
        public decimal Price;
        public string CurrencyCode;

        /// <summary>The price as the store shows it, e.g. "0.99 USD".</summary>
        public string LocalizedPrice => Price.ToString("0.00", CultureInfo.InvariantCulture) + " " + CurrencyCode;
    }

    public class PurchaseResult
    {
        public string ProductId;
        public bool Paid;
        public string TransactionId;
        public string Receipt;
        public string Error;
    }

    public static class Billing
    {
        private static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        private static readonly HashSet<string> paid = new HashSet<string>();
        private static readonly List<PurchaseResult> owned = new List<PurchaseResult>();

        static Billing()
        {
            EngineHost.ResetEvent += () => { products.Clear(); paid.Clear(); owned.Clear(); IsInitialized = false; };
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>Registers the game's products; those on the price list become available.</summary>
        public static void Init(IDictionary<string, ProductType> productIds)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Dordevel", "Purchase", "products.csv");
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] f = line.Split(',', 5);
                if (f.Length == 5 && productIds.TryGetValue(f[0], out ProductType type))
                    products[f[0]] = new Product { Type = type, Price = decimal.Parse(f[1], CultureInfo.InvariantCulture),
                        CurrencyCode = f[2], Title = f[3], Description = f[4] };
            }
            IsInitialized = true;
            Debug.Log("[Billing] " + products.Count + " of " + productIds.Count + " products available");
        }

        /// <summary>The product with this id, or null when it is not available.</summary>
        public static Product GetProduct(string productId)
        {
            return products.TryGetValue(productId, out Product p) ? p : null;
        }

        /// <summary>Tests only: the next purchase of this product is paid.</summary>
        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }

        public static PurchaseResult Purchase(string productId)
        {
            var result = new PurchaseResult { ProductId = productId };
            if (!products.TryGetValue(productId, out Product product))
                result.Error = "product not available";
            else if (!paid.Remove(productId))
                result.Error = "not paid";
            else
            {
                result.Paid = true;
                result.TransactionId = Guid.NewGuid().ToString("N");
                result.Receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + result.TransactionId + "\",\"ProductId\":\"" + productId + "\"}";
                if (product.Type == ProductType.NonConsumable) owned.Add(result);
            }
            Debug.Log("[Billing] purchase " + productId + ": " + (result.Paid ? "paid" : result.Error));
            return result;
        }

        /// <summary>The non-consumable products bought so far.</summary>
        public static PurchaseResult[] Restore()
        {
            Debug.Log("[Billing] restore: " + owned.Count + " purchases");
            return owned.ToArray();
        }
    }
}
