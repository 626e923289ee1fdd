/*
 * Loops the Image's alpha back and forth between two values with an endless yoyo tween.
 * ExecuteInEditMode and OnValidate let it run in the editor and rebuild when fields change.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageAlphaChanging : MonoBehaviour
{
    [SerializeField] private float fromAlpha;
    [SerializeField] private float toAlpha;
    [SerializeField] private float time;
    [SerializeField] private Ease easy;

    private Image image;
    private Tweener alphaChanging;
    private void Awake()
    {
        image = GetComponent<Image>();
        // Only the alpha changes on each step; the colour's RGB is kept.
        alphaChanging = DOVirtual.Float(fromAlpha, toAlpha, time, value => image.color = image.color.SetAlpha(value))
            .SetEase(easy).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnValidate()
    {
        // Kills the old tween before building a new one, so edits don't leave duplicate tweens
        // running.
        OnDestroy();
        Awake();
    }

    private void OnDestroy()
    {
        alphaChanging.Kill();
        alphaChanging = null;
    }
}
