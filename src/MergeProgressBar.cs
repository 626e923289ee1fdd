/*
 * Holds a merge progress amount and plays its reward animation. StartAnimationOfGivingPrize
 * credits one diamond immediately and flies a copy of the diamond image to the diamond panel. On
 * arrival it removes that diamond and adds it back through the AddMoney overload with a true flag,
 * then plays a sound. Awake caches the fill rect and reference width, and OnValidate calls it so
 * they are set in the editor too.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MergeProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private RectTransform fullFillExample;

    [SerializeField]
    [Range(0, 1)]
    private float ammount;

    [SerializeField]
    GameObject diamondImage;
    [SerializeField]
    SoundName diamondAddedSound;

    private float width;
    private RectTransform fillImageRect;

    private void Awake()
    {
        fillImageRect = fillImage.GetComponent<RectTransform>();
        // Width of the full-fill reference rect, cached once.
        width = fullFillExample.rect.width;
    }

    public void SetNewAmmount(float value)
    {
        ammount = value;
    }

    [SerializeField]
    private RectTransform backGroundRectOfTopPanel;
    [SerializeField]
    private float heightBackGroundWithoutMergeScale;
    [SerializeField]
    private float heightBackGroundWithMergeScale;

    public void StartAnimationOfGivingPrize()
    {
        PlayerData.PlayerResourcesData.AddMoney(1, TypeMoney.Diamond);
        
        var diamond = Instantiate(diamondImage, GuiController.Instance.GetPopupController.GetPopupParent);
        // The copy starts at the screen point of the template's world position.
        diamond.transform.position = Camera.main.WorldToScreenPoint(diamondImage.transform.position);
        diamond.SetActive(true);
        var sequence = DOTween.Sequence();
        
        var dest = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetDiamondPanelPosition);
        
        // Move takes 2 s; scale grows to 3× over 0.7 s, then from 0.8 s returns to 1 over 1.1 s,
        // settling at 1.9 s.
        sequence.Append(diamond.transform.DOMove(dest, 2));
        sequence.Join(diamond.transform.DOScale(diamond.transform.localScale * 3, 0.7f));
        sequence.Join(diamond.transform.DOScale(1, 1.1f).SetDelay(0.8f));
        sequence.OnComplete(() =>
        {
            Object.Destroy(diamond.gameObject);
            // Remove and re-add keep the net balance at the one diamond credited at the start.
            PlayerData.PlayerResourcesData.RemoveMoney(1, TypeMoney.Diamond);
            PlayerData.PlayerResourcesData.AddMoney(1, TypeMoney.Diamond, true);

            SoundController.Play2D(diamondAddedSound);
        });
    }

    void OnValidate()
    {
        Awake();
        SetNewAmmount(ammount);
    }
}
