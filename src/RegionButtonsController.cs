/*
 * Manages the column of region buttons. It shows a given number of them, highlights the active one
 * by swapping sprites, and moves an arrow to that button's height. It also places a restart button
 * at the fifth button's x, toggles input through the canvas group, and raises an attention marker
 * on the first region when that region is full.
 */
using DG.Tweening;
using UnityEngine;

public class RegionButtonsController : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private RegionButton[] regionButtons = new RegionButton[Constants.MaxNumberOfRegion];
    [SerializeField]
    private LockRegionProgressButton lockButton;
    [SerializeField]
    private GameObject restartGameButton;

    [SerializeField]
    private Transform glow;
    [SerializeField]
    private Sprite enabledButtonSprite;
    [SerializeField]
    private Sprite disabledButtonSprite;
    [SerializeField]
    private Transform arrow;
    [SerializeField]
    private Sprite[] regionIcons = new Sprite[Constants.MaxNumberOfRegion];

    private Tween glowingTween;

    #region public methods

    public RegionButton[] GetRegionButtons()
    {
        return regionButtons;
    }

    public void ShowButtons(int numberOfButtons)
    {
        // Zero buttons hides the whole controller; otherwise only the first numberOfButtons
        // entries stay active.
        gameObject.SetActive(numberOfButtons != 0);
        for(int i = 0; i < regionButtons.Length; i++)
        {
            regionButtons[i].gameObject.SetActive(i < numberOfButtons);
        }
    }

    public void ShowLockButton(int idLockedRegion)
    {
        lockButton.gameObject.SetActive(false);
    }

    public void SetActiveRegionButton(int idRegionButton, bool withAnim = true)
    {
        // Forces a canvas rebuild first so layout positions are current and the arrow reads the
        // button's laid-out y.
        Canvas.ForceUpdateCanvases();
        for (int i = 0; i < regionButtons.Length; i++)
        {
            regionButtons[i].BackGroundImage.sprite = disabledButtonSprite;
        }
        regionButtons[idRegionButton].BackGroundImage.sprite = enabledButtonSprite;

        if (withAnim)
        {
            arrow.transform.DOMoveY(GetRegionButtons()[idRegionButton].transform.position.y, 0.5f);
        }
        else
        {
            arrow.transform.position = arrow.transform.position.SetY(GetRegionButtons()[idRegionButton].transform.position.y);
        }
        
        
    }

    public void ShowRestartGameButton(bool value)
    {
        // Aligns to index 4, so the array needs at least five buttons.
        restartGameButton.transform.position = restartGameButton.transform.position.SetX(regionButtons[4].transform.position.x);
        restartGameButton.SetActive(value);
    }

    public bool CanClickOnButton
    {
        set
        {
            canvasGroup.blocksRaycasts = value;
        }
    }

    public void CheckFullOfTheFirstRegion()
    {
        // While the player is in region 0, that region's attention marker stays off.
        if (PlayerData.ActualRegion == 0)
        {
            regionButtons[0].SetActiveAttention(false);
            return;
        }

        // Region 0 counts as full when capsules plus region-0 cats reach the region cap. The
        // analytics call fires only when the marker switches on, not on every check.
        if (PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0) >= Constants.MaxNumberOfObjectsInRegion)
        {
            if (!regionButtons[0].AttentionObject.activeSelf)
            {
                Analitics.TheFirstRegionIsFullNotify();
                regionButtons[0].SetActiveAttention(true);
            }
        }
        else
        {
            regionButtons[0].SetActiveAttention(false);
        }
    }

    #endregion
}
