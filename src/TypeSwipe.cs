/// <summary>
/// Direction of a swipe (see SwipeScript).
/// </summary>
public enum TypeSwipe
{
    None,
    Up,
    Down,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight
}
