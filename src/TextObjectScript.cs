/*
 * Shows text at a world position that rises and fades, then resets, hides itself and reports
 * through TextShowedAction. Init must run first, because SetColor, Show and Reset use the
 * transform and alpha component it caches.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TextObjectScript : MonoBehaviour
{
    public Action<TextObjectScript> TextShowedAction;

    [SerializeField]
    private GameObject textGameObject;
    private TextObjectWithAlphaScript textWithAlpha;
    
    private Transform textTranform;

    public void Init()
    {
        textTranform = textGameObject.transform;
        textWithAlpha = textGameObject.GetComponent<TextObjectWithAlphaScript>();
    }
    
    public void SetColor(Color color)
    {
        textWithAlpha.SetColor(color);
    }

    public void Show(Vector3 position, string coinsTextString, float time = 0.5f, float delay = 0.5f)
    {
        transform.position = position;
        
        textGameObject.SetActive(false);

        textWithAlpha.Alpha = 1f;
        textWithAlpha.SetText(coinsTextString);
        
        StartShowHowMuchCoins(time, delay);
    }

    private void StartShowHowMuchCoins(float time, float delay)
    {
        textGameObject.SetActive(true);
        
        Sequence sequence = DOTween.Sequence();

        // The rise is relative to the current local y, so Reset zeroing the position keeps
        // repeated shows from stacking offsets.
        sequence.Append(textTranform.DOLocalMoveY(textTranform.localPosition.y + 50, time).SetDelay(delay));
        // The fade lasts twice the move time: the default 0.5 gives a 1-second fade.
        sequence.Join(DOVirtual.Float(1f, 0f, time * 2, value =>
        {
            textWithAlpha.Alpha = value;
        }));
        sequence.OnComplete(Reset);
    }

    private void Reset()
    {
        textWithAlpha.Alpha = 1f;
        textGameObject.transform.localPosition = Vector3.zero;
        textGameObject.SetActive(false);

        // Listeners receive this instance only once it is hidden and reset.
        TextShowedAction?.Invoke(this);
    }
}
