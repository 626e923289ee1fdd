/*
 * Slides a tab button horizontally between hidden and shown anchored x positions with a linear
 * DOTween, accepting raycasts only while it is shown. Init must run first to cache the components
 * and park the tab in the hidden position. Each open or hide event fires once when its tween
 * completes and is then cleared, so listeners must subscribe again.
 */
using DG.Tweening;
using UnityEngine;

public class TabButtonSpript : MonoBehaviour
{
    public event System.Action TabOpenedEvent;
    public event System.Action TabHiddenEvent;

    [SerializeField]
    private float showedXPosition;
    [SerializeField]
    private float hiddenXPosition;
    [SerializeField]
    private float animationTime;

    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;

    private Tween animationTween;

    public void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();

        rectTransform.anchoredPosition = rectTransform.anchoredPosition.SetX(hiddenXPosition);
        canvasGroup.blocksRaycasts = false;
    }

    public void ShowButton()
    {
        canvasGroup.blocksRaycasts = true;
        // Kills any running slide so that a reversed request starts from the current position with
        // only one tween moving the tab.
        Reset();

        animationTween = rectTransform.DOAnchorPosX(showedXPosition, animationTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            if(TabOpenedEvent != null)
            {
                TabOpenedEvent();
            }
            TabOpenedEvent = null;
        });
    }

    public void HideButton()
    {
        canvasGroup.blocksRaycasts = false;
        Reset();

        animationTween = rectTransform.DOAnchorPosX(hiddenXPosition, animationTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (TabHiddenEvent != null)
            {
                TabHiddenEvent();
            }
            TabHiddenEvent = null;
        });
    }

    private void Reset()
    {
        if(animationTween != null)
        {
            animationTween.Kill();
        }
    }
}
