/*
 * Slides the popup window in from one parent height above and out to one parent height below,
 * using the inspector eases, while the base class runs its fades.
 */
using DG.Tweening;
using UnityEngine;

public class FallAnimationPopup : BasePopup
{
    protected override void Show()
    {
        PopupWindowRectTransform.anchoredPosition = PopupWindowRectTransform.anchoredPosition.SetY(parentRectTransform.sizeDelta.y);
        PopupWindowRectTransform.DOAnchorPosY(0, AnimTimeAppear).SetEase(EasyShow);
        base.Show();
    }

    public override void Close()
    {
        PopupWindowRectTransform.DOAnchorPosY(-parentRectTransform.sizeDelta.y, AnimTimeDisappear).SetEase(EasyClose);
        base.Close();
    }
}
