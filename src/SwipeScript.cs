/*
 * Classifies a drag into one of eight directions, or none, and raises SwipedEvent with that
 * direction when the drag ends. On each drag frame the pointer delta is normalized, each axis is
 * snapped to -1, 0 or 1, and the current swipe is overwritten. The reported direction is therefore
 * the one from the last drag frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeScript : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// An axis component whose magnitude is below this value becomes 0; any larger component
    /// becomes its sign.
    /// </summary>
    private const float RoundValue = 0.35f;

    public event Action<TypeSwipe> SwipedEvent;

    private TypeSwipe currentSwipe;

    private void Awake()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Reset at the start of each drag, so a drag with no classified frame reports None.
        currentSwipe = TypeSwipe.None;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A delta of (3, 4) normalizes to (0.6, 0.8), which snaps to (1, 1) and gives UpRight. A
        // delta of (10, 1) normalizes to about (0.995, 0.0995), which snaps to (1, 0) and gives
        // Right.
        Vector2 delta = eventData.delta.normalized;

        if(delta.x > -RoundValue && delta.x < RoundValue)
        {
            delta = delta.SetX(0f);
        }
        else
        {
            delta = delta.SetX(Math.Sign(delta.x));
        }

        if (delta.y > -RoundValue && delta.y < RoundValue)
        {
            delta = delta.SetY(0f);
        }
        else
        {
            delta = delta.SetY(Math.Sign(delta.y));
        }

        RefreshCurrentSwipe(delta);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(SwipedEvent != null)
        {
            SwipedEvent(currentSwipe);
        }
    }

    private void RefreshCurrentSwipe(Vector2 delta)
    {
        // Snapped values are exactly -1, 0 or 1, so the int casts always land on one of the nine
        // cases.
        switch ((int)delta.x)
        {
            case -1:
                switch ((int)delta.y)
                {
                    case -1:
                        currentSwipe = TypeSwipe.DownLeft;
                        break;
                    case 0:
                        currentSwipe = TypeSwipe.Left;
                        break;
                    case 1:
                        currentSwipe = TypeSwipe.UpLeft;
                        break;
                }
                break;
            case 0:
                switch ((int)delta.y)
                {
                    case -1:
                        currentSwipe = TypeSwipe.Down;
                        break;
                    case 0:
                        currentSwipe = TypeSwipe.None;
                        break;
                    case 1:
                        currentSwipe = TypeSwipe.Up;
                        break;
                }
                break;
            case 1:
                switch ((int)delta.y)
                {
                    case -1:
                        currentSwipe = TypeSwipe.DownRight;
                        break;
                    case 0:
                        currentSwipe = TypeSwipe.Right;
                        break;
                    case 1:
                        currentSwipe = TypeSwipe.UpRight;
                        break;
                }
                break;
        }
    }  
}
