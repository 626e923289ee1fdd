/*
 * Draws a capsule sprite at a fixed alpha, fades it out on request and keeps its draw order tied
 * to its height.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CapsuleRenderingLogic : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer capsuleSpriteRenderer;

    private float lastYPosition;

    private Transform myTransform;
    private float alpha;

    public event Action CapsuleHidEvent;

    public void Init(float alpha)
    {
        myTransform = transform;
        this.alpha = alpha;
    }

    private void FixedUpdate()
    {
        // Re-sorting runs only once the height has moved more than 0.1 from the last sorted value.
        if (Mathf.Abs(lastYPosition - myTransform.localPosition.y) > 0.1f)
        {
            lastYPosition = myTransform.localPosition.y;
            ChangedPosition();
        }
    }

    private void ChangedPosition()
    {
        // Lower objects draw on top: y 2 gives order 18004 and y -1 gives 21004. Z becomes the
        // rounded y times 100, e.g. 123 for y 1.23.
        capsuleSpriteRenderer.sortingOrder = 20004 - Mathf.RoundToInt(lastYPosition * 1000f);
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt(myTransform.localPosition.y * 100f));
    }

    public void Hide(float timeHidding)
    {
        var color = Color.white.SetAlpha(alpha);
        DOVirtual.Float(1f, 0f, timeHidding, (float value) =>
        {
            color = color.SetAlpha(value * alpha);
            capsuleSpriteRenderer.color = color;
        }).SetEase(Ease.Linear).OnComplete(()=> 
        {
            CapsuleHidEvent?.Invoke();
        });
    }

    public void Show()
    {
        capsuleSpriteRenderer.color = Color.white.SetAlpha(alpha);
    }
}
