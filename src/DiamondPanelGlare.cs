/*
 * Slides a glare across a panel in a loop. After a pause it moves from one anchored position to
 * another, plays a one-shot shine if one is attached, and starts again. StopGlaring kills the loop
 * and resets both the glare and the shine.
 */
using DG.Tweening;
using UnityEngine;

public class DiamondPanelGlare : MonoBehaviour
{
    [SerializeField] private Vector2 fromPosition;
    [SerializeField] private Vector2 toPosition;
    [SerializeField] private float timeMove;
    [SerializeField] private float timePause;
    [SerializeField] private DiamondShineScript diamondShine;
    private RectTransform myRectTransform;
    private Tweener glaringTween;

    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        if (diamondShine != null)
        {
            // The shine is set not to repeat and to last 0.6 s, so it plays only when a glare pass
            // completes; the negative delay keeps its serialized delay.
            diamondShine.Init(false, -1f, 0.6f);
        }
        StartGlaring();
    }

    public void StartGlaring()
    {
        // A running tween blocks a second start, so repeated calls don't stack loops.
        if (glaringTween != null)
        {
            return;
        }

        myRectTransform.anchoredPosition = fromPosition;
        glaringTween = myRectTransform.DOAnchorPos(toPosition, timeMove).SetDelay(timePause).OnComplete(() =>
        {
            // Cleared before the recursive call so the guard lets the next pass begin.
            glaringTween = null;
            if (diamondShine != null)
            {
                diamondShine.PlayShine();
            }

            StartGlaring();
        });
    }

    public void StopGlaring()
    {
        if (glaringTween == null)
        {
            return;
        }

        glaringTween.Kill();
        glaringTween = null;
        if (diamondShine != null)
        {
            diamondShine.StopShine();
        }

        myRectTransform.anchoredPosition = fromPosition;
    }
}
