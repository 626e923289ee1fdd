/// <summary>
/// The first-play tutorial scenarios, in the order they run. The save keeps the passed ones as
/// int (PlayerProgressData.PassedTutorialScenarios), so the values are fixed.
/// </summary>
public enum TypeTutorialScenario
{
    /// <summary>
    /// Two capsules fall in; the player opens both.
    /// </summary>
    CapsulesTutorialIsPassed = 0,
    /// <summary>
    /// The player merges the two hatched creatures into the second kind.
    /// </summary>
    FirstCatsTutorialIsPassed = 1,
    /// <summary>
    /// The buy-max creature button appears with 2000 coins; the player buys a creature with it.
    /// </summary>
    SecondCatsTutorialIsPassed = 2,
    /// <summary>
    /// The player taps a creature ten times quickly and starts the x2 effect. Passing it opens the
    /// wiki (LaboratoryPanel).
    /// </summary>
    X2EffectTutorialIsPassed = 3
}
