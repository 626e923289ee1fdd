/*
 * Renders one creature entry. It sets the sprite, shows the shine divider only when the entry is
 * selected, and while the entry is locked hides the creature with a clear colour and blackens the
 * divider. Opened entries get a grey-blue divider tint. The divider Image is cached on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatureScrollItem : MonoBehaviour, IScrollItem
{
    #region fields

    [SerializeField]
    private Image glow;
    [SerializeField]
    private Image creatureImage;

    [Header("Divide sprites")]
    [SerializeField]
    private GameObject simpleDivide;
    [SerializeField]
    private GameObject shineDivide;

    private Image simpleDivideImage;

    #endregion

    #region private methods

    /// <summary>
    /// Looked up once on first use, then reused on every later refresh.
    /// </summary>
    private Image GetDivide()
    {
        if(simpleDivideImage == null)
        {
            simpleDivideImage = simpleDivide.GetComponent<Image>();
        }
        return simpleDivideImage;
    }

    #endregion

    #region public methods
    public void SetNewItem(Sprite newSprite, bool isOpened, bool isSelected)
    {
        creatureImage.sprite = newSprite;

        shineDivide.SetActive(isSelected);
        simpleDivide.SetActive(!isSelected);

        GetDivide().color = !isOpened ? Color.black : new Color(0.7490196f, 0.7647059f, 0.8039216f);
        creatureImage.color = !isOpened ? Color.clear : Color.white;
        glow.enabled = isSelected;
    }

    #endregion
}
