/*
 * Renders one entry of an age strip. SetNewItem swaps the icon, shows the shine divider only when
 * the entry is selected, and darkens the divider, icon and background while the entry is locked.
 * It also swaps the background sprite to match the selected state. The plain divider's Image is
 * looked up once and then reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgeScrollItem : MonoBehaviour, IScrollItem
{
    #region fields

    [SerializeField]
    private Image glow;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image backImage;

    [SerializeField]
    private Sprite selected;
    [SerializeField]
    private Sprite unSelected;

    [Header("Divide sprites")]
    [SerializeField]
    private GameObject simpleDivide;
    [SerializeField]
    private GameObject shineDivide;

    private Image simpleDivideImage;
    #endregion

    #region private methods

    /// <summary>
    /// Caches the Image on simpleDivide the first time it is needed, so later refreshes skip
    /// GetComponent.
    /// </summary>
    private Image GetDivide()
    {
        if (simpleDivideImage == null)
        {
            simpleDivideImage = simpleDivide.GetComponent<Image>();
        }
        return simpleDivideImage;
    }

    #endregion

    #region public methods

    public void SetNewItem(Sprite newSprite, bool isOpened, bool isSelected)
    {
        iconImage.sprite = newSprite;

        shineDivide.SetActive(isSelected);
        simpleDivide.SetActive(!isSelected);

        GetDivide().color = !isOpened ? Color.black : Color.white;
        // A locked icon is drawn black at half alpha, and a locked background is drawn black at
        // 0.4 alpha.
        iconImage.color = !isOpened ? Color.black.SetAlpha(0.5f) : Color.white;
        backImage.color = !isOpened ? Color.black.SetAlpha(0.4f) : Color.white;
        glow.enabled = isSelected;

        backImage.sprite = !isSelected ? unSelected : selected;
    }

    #endregion
}
