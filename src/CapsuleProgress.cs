/*
 * Drives a capsule fill indicator with a seconds countdown, a full state that swaps the timer for
 * a full label, and a DOTween highlight animation. SetFillAmmount and SetFullImage are called from
 * outside. The isFull flag set by SetFullImage decides whether OnClick opens the no-room popup.
 */
using UnityEngine;
using UnityEngine.UI;
using GuiScripts;
using DG.Tweening;

public class CapsuleProgress : MonoBehaviour
{
    [SerializeField]
    private GameObject fullTextImage;
    [SerializeField]
    private Image filledCapsule;

    [SerializeField]
    private Image shineImage;
    [SerializeField]
    private Text timeTextImage;

    [SerializeField]
    private GameObject timerGameObject;

    [SerializeField]
    private Text timerText;

    private bool isFull = false;


    public void SetFillAmmount(float amount, float fullTime)
    {
        filledCapsule.fillAmount = amount;
        // Remaining seconds rounded up: amount 0.25 with fullTime 10 gives ceil(7.5) = 8; amount 1
        // shows 0.
        timerText.text = $"{Mathf.CeilToInt((1-amount) * fullTime)}";
    }

    public void SetFullImage(bool value)
    {
        fullTextImage.SetActive(value);
        timerGameObject.SetActive(!value);
        isFull = value;
    }

    /// <summary>
    /// Can be started from the inspector context menu; both text values are fixed strings here.
    /// </summary>
    [ContextMenu("ShowAnim")]
    public void ShowAnimation()
    {
        string nowTime = "10s";
        string timeBecome = "10s";
        float animTime = 0.7f;

        // Shine and text start invisible, with the text at a tenth of its size, so the sequence
        // can fade and grow them in.
        shineImage.color = shineImage.color.SetAlpha(0);

        shineImage.gameObject.SetActive(true);
        timeTextImage.gameObject.SetActive(true);
        timeTextImage.text = nowTime;
        timeTextImage.transform.localScale = Vector3.one * 0.1f;
        timeTextImage.color = timeTextImage.color.SetAlpha(0);

        // Loops forever outside the sequence, one turn per 2.1 s, so the sequence's completion
        // callback must kill it.
        var shineRotation = shineImage.transform.DOLocalRotate(new Vector3(0, 0, -360), animTime * 3, RotateMode.LocalAxisAdd)
            .SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

        // Timeline: shine fades in 0.7 s, pause about 0.47 s, text fades and scales in 0.7 s, hold
        // 1.05 s, text out 0.7 s, pause about 0.47 s, shine out 0.7 s.
        var sequence = DOTween.Sequence();
        sequence.Append(shineImage.DOFade(1, animTime));

        sequence.AppendInterval(animTime / 1.5f);
        sequence.Append(timeTextImage.DOFade(1, animTime).SetEase(Ease.OutBack));
        sequence.Join(timeTextImage.transform.DOScale(1, animTime).SetEase(Ease.OutBack)
           .OnComplete(() =>
           {
               // The text is swapped only once the scale-in has finished.
               timeTextImage.text = timeBecome;
           }));

        sequence.AppendInterval(animTime * 1.5f);
        sequence.Append(timeTextImage.DOFade(0, animTime).SetEase(Ease.OutBack));
        sequence.Join(timeTextImage.transform.DOScale(0.1f, animTime));

        sequence.AppendInterval(animTime / 1.5f);
        sequence.Append(shineImage.DOFade(0, animTime));

        sequence.OnComplete(() =>
        {
            shineRotation.Kill();
            shineImage.gameObject.SetActive(false);
            timeTextImage.gameObject.SetActive(false);
        });
    }

    public void OnClick()
    {
        // Clicks do nothing unless the capsule is in the full state.
        if(isFull)
        {
            GuiController.Instance.OpenNoRoomPopup(0, false);
        }
    }
}
