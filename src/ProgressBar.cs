/*
 * Controls a fill bar with a second shine layer that tracks the same fill amount. SetFillAmount
 * snaps both layers and hides the shine. StartFilling tweens both layers with a DOTween sequence
 * and can fade the shine in over the first half and out over the second. Its callback runs when
 * the shine layer's fill tween finishes. The component runs in edit mode, so OnValidate previews
 * the debug value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image fillImage;
    [SerializeField]
    private Image shineFillImage;

    [Header("Debug values")]
    [SerializeField]
    [Range(0f, 1f)]
    private float value;
    [SerializeField]
    private bool showShineFill;
    [SerializeField]
    [Range(0f, 1f)]
    private float shineAlpha;

    private Sequence filling;

    public void SetFillAmount(float targetAmount)
    {
        value = shineFillImage.fillAmount = fillImage.fillAmount = targetAmount;
        shineFillImage.color = shineFillImage.color.SetAlpha(0f);
    }

    public void StartFilling(float targetAmount, float time, bool withShine, System.Action callBack = null)
    {
        // The previous sequence is completed before the new one is built, so a new fill starts
        // from the earlier target's final state.
        StopFilling();
        filling = DOTween.Sequence()
            .OnComplete(() => 
            {
                SetFillAmount(targetAmount);
                filling = null;
            });
        filling.Append(
            fillImage.DOFillAmount(targetAmount, time));
        filling.Join(
            shineFillImage.DOFillAmount(targetAmount, time).OnComplete(() => 
            {
                if (callBack != null)
                {
                    callBack();
                }
            }));
        if(!withShine)
        {
            return;
        }
        filling.Join(
            shineFillImage.DOFade(1f, time / 2f));
        filling.Join(
            shineFillImage.DOFade(0f, time / 2f).SetDelay(time / 2f));
    }

    public void StopFilling()
    {
        if (filling != null)
        {
            // Kill(true) completes the sequence first, so its OnComplete still snaps both fills to
            // their target.
            filling.Kill(true);
        }
        filling = null;
    }

    private void OnValidate()
    {
        SetFillAmount(value);
    }
}
