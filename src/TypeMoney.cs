/// <summary>
/// Kinds of money: coins, diamonds, and Free for goods paid by watching a rewarded ad.
/// </summary>
public enum TypeMoney
{
    Coin,
    Diamond,
    Free
}
