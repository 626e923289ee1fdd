/*
 * Popups share one static stack. SafeShow activates a popup and pushes it. The first popup on the
 * stack blurs the background first and waits for the blur to finish before fading in. Later popups
 * show at once, or wait if a blur is still running. Close fades out, and OnCloseWindowComplete
 * deactivates, pops, and removes the blur once the stack is empty. Init must run before any other
 * call because it sets the CanvasGroup and subscribes to back presses, which Dispose undoes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class BasePopup : MonoBehaviour, IDisposable
{
    /// <summary>
    /// Shared by every popup instance; the top entry is the most recently shown popup.
    /// </summary>
    private static readonly Stack<BasePopup> stackPopups = new Stack<BasePopup>();
    
    public static int GetCountPopups => stackPopups.Count;

    public static event Action<int> CountPopupsChangedEvent;

    public static event Action BlurChangedEvent;
    
    public event Action YesEvent;
    public event Action NoEvent;
    public event Action OpenedEvent;
    public event Action<BasePopup> ClosedEvent;

    private static Tweener blurTween;
    /// <summary>
    /// Cached once, so each blur tween gets the same completion callback instance.
    /// </summary>
    private static TweenCallback onChageBlurComplite = OnChageBlurComplite;

    /// <summary>
    /// Wakes any popup waiting in Show, then clears blurTween so later SafeShow calls see that no
    /// blur is in progress.
    /// </summary>
    private static void OnChageBlurComplite()
    {
        BlurChangedEvent?.Invoke();
        blurTween = null;
    }

    #region InspectorFields

    [Header("Animation settings")]
    [SerializeField]
    protected RectTransform PopupWindowRectTransform;

    #endregion
    #region Fields
    
    private Spine.Unity.SkeletonAnimation[] skeletonAnimations;

    protected CanvasGroup Cg;
    protected RectTransform parentRectTransform;
    [SerializeField]
    protected Ease EasyShow = Ease.Linear;
    [SerializeField]
    protected Ease EasyClose = Ease.Linear;
    protected float AnimTimeAppear = 0.3f;
    protected float AnimTimeDisappear = 0.3f;
    #endregion

    /// <summary>
    /// Leaves the popup hidden, transparent and not raycast-blocking until SafeShow. Init()
    /// afterwards lets subclasses finish setup once Cg and the parent are set.
    /// </summary>
    public void Init(RectTransform parentRectTransform)
    {
        Cg = GetComponent<CanvasGroup>();

        skeletonAnimations = GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();

        Cg.alpha = 0;
        Cg.blocksRaycasts = false;
        gameObject.SetActive(false);
        this.parentRectTransform = parentRectTransform;

        BackPressHandler.BackPressEvent += OnBackPress;

        Init();
    }

    /// <summary>
    /// With more than one popup stacked, only the top one reacts. It also needs to be fully open,
    /// since interactable becomes true only in OnOpenWindowComplete.
    /// </summary>
    private void OnBackPress()
    {
        if (GetCountPopups > 1 && stackPopups.Peek() != this)
            return;
        if (!gameObject.activeInHierarchy)
            return;
        if (!Cg.blocksRaycasts)
            return;
        if (!Cg.interactable)
            return;
        
        PressNo();
    }

    /// <summary>
    /// A second call on an already active popup does nothing. During the fade-in, raycasts are
    /// blocked but interactable is false, so clicks neither pass through nor hit the popup's
    /// buttons.
    /// </summary>
    public void SafeShow()
    {
        if (gameObject.activeInHierarchy)
            return;
        
        Cg.blocksRaycasts = true;
        Cg.interactable = false;
        gameObject.SetActive(true);
        stackPopups.Push(this);
        if (CountPopupsChangedEvent != null) 
            CountPopupsChangedEvent.Invoke(GetCountPopups);
        // First popup: the blur goes 0 to 1 over 0.3 s on unscaled time, and Show runs when it
        // completes. Otherwise the popup waits for a blur still running, or shows immediately.
        if (GetCountPopups == 1)
        {
            blurTween?.Kill(); 
            blurTween = DOVirtual.Float(0, 1, 0.3f, BlurManager.SetBlur).SetUpdate(true).OnComplete(onChageBlurComplite);
            BlurChangedEvent += Show;
        }
        else
        {
            if (blurTween != null)
            {
                BlurChangedEvent += Show;
                return;
            }

            Show();
        }
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Unsubscribes first, so one blur completion triggers Show only once per waiting popup. Spine
    /// skeletons are faded by hand alongside the CanvasGroup.
    /// </summary>
    protected virtual void Show()
    {
        BlurChangedEvent -= Show;
        DOVirtual.Float(0f, 1, AnimTimeAppear,
            value =>
            {
                foreach (Spine.Unity.SkeletonAnimation skeletonAnimation in skeletonAnimations)
                {
                    skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
                }
            }).SetUpdate(true);
        // SetUpdate(true) runs the fades on unscaled time, so they still finish while
        // Time.timeScale is 0.
        Cg.DOFade(1, AnimTimeAppear).SetUpdate(true).OnComplete(OnOpenWindowComplete);
    }
    #region VirtualMethods

    /// <summary>
    /// A no-op on an inactive popup. Interaction is switched off at once so buttons can't be
    /// pressed twice during the fade-out.
    /// </summary>
    public virtual void Close()
    {
        if (!gameObject.activeInHierarchy)
            return;
        Cg.blocksRaycasts = true;
        Cg.interactable = false;

        DOVirtual.Float(1f, 0f, AnimTimeDisappear,
            value =>
            {
                foreach (Spine.Unity.SkeletonAnimation skeletonAnimation in skeletonAnimations)
                {
                    skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
                }
            }).SetUpdate(true);
        Cg.DOFade(0, AnimTimeDisappear).SetUpdate(true).OnComplete(OnCloseWindowComplete);
    }

    protected virtual void OnOpenWindowComplete()
    {
        Cg.blocksRaycasts = true;
        Cg.interactable = true;
        OpenedEvent?.Invoke();
        OpenedEvent = null;
    }
    /// <summary>
    /// Closed listeners fire once and are then cleared. Pop removes the top entry, and when the
    /// count reaches 0 the blur fades back from 1 to 0.
    /// </summary>
    protected virtual void OnCloseWindowComplete()
    {
        ClosedEvent?.Invoke(this);
        ClosedEvent = null;

        gameObject.SetActive(false);
        stackPopups.Pop();
        if (CountPopupsChangedEvent != null) 
            CountPopupsChangedEvent.Invoke(GetCountPopups);
        
        if (GetCountPopups != 0)
            return;
        blurTween?.Kill();
        blurTween = DOVirtual.Float(1, 0, 0.3f, BlurManager.SetBlur).SetUpdate(true).OnComplete(onChageBlurComplite);
    }

    protected virtual void OnPressYes()
    {
    }

    /// <summary>
    /// Order: the subclass hook, then external listeners, then the closing animation.
    /// </summary>
    public void PressYes()
    {
        OnPressYes();
        YesEvent?.Invoke();
        Close();
    }

    protected virtual void OnPressNo()
    {
    }

    public void PressNo()
    {
        OnPressNo();
        NoEvent?.Invoke();
        Close();
    }

    /// <summary>
    /// Drops all instance listeners and the back-press subscription made in Init.
    /// </summary>
    public void Dispose()
    {
        YesEvent = null;
        NoEvent = null;
        ClosedEvent = null;
        OpenedEvent = null;
        BackPressHandler.BackPressEvent -= OnBackPress;
    }
    #endregion
}
