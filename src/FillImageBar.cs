/*
 * Keeps an image's fill equal to a serialized 0–1 amount, including edits made in the inspector,
 * through OnValidate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FillImageBar : MonoBehaviour
{
    [SerializeField]
    private Image imageFill;

    [SerializeField]
    [Range(0, 1)]
    private float ammount;

    public void SetFill(float value)
    {
        ammount = value;
        imageFill.fillAmount = value;
    }

    private void OnValidate()
    {
        SetFill(ammount);
    }
}
