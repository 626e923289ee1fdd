/*
 * A popup that shows one localized message about missing goods; the caller passes a translation
 * key to SetText.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoGoodsInformationPopup : ScaleGrowUpAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Text message;

    public void SetText(string text) {
        message.text = Localizator.Translate(text);
    }

}
