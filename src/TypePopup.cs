/// <summary>
/// Every popup that GuiPopupController can open, one value per popup prefab.
/// </summary>
public enum TypePopup
{
    NoCoins,
    NoDiamonds,
    NewCat,
    FailRestartGame,
    SuccessRestartGame,
    Settings,
    RateUs,
    DoubleCoins,
    Wiki,
    WikiDetail,
    CatsShop,
    Upgrade,
    NoRoom,
    StoreDiamonds,
    TakeDiamondGoods,
    NoGoodsInformation,
    OfferPurchase,
    Quit,
    OfferContinueX2,
    OfferMultiplyMoneyBox,
    GetMagnetsForVideoPopupPrefab,
    StartCollectPopup
}
