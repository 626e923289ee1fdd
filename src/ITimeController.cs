/// <summary>
/// The timer queries of the game clock (TimeController).
/// </summary>
public interface ITimeController
{
    /// <summary>
    /// The first saved timer of this type, or null.
    /// </summary>
    TimerObject GetTimer(TypeTimer typeTimer);
}
