/// <summary>
/// Kind of store goods: bought once and used up, bought once for good, or Free (paid with a
/// rewarded ad, never through the billing).
/// </summary>
public enum TypeProduct
{
    Consumable,
    NonConsumable,
    Free
}
