/*
 * Declares the store operations the game reaches through StoreController.Instance: setup,
 * purchases, product titles, descriptions and prices, the sounds to play, and events raised after
 * each step.
 */
using System;

/// <summary>
/// Interface of the store logic.
/// </summary>
public interface IStoreLogic
{
    event Action<int, TypeMoney, string> BuyCompliteEvent;
    event Action InitedEvent;
    event Action BuyProcedureEndEvent;

    void Init();
    void BuyGoods(string key);
    void BuyComplite(string key);
    bool IsInitialized();
    string GetProductLocalizedTitleById(string key);
    string GetProductLocalizedDescriptionById(string key);
    string GetProductLocalizedPriceById(string key);
    void SetSounds(SoundName soundFine, SoundName soundFatal);
}
