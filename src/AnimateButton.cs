/*
 * Plays a tap sound and a squash-and-bounce scale tween each time the object is pressed; releasing
 * does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class AnimateButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Sequence down;
    private Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }

    public void HardStartAnimation()
    {
        if (gameObject.activeInHierarchy)
        {
            // A null event is passed here, so OnPointerDown must not read its argument.
            OnPointerDown(null);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TapSourceSingleton.PlayTap();
        // Killing the running sequence lets a new press restart the squash from the current scale
        // instead of stacking tweens.
        if (down != null)
        {
            down.Kill();
        }

        down = DOTween.Sequence();
        down.Append(transform.DOScaleX(1.1f, 0.1f).SetEase(Ease.Linear));
        down.Join(transform.DOScaleY(0.8f, 0.1f).SetEase(Ease.Linear));
        down.Append(transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce));
        // Clearing the reference marks that no sequence is running.
        down.OnComplete(() => { down = null; });
    }   

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
