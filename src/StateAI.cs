/// <summary>
/// State of a creature's AI. The AI logics pick Idle or Walk with Random.Range(1, 3), so the values
/// are fixed.
/// </summary>
public enum StateAI
{
    None = 0,
    Idle = 1,
    Walk = 2
}
