/// <summary>
/// Holds the one store logic of the game. It is a plain object, so it is there from the first
/// scene on.
/// </summary>
public static class StoreController
{
    /// <summary>
    /// The store logic.
    /// </summary>
    public static readonly IStoreLogic Instance = new StoreLogic();
}
