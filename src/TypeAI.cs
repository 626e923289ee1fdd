/// <summary>
/// Behaviours of a creature's AI (see CatAI.GetAILogic).
/// </summary>
public enum TypeAI
{
    None,
    Normal,
    MegaCat,
    PassiveBehaviour,
    GenerousTutorialCat,
    /// <summary>
    /// The last creature of the universe, shown in its own region: it walks as MegaCat does.
    /// </summary>
    ProphetCat = MegaCat,
    /// <summary>
    /// Any other creature shown in its own region: it walks as Normal does.
    /// </summary>
    WagonerCat = Normal
}
