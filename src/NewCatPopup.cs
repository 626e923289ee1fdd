/*
 * Announces a newly opened creature. SetCatInfo must be called before showing it, to fill the
 * texts and compute openedCats. When openedCats equals CatsInEachRegion, the region is complete:
 * the first OK press crossfades to a second part about the new age, and on open the age texts and
 * icons are filled. On open, one diamond is added with a false flag. On close, a diamond object
 * flies to the diamond panel, where that diamond is removed and added again with default
 * arguments. On region completion, a creature object flies to the region button.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Debug = UnityEngine.Debug;

public class NewCatPopup : FallAnimationPopup
{
    #region InspectorField

    [SerializeField] 
    private Text titleOfFirstPartOfPopup;
    [SerializeField] 
    private Text nameOfAge;
    [SerializeField] 
    private Text descriptionOfAge;
    [SerializeField] 
    private Text remainCreaturesToUnlockAge;
    [SerializeField] 
    private CanvasGroup firstPartOfPopup;
    [SerializeField] 
    private CanvasGroup secondPartOfPopup;
    [SerializeField]
    private Button okButton;
    [SerializeField] 
    private AgeOfCreaturesProgress ageOfCreaturesProgress;
    [SerializeField]
    private AgeScrollManager ageScrollManager;
    [SerializeField]
    private CreatureScrollManager creatureScrollManager;
    [SerializeField] 
    private Image imageCat;
    [SerializeField]
    private Text nameCat;
    [SerializeField]
    private Text descCat;
    [SerializeField] 
    private Image imageIconAge;
    [SerializeField] 
    private Image imageIconRegion;
    [Header("Settings of popup window")]
    [SerializeField] 
    private Sprite[] iconsOfRegions = new Sprite[Constants.MaxNumberOfRegion];
    [SerializeField] 
    private Sprite[] iconsOfAges = new Sprite[4];
    [SerializeField] 
    private SoundName openNewCatSound;
    [SerializeField] 
    private SoundName openNewAgeSound;
    [SerializeField] 
    private SoundName diamondAddedSound;
    [SerializeField] 
    private GameObject creatureAnimObject;
    [SerializeField] 
    private GameObject diamondAnimObject;

    private int idCat;
    private int idRegion;
    private int openedCats;
    
    private bool isRemainShown;

    [SerializeField][Range(0f,1f)]
    private float changePartOfWindow;

    #endregion

    /// <summary>
    /// Lets the inspector slider preview the crossfade between the two parts.
    /// </summary>
    private void OnValidate()
    {
        ChangePartOfWindow(changePartOfWindow); 
    }

    /// <summary>
    /// 0 shows only the first part and 1 only the second. The OK button stays disabled mid-fade:
    /// 0.5 disables it, while 0 and 0.95 enable it.
    /// </summary>
    public void ChangePartOfWindow(float value)
    {
        changePartOfWindow = value;
        firstPartOfPopup.alpha = 1f - value;
        secondPartOfPopup.alpha = value;
        okButton.enabled = !(value > 0f && value < 0.9f);
    }

    public void PressOk()
    {
        // Closes unless a region was just completed and the second part isn't shown yet. In that
        // case it starts a 0.4 s crossfade instead, and a later press closes.
        if (changePartOfWindow > 0.9f || openedCats != Constants.CatsInEachRegion)
        {
            PressYes();
            return;
        }

        secondPartOfPopup.gameObject.SetActive(true);
        DOVirtual.Float(0f, 1f, 0.4f, ChangePartOfWindow);
        SoundController.Play2D(openNewAgeSound);
    }

    public void SetCatInfo(int idCat)
    {
        secondPartOfPopup.gameObject.SetActive(false);
        Analitics.CatWasOpened(idCat);

        SoundController.Play2D(openNewCatSound);
        
        CatDBItem catInfo =
            CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);

        this.idCat = idCat;
        idRegion = catInfo.IdRegion;
        imageCat.sprite = catInfo.CatSprite;
        nameCat.text = Localizator.Translate(catInfo.Name, SystemLanguage.Unknown);
        descCat.text =
            Localizator.Translate(Localizator.Translate($"Universe0_Description{idCat}_full", SystemLanguage.Unknown),
                SystemLanguage.Unknown);

        creatureScrollManager.RefreshCreatureScroll(idCat + 1);
        // Example with 5 cats per region: a count of 3 gives 2 and 3 remaining. A count of 1 gives
        // 0, which becomes 5, so remaining is 0 and the region-complete paths run.
        openedCats = PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(idRegion) - 1;
        if (openedCats == 0)
            openedCats = Constants.CatsInEachRegion;

        int remaining = Constants.CatsInEachRegion - openedCats;
        remainCreaturesToUnlockAge.text = string.Format("{0} {1}", remaining,
            Localizator.Translate("openNewAgeName" + idRegion, SystemLanguage.Unknown));
        ChangePartOfWindow(0f);
        ageOfCreaturesProgress.RefreshCreatureScroll();

        WikiDetailPopup.HasNew = true;

    }

    /// <summary>
    /// Acts only while isRemainShown is false, closing this popup before opening the wiki detail.
    /// </summary>
    public void ShowWiki()
    {
        if (!isRemainShown)
        {
            PressYes();
            GuiController.Instance.OpenWikiDetailPopup(idCat);
        }
    }

    public void Start()
    {
    }

    protected override void OnOpenWindowComplete()
    {
        base.OnOpenWindowComplete();
        // Added with a false flag, then balanced when the flying diamond lands in
        // OnCloseWindowComplete.
        PlayerData.PlayerResourcesData.AddMoney(1d, TypeMoney.Diamond, false);

        var seq = DOTween.Sequence();
        // Two 0.4 s scale steps, looped 4 times as a yoyo, make the creature image pulse.
        seq.SetLoops(4, LoopType.Yoyo);
        seq.Append(imageCat.transform.DOScale(Vector3.one * 0.9f, 0.4f));
        seq.Append(imageCat.transform.DOScale(Vector3.one, 0.4f));

        if (openedCats != Constants.CatsInEachRegion)
            return;

        Analitics.RegionWasOpened(idRegion);

        nameOfAge.text = Localizator.Translate("openNewAgeName" + idRegion, SystemLanguage.Unknown);
        descriptionOfAge.text = Localizator.Translate("openNewAgeDesc" + idRegion, SystemLanguage.Unknown);

        imageIconRegion.sprite = iconsOfRegions[idRegion];
        // Age icons are indexed one lower than region icons.
        imageIconAge.sprite = iconsOfAges[idRegion-1];

        ageScrollManager.RefreshCreatureScroll(idRegion+1);
    }

    protected override void OnCloseWindowComplete()
    {
        base.OnCloseWindowComplete();
        // Forces a layout refresh so the target panel positions are current before the
        // world-to-screen conversion.
        Canvas.ForceUpdateCanvases();
        Sequence diamondSequence = DOTween.Sequence();
        Vector3 diamondIconPosition = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetDiamondPanelPosition);
        // The diamond travels for 2 s. Its scale doubles over 0.7 s, then returns to 1 over 1.1 s
        // starting at 0.8 s.
        diamondSequence.Append(diamondAnimObject.transform.DOMove(diamondIconPosition,2f));
        diamondSequence.Join(diamondAnimObject.transform.DOScale(diamondAnimObject.transform.localScale * 2,0.7f));
        diamondSequence.Join(diamondAnimObject.transform.DOScale(1,1.1f).SetDelay(0.8f));
        diamondSequence.OnComplete((() =>
        {
            Destroy(diamondAnimObject.gameObject);
            // Replaces the diamond added on open with a call using the default arguments, then
            // plays the sound.
            PlayerData.PlayerResourcesData.RemoveMoney(1d, TypeMoney.Diamond, false,false);
            PlayerData.PlayerResourcesData.AddMoney(1d, TypeMoney.Diamond);
            SoundController.Play2D(diamondAddedSound);
        }));


        if (openedCats != Constants.CatsInEachRegion)
            return;
        
        Sequence seqAnimForCat = DOTween.Sequence();
        // The creature object flies to this region's button and shrinks to 0.3. On landing, the
        // button shows an attention mark unless the player is already in that region or a region
        // change is running.
        Vector3 creatureIconPosition = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[idRegion].transform.position);
        seqAnimForCat.Append(creatureAnimObject.transform.DOMove(creatureIconPosition,1f));
        seqAnimForCat.Join(creatureAnimObject.transform.DOScale(0.3f,1f));
        seqAnimForCat.OnComplete((() =>
        {
            Destroy(creatureAnimObject.gameObject);
            if (PlayerData.ActualRegion != idRegion && !GameController.Instance.IsChangingRegion)
            {
                GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[idRegion]
                    .SetActiveAttention(true);
            }
        }));
    }

    /// <summary>
    /// Moves the animation objects to the popup's parent as the last siblings. They then draw on
    /// top and remain active after the popup itself is deactivated.
    /// </summary>
    public override void Close()
    {
        base.Close();
        diamondAnimObject.transform.SetParent(transform.parent);
        diamondAnimObject.transform.SetAsLastSibling();
        if (openedCats != Constants.CatsInEachRegion)
            return;
        creatureAnimObject.transform.SetParent(transform.parent);
        creatureAnimObject.transform.SetAsLastSibling();
    }
}
