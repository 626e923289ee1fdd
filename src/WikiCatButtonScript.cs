/*
 * Cat encyclopedia button. Init shows the cat's sprite if it is opened, otherwise a placeholder,
 * and hides the important marker. A click runs the stored callback, then opens the detail popup
 * for that cat id whether or not it is opened.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dordevel;

public class WikiCatButtonScript : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image catImage;
    [SerializeField] private Sprite defaultCatSprite;
    [SerializeField] private Transform importantIco;

    private int idCat;

    private Action callBack;

    public void Init(int idCat, bool isOpened, Action callBack)
    {
        this.callBack = callBack;
        this.idCat = idCat;
        catImage.sprite = isOpened ? CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).CatSprite : defaultCatSprite;
        importantIco.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (callBack != null) callBack();
        GuiController.Instance.OpenWikiDetailPopup(idCat);
    }
}
