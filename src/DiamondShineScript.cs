/*
 * Animates a sparkle that waits out a delay, then grows while rotating to one angle and shrinks
 * while rotating to another. With isRepeate set it restarts itself; otherwise it plays once per
 * PlayShine call. Enabling restarts it through Awake, and disabling or destroying kills the
 * sequence and hides the sparkle.
 */
using DG.Tweening;
using UnityEngine;


public class DiamondShineScript : MonoBehaviour
{
    [SerializeField] private Transform myTransform;
    [SerializeField] private float delayTime;
    [SerializeField] private float animationTime;
    [SerializeField] private Vector3 startRotate;
    [SerializeField] private Vector3 endRotate;
    [SerializeField] private Ease easyStart = Ease.OutQuad;
    [SerializeField] private Ease easyEnd = Ease.OutQuad;

    private Sequence shiningSequence;
    private bool isRepeate = true;

    /// <summary>
    /// A non-positive delay or time leaves the serialized value unchanged; Init(false, -1f, 0.6f)
    /// keeps delayTime and sets animationTime to 0.6.
    /// </summary>
    public void Init(bool willRepeate, float delay = -1f, float animationTime = -1f)
    {
        // Turning repeat off does not stop a sequence already running; it only prevents the next
        // restart.
        isRepeate = willRepeate;
        if (delay > 0)
        {
            delayTime = delay;
        }

        if (animationTime > 0)
        {
            this.animationTime = animationTime;
        }
    }
    
    public void StopShine()
    {
        OnDisable();
    }

    public void PlayShine()
    {
        StartShine();
    }

    private void Awake()
    {
        // Starts collapsed and unrotated, so the sparkle stays invisible until a sequence scales
        // it up.
        myTransform.localScale = myTransform.localEulerAngles = Vector3.zero;
        if (isRepeate)
        {
            StartShine();
        }
    }

    private void StartShine()
    {
        shiningSequence?.Kill();
        myTransform.localScale = myTransform.localEulerAngles = Vector3.zero;

        shiningSequence = DOTween.Sequence();
        shiningSequence.AppendInterval(delayTime);

        // Each half lasts animationTime / 2, so 0.6 s gives 0.3 s of growth and 0.3 s of
        // shrinking.
        shiningSequence.Append(myTransform.DOScale(1f, animationTime / 2f).SetEase(easyStart));
        // FastBeyond360 makes rotation targets past 360 degrees spin fully instead of taking the
        // shortest path.
        shiningSequence.Join(myTransform.DOLocalRotate(startRotate, animationTime / 2f, RotateMode.FastBeyond360).SetEase(easyStart));

        shiningSequence.Append(myTransform.DOScale(0f, animationTime / 2f).SetEase(easyEnd));
        shiningSequence.Join(myTransform.DOLocalRotate(endRotate, animationTime / 2f, RotateMode.FastBeyond360).SetEase(easyEnd));
        shiningSequence.OnComplete(() =>
        {
            shiningSequence = null;
            if (isRepeate)
            {
                StartShine();
            }
        });
    }

    private void OnDestroy()
    {
        if (shiningSequence != null)
        {
            shiningSequence.Kill();
        }

        shiningSequence = null;
        myTransform.localScale = Vector3.zero;
        // Leaves the sparkle hidden at zero scale and turned to the start rotation.
        myTransform.localEulerAngles = startRotate;
    }

    private void OnDisable()
    {
        OnDestroy();
    }

    private void OnEnable()
    {
        // Re-enabling runs the Awake logic again, which restarts the loop when repeat is on.
        Awake();
    }
}
