/*
 * Scrolls a horizontal content strip in steps of six entries so that the current creature index's
 * page shows.
 */
using UnityEngine;

public class AgeOfCreaturesProgress : MonoBehaviour
{
    [SerializeField] private RectTransform scrollContentRect;
    [SerializeField] private CreatureScrollManager creatureScrollManager;

    [SerializeField] private float offset = -449f;
    
    public void RefreshCreatureScroll()
    {
        // Example: GetIndex 14 gives floor(13 / 6) = 2, times 6 is 12; the result is capped at 19,
        // and index 1 gives 0.
        var newIndex = Mathf.Min(19, Mathf.FloorToInt((creatureScrollManager.GetIndex - 1) / 6f) * 6);
        scrollContentRect.anchoredPosition = scrollContentRect.anchoredPosition.SetX(-offset * newIndex);
        Canvas.ForceUpdateCanvases();
    }
}
