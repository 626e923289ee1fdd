/*
 * Shows the on or off state of a toggle. It swaps the visible child objects and the background
 * sprite and writes a localized uppercase label into two text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class ButtonSwitcher : MonoBehaviour
{
    [SerializeField] private Image backImageOfButton;
    [SerializeField] private Sprite spriteOfActivatedButton;
    [SerializeField] private Sprite spriteOfDisabledButton;
    [SerializeField] private GameObject GameObjectOn;
    [SerializeField] private GameObject GameObjectOff;
    [SerializeField] private Text textInfoAboutSwitch;
    [SerializeField] private Text textInfoAboutSwitchCopy;

    public void Switch(bool value, bool sendEvent = false)
    {
        GameObjectOn.SetActive(value);
        GameObjectOff.SetActive(!value);
        backImageOfButton.sprite = value == false ? spriteOfDisabledButton : spriteOfActivatedButton;

        // Looks up the "switchOn" or "switchOff" key, passing SystemLanguage.Unknown as the
        // language argument.
        var s = Localizator.Translate(value == false ? "switchOff" : "switchOn", CaseType.Uppercase, SystemLanguage.Unknown);
        // The same string goes to both labels, so the copy always matches.
        textInfoAboutSwitchCopy.text = textInfoAboutSwitch.text = s;
    }
}
