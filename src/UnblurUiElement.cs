using UnityEngine;

/**
 *  This script magically solve problem, with blur animation UI
 *  Just move background content and UI element to another parent and set to needed scale
 *  Use when animation ended
 */
[RequireComponent(typeof(RectTransform))]
public class UnblurUiElement : MonoBehaviour
{
    private RectTransform myRectTransform;
    private Transform parentDefault;
    private Vector3 scale;
    private Vector2 position;
    private Vector2 size;
    private Vector2 pivot;

    /// <summary>
    /// Must run before any reparenting, since it records the layout of the original parent that
    /// every later move restores.
    /// </summary>
    public void Init()
    {
        myRectTransform = GetComponent<RectTransform>();
        parentDefault = myRectTransform.parent;
        scale = myRectTransform.localScale;
        position = myRectTransform.anchoredPosition;
        size = myRectTransform.sizeDelta;
        pivot = myRectTransform.pivot;
    }

    public void SetNewParent(Transform newParent)
    {
        // Skipping a move to the current parent keeps the layout the element has there from being
        // reset to the recorded values.
        if (newParent == myRectTransform.parent) return;
        myRectTransform.SetParent(newParent);
        // SetParent keeps the world position by default, which changes local scale and position,
        // so the recorded layout is written back afterwards.
        myRectTransform.localScale = scale;
        myRectTransform.anchoredPosition = position;
        myRectTransform.sizeDelta = size;
        myRectTransform.pivot = pivot;
    }

    public void SetDefaultParent()
    {
        SetNewParent(parentDefault);
    }
}
