/// <summary>
/// Kinds of saved timers. A timer stores its kind in the save, so the values are fixed.
/// </summary>
public enum TypeTimer
{
    /// <summary>
    /// Timer of an older capsule countdown; GameController deletes any that a save still holds.
    /// </summary>
    CreateCapsuleTimer = 0,
    /// <summary>
    /// Doubled income, bought with a rewarded ad (Constants.DoubleCoinsTime seconds).
    /// </summary>
    DoubleCoinsTimer = 1,
    /// <summary>
    /// The 24-hour offer of no ads and 60 diamonds.
    /// </summary>
    OfferPurchaseNoAdsAnd60Diamonds = 2
}
