using System;
using UnityEngine;

/// <summary>
/// Class store logic. Manage native logic of store.
/// </summary>
public class StoreLogic : IStoreLogic
{
    /// <summary>
    /// Implementetion of store logic.
    /// </summary>
    private IStoreLogic storeLogicImplementation;

    /// <summary>
    /// The BuyCompliteEvent.
    /// </summary>
    public event Action<int, TypeMoney, string> BuyCompliteEvent;

    /// <summary>
    /// The InitedEvent.
    /// </summary>
    public event Action InitedEvent;

    /// <summary>
    /// The BuyProcedureEndEvent.
    /// </summary>
    public event Action BuyProcedureEndEvent;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Each call adds another set of forwarding handlers to Store, so calling Init twice makes
        // every store event fire twice through this wrapper.
        Store.InitedEvent += delegate
        {
            // The null check skips the raise when nobody has subscribed to this wrapper's event.
            if (InitedEvent != null)
            {
                InitedEvent();
            }
        };
        // The count, money type and product id are passed on unchanged from Store.
        Store.BuyCompliteEvent += delegate (int count, TypeMoney type, string id)
        {
            if (BuyCompliteEvent != null)
            {
                BuyCompliteEvent(count, type, id);
            }
        };
        // Raised when a buy procedure ends, so listeners can unlock the UI.
        Store.BuyProcedureEndEvent += delegate
        {
            if (BuyProcedureEndEvent != null)
            {
                BuyProcedureEndEvent();
            }
        };

        // The handlers are attached before Store.Init so an InitedEvent raised during that call is
        // not missed.
        Store.Init();
    }

    /// <summary>
    /// Buy the goods.
    /// </summary>
    /// <param name="key">Key.</param>
    public void BuyGoods(string key)
    {
        Store.BuyGoods(key);
    }

    /// <summary>
    /// Buy the complite.
    /// </summary>
    /// <param name="key">Key.</param>
    public void BuyComplite(string key)
    {
        Store.BuyComplite(key);

        // This log line is written after Store.BuyComplite returns.
        Debug.Log("Bought goods: " + key);
    }
    /// <summary>
    /// Determines whether this instance is initialized.
    /// </summary>
    /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
    public bool IsInitialized()
    {
        return Store.IsInitialized();
    }

    /// <summary>
    /// Gets the product localized title by identifier.
    /// </summary>
    /// <returns>The product localized title by identifier.</returns>
    /// <param name="key">Key.</param>
    public string GetProductLocalizedTitleById(string key)
    {
        return Store.GetProductLocalizedTitleById(key);
    }

    /// <summary>
    /// Gets the product localized description by identifier.
    /// </summary>
    /// <returns>The product localized description by identifier.</returns>
    /// <param name="key">Key.</param>
    public string GetProductLocalizedDescriptionById(string key)
    {
        return Store.GetProductLocalizedDescriptionById(key);
    }

    /// <summary>
    /// Gets the product localized price by identifier.
    /// </summary>
    /// <returns>The product localized price by identifier.</returns>
    /// <param name="key">Key.</param>
    public string GetProductLocalizedPriceById(string key)
    {
        return Store.GetProductLocalizedPriceById(key);
    }

    /// <summary>
    /// Sets the sounds.
    /// </summary>
    /// <param name="soundFine">Sound fine.</param>
    /// <param name="soundFatal">Sound fatal.</param>
    public void SetSounds(SoundName soundFine, SoundName soundFatal)
    {
        // These values are stored on Store and not on this wrapper, so every StoreLogic instance
        // shares them.
        Store.SoundFine = soundFine;
        Store.SoundFatal = soundFatal;
    }

    /// <summary>
    /// Restores the purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // This only forwards the call; restore results come back through Store's own events.
        Store.RestorePurchases();
    }
}
