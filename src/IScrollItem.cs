using UnityEngine;

/// <summary>
/// An icon in a scroll of ages or creatures.
/// </summary>
public interface IScrollItem
{
    void SetNewItem(Sprite newSprite, bool isOpened, bool isSelected);
}
