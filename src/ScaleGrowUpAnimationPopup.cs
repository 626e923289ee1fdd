/*
 * A popup base that grows the window from a small scale on show and shrinks it back on close, with
 * 0.25 second animations.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleGrowUpAnimationPopup : BasePopup {

    [Header("Settings of popup window")]
    [SerializeField] private float startScale = 0.05f;

    protected override void Init() {
        // The times are set before base.Init so the base sees them.
        AnimTimeAppear = AnimTimeDisappear = 0.25f;
        base.Init();
    }

    protected override void Show() {
        // The scale is reset first so every show starts from startScale, even after an earlier
        // close left it elsewhere.
        PopupWindowRectTransform.localScale = new Vector3(startScale, startScale, startScale);
        PopupWindowRectTransform.DOScale(1, AnimTimeAppear).SetEase(EasyShow);
        base.Show();
    }
    public override void Close() {
        PopupWindowRectTransform.DOScale(startScale, AnimTimeDisappear).SetEase(EasyClose);
        base.Close();
    }

}
