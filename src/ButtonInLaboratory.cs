/*
 * Switches a laboratory button between enabled, disabled and highlighted looks, blocks taps while
 * it is disabled, and toggles an attention marker.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class ButtonInLaboratory : MonoBehaviour
{
    [SerializeField] private Image backImageOfButton;
    [SerializeField] private CanvasGroup canvasGroupOfButton;
    [SerializeField] private Sprite spriteOfActivatedButton;
    [SerializeField] private Sprite spriteOfDisabledButton;
    [SerializeField] private Sprite spriteOfShineButton;
    [SerializeField] private GameObject attentionObject;

    public void SetActivityOfButton(bool value)
    {
        // With raycast blocking off, the button ignores taps.
        canvasGroupOfButton.blocksRaycasts = value;
        backImageOfButton.sprite = value == false ? spriteOfDisabledButton : spriteOfActivatedButton;
    }

    public bool SetAttention(bool value)
    {
        attentionObject.SetActive(value);
        // Returns its input, so callers can use the call inside a condition.
        return value;
    }

    public void SetButtonAsImportantButton(bool value)
    {
        // Passing false resets the button to the activated sprite, even if it was showing the
        // disabled one.
        backImageOfButton.sprite = value == false ? spriteOfActivatedButton : spriteOfShineButton;
    }
}
