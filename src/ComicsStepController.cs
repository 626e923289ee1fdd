/*
 * Animates a comic page each time it is enabled: the background is set to black and the text
 * starts 100 units below centre, fully transparent. Over one second the text slides to 100 above
 * while fading to white. A running sequence is killed on re-enable and on disable, so tweens never
 * stack or outlive the page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComicsStepController : MonoBehaviour
{
    private Sequence _sequence;

    private void OnEnable()
    {
	    var image = GetComponent<Image>();
        var text = GetComponentInChildren<Text>();
        var textRectTransform = text.GetComponent<RectTransform>();
        image.color = Color.black;
        textRectTransform.anchoredPosition = new Vector2(0, -100f);
        text.color = new Color(1, 1, 1, 0);

        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = null;
        }

        _sequence = DOTween.Sequence();
        _sequence.Append(textRectTransform.DOAnchorPos(new Vector2(0, 100), 1f));
        _sequence.Join(text.DOColor(Color.white, 1f));
        _sequence.Play();
    }

    private void OnDisable()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = null;
        }
    }
}
