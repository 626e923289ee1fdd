/*
 * A card popup showing one cat's details, with arrows that step through the cats of the current
 * universe. Unopened cats show placeholders. Each switch slides the card in from the side the
 * player moved toward and fades the image in. The last shown index is static, so the slide
 * direction and the Next and Prev buttons carry on across openings.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WikiDetailPopup : ScaleGrowUpAnimationPopup {
    /// <summary>
    /// Static flag cleared whenever the wiki or a cat card is viewed.
    /// </summary>
    public static bool HasNew;

    [Header("Settings of popup window")]
    [SerializeField] private Text nameText;
    [SerializeField] private Image catImage;
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private Text cpsText;
    [SerializeField] private Text metersText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private GameObject leftButton;
    [SerializeField] private GameObject rightButton;

    [SerializeField] private Sprite defaultCatSprite;

    /// <summary>
    /// Index of the last shown cat. It starts at -1 so the first card slides in from the right.
    /// </summary>
    static int lastIdCat = -1;

    private CatDBItem[] cats;
    private int openedCats;

    private Sequence sequence;
    private Vector3 baseImagePosition;

    protected override void Init() {
        base.Init();
        // The card stays hidden until SetCat fills it.
        rectTransform.gameObject.SetActive(false);
        cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        // Clamped so that an opened count larger than the list still marks exactly the cats that
        // exist.
        openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);
        baseImagePosition = rectTransform.anchoredPosition;
        HasNew = false;
    }

    public void SetCat(int idCat) {
        HasNew = false;
        // Cats are opened in index order, so an index below the opened count means opened.
        bool opened = idCat < openedCats;
        if (opened) {
            PlayerData.PlayerProgressData.SetCatAsShowedInWiki(idCat);
        }
        CatDBItem cat = opened ? CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat) : null;
        nameText.text = opened ? Localizator.Translate(cat.Name) : "???";
        catImage.sprite = opened ? cat.CatSprite : defaultCatSprite;
        float cpsBonus = UpgradeDB.GetBonusForCreature(cat);
        // Green marks a bonus multiplier above about 1, meaning an upgrade has raised this cat's
        // earnings.
        cpsText.color = cpsBonus > 1.01f ? Color.green : Color.white;
        cpsText.text = opened ? GameHelper.FormatPrice(cpsBonus * cat.CoinPerSecond) : "?";
        metersText.text = opened ? cat.Meters : "?";
        descriptionText.text = opened ? Localizator.Translate(string.Format("Universe0_Description{0}_full", idCat)) : "???";
        catImage.color = catImage.color.SetAlpha(0);
        rectTransform.gameObject.SetActive(true);
        ResetSequence();
        // Going from cat 3 to 4 starts the card at x=200. Going back, or showing the same cat
        // again, starts it at x=-200. It then slides to 0 over 0.2 seconds.
        rectTransform.anchoredPosition = baseImagePosition.SetX(idCat <= lastIdCat ? -200 : 200);
        sequence = DOTween.Sequence();
        sequence.Append(rectTransform.DOAnchorPosX(0, 0.2f));
        sequence.Join(catImage.DOFade(1, 0.2f));
        // Hiding the arrows at the first and last cat keeps NextCat and PrevCat inside the array.
        leftButton.SetActive(idCat != 0);
        rightButton.SetActive(idCat != cats.Length - 1);
        lastIdCat = idCat;
    }

    void ResetSequence() {
        if (sequence != null) {
            sequence.Kill();
        }
        sequence = null;
    }

    public void NextCat() {
        SetCat(lastIdCat + 1);
    }

    public void PrevCat() {
        SetCat(lastIdCat - 1);
    }

}
