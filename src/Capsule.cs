/*
 * Runs one tappable capsule on the field. Init must run first: it caches the transform, gives the
 * renderer its alpha and relays the renderer's hide event. Show places the capsule and can drop it
 * from above, keeping collider and button off until it lands, squashes and is shown again half a
 * second later. A tap or drag start plays a sound and raises the opened event.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dordevel;

public class Capsule : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private int indexCapsule;

    [SerializeField]
    private ConversionButton buble;
    [SerializeField]
    private CapsuleRenderingLogic capsuleRenderingLogic;
    [SerializeField]
    [Range(0f, 1f)]
    private float alpha;
    [SerializeField]
    private CircleCollider2D collider;

    [SerializeField]
    private SoundName openCapsuleSound;

    private Transform myTransform;

    public event Action<Capsule> CapsuleHidEvent;
    public event Action<Capsule> CapsuleFallenEvent;
    public event Action<Capsule> CapsuleOpenedEvent;

    private Tweener fallingTween;

    public void Init()
    {
        myTransform = transform;
        capsuleRenderingLogic.Init(alpha);
        capsuleRenderingLogic.CapsuleHidEvent += () =>
        {
            if(CapsuleHidEvent != null)
                CapsuleHidEvent(this);
        };
    }

    public int GetIndexCapsule
    {
        get
        {
            return indexCapsule;
        }
    }

    public void HideCapsule(float timeHidding)
    {
        collider.enabled = false;
        capsuleRenderingLogic.Hide(timeHidding);
    }

    public void Show(int index, Vector3 position, bool withAnim = false)
    {
        indexCapsule = index;
        myTransform.localPosition = position;
        myTransform.localScale = Vector3.one;
        capsuleRenderingLogic.Show();
        collider.enabled = true;
        if (!withAnim)
        {
            buble.enabled = true;
            buble.SetPause(false);
        } else
        {
            collider.enabled = false;
            buble.enabled = false;
            buble.SetPause(true);
            float posY = myTransform.localPosition.y;
            // Start height is 1.5 times the camera's orthographic size, e.g. local y 7.5 when the
            // size is 5, and the tween eases back down to the saved y.
            myTransform.localPosition = myTransform.localPosition.SetY(Camera.main.orthographicSize * 1.5f);
            fallingTween = myTransform.DOLocalMoveY(posY, 0.8f).SetEase(Ease.InCubic).OnComplete(EndAnimationFalling);
        }
    }

    private void EndAnimationFalling()
    {
        buble.enabled = false;
        var scale = buble.transform.localScale;
        // Squashes to half height, then bounces back to the saved scale in 0.49 s, just before the
        // 0.5 s call below shows the capsule again without animation.
        buble.transform.localScale = buble.transform.localScale.SetY(buble.transform.localScale.y * 0.5f);
        buble.transform.DOScale(scale, 0.49f).SetEase(Ease.OutBounce);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            Show(indexCapsule, myTransform.localPosition);
        });
        fallingTween = null;
        if (CapsuleFallenEvent != null)
            CapsuleFallenEvent(this);
        // Cleared after raising, so each subscriber hears one landing and must subscribe again for
        // the next fall.
        CapsuleFallenEvent = null;
    }

    public bool IsFalling()
    {
        // The button is off from the start of the fall until the delayed Show after landing, so
        // this also reads true during the bounce.
        return !buble.enabled;
    }

    public CircleCollider2D GetCollider()
    {
        return collider;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);
        if (CapsuleOpenedEvent != null)
            CapsuleOpenedEvent(this);
        CapsuleOpenedEvent = null;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);
        if (CapsuleOpenedEvent != null)
            CapsuleOpenedEvent(this);
        // Click and drag start share this path, and the event is cleared either way, so only the
        // first of them reaches subscribers.
        CapsuleOpenedEvent = null;
    }

    /// <summary>
    /// Kept empty: Unity's event system delivers OnBeginDrag only to an object that also handles
    /// dragging.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
