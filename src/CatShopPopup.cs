/*
 * A falling shop popup that lists creatures and buys them for an ad, coins or diamonds. Init
 * restores the shared scroll position, builds a number of shop elements derived from player
 * progress, and wires each element's buy request to TryBuyHandler. A purchase first checks the
 * creature's region capacity, then charges by currency. On success it spawns the creature and
 * shows a bubble. When funds are short, the shop closes and a no-money popup is opened that can
 * reopen the shop.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Random = UnityEngine.Random;

public class CatShopPopup : FallAnimationPopup
{
    #region Constants

    /// <summary>
    /// The last this-many elements get true as their third Init argument.
    /// </summary>
    private const int CreaturesForCrystalls = 2;

    #endregion

    #region Fields

    /// <summary>
    /// Static, so the scroll offset carries over between popup instances: Close saves it and Init
    /// restores it.
    /// </summary>
    private static float lastYPositionOfScrollPanel;
    #endregion
    #region InspectorFields

    [Header("Settings of popup window")]
    private GOStack<Bubble> bubbleCatStack;

    [SerializeField] 
    private GameObject bubbleCatPrefab;
    #endregion
    [SerializeField]
    private Transform parentForCatsShopElems;
    [SerializeField]
    private GameObject catShopElemPrefab;
    private List<CatShopElem> shopElements;
    private RectTransform scrollPanel;

    public GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        // Reads the first built element, so Init must have created at least one.
        return shopElements[0].GetBuyForCoinsButton();
    }

    protected override void Init()
    {
        base.Init();
        scrollPanel = parentForCatsShopElems.GetComponent<RectTransform>();
        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);
        
        bubbleCatStack = new GOStack<Bubble>();
        bubbleCatStack.Init(bubbleCatPrefab, PopupWindowRectTransform.transform, 5);

        int openedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        int catsInUniverse = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        // Example: 6 opened cats give 6 - 4 + 2 = 4 elements; 1 opened cat gives -1, which is
        // clamped up to 1. The upper limit is one fewer than the cats in the universe.
        int showCatsCount = Mathf.Clamp(openedCats - 4 + CreaturesForCrystalls, 1, catsInUniverse - 1);
        
        shopElements = new List<CatShopElem>(catsInUniverse);
        ShowCatElements(showCatsCount);
        // The bubble pool was created just above, so resetting it here starts the popup with an
        // empty pool state.
        bubbleCatStack.Reset();
    }

    private void ShowCatElements(int count)
    {
        for (int i = 0; i < count; i++)
        {
            CatShopElem catShopElem = Instantiate(catShopElemPrefab, parentForCatsShopElems).GetComponent<CatShopElem>();
            catShopElem.transform.localScale = Vector3.one;
            catShopElem.TryBuyEvent += TryBuyHandler;
            // Example with count 4: the element at i = 1 gets isForKing, and i = 2 and 3 get true
            // as the third argument.
            bool isForKing = i == count - 1 - CreaturesForCrystalls;
            catShopElem.Init(i, isForKing, i >= count - CreaturesForCrystalls);
            shopElements.Add(catShopElem);
        }
    }

    private void TryBuyHandler(CatShopElem elem, TypeMoney typeMoney)
    {
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, elem.GetIdCat);
        // Capsules count toward occupied space only in region 0. When the region is full and no
        // tutorial is active, the no-room popup opens and nothing is charged.
        int occupiedSpacesForCats = catInfo.IdRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0;
        occupiedSpacesForCats += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.IdRegion);
        if (occupiedSpacesForCats >= Constants.MaxNumberOfObjectsInRegion && !TutorialController.Instance.IsTutorialActive())
        {
            GuiController.Instance.OpenNoRoomPopup(elem.GetIdCat, true);
            Close();
            return;
        }

        switch (typeMoney)
        {
            case TypeMoney.Free:
            {
                // The creature is granted only inside the ad's success callback, so nothing
                // happens here if the ad never completes.
                DordevelLocator.getPlugin().ShowRewardedVideoAd(() =>
                {
                    Analitics.AdsShowFreeCat(elem.GetIdCat);
                    CatBoughtHandler(elem);
                }, null);

                break;
            }
            case TypeMoney.Coin:
            {
                // A false result is treated as insufficient coins. On success the purchase is
                // recorded before analytics reads the updated bought count.
                if (PlayerData.PlayerResourcesData.RemoveMoney(elem.GetCoinsPrice, TypeMoney.Coin))
                {
                    PlayerData.PlayerProgressData.CatWasBought(elem.GetIdCat,TypeMoney.Coin);
                    PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtCatsForCoins++;
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    elem.RefreshAfterBought();
                    Analitics.TryBuyCat(TypeMoney.Coin, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Coin), true);
                    CatBoughtHandler(elem);
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Coin, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Coin), false);
                    CallNoCoinsPopup();
                }

                break;
            }
            case TypeMoney.Diamond:
            {
                if (PlayerData.PlayerResourcesData.RemoveMoney((ulong)elem.GetDiamondPrice, TypeMoney.Diamond))
                {
                    PlayerData.PlayerProgressData.CatWasBought(elem.GetIdCat,TypeMoney.Diamond);
                    PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtCatsForDiamonds++;
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    elem.RefreshAfterBought();
                    Analitics.TryBuyCat(TypeMoney.Diamond, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Diamond), true);
                    CatBoughtHandler(elem);
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Diamond, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Diamond), false);
                    CallNoDiamondsPopup();
                }

                break;
            }
        }
        
        // Runs after every branch, including failed payments and ads that haven't finished yet.
        GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
    }

    /// <summary>
    /// Every element re-evaluates its access on each fixed step while the popup object is active.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < shopElements.Count; i++)
            shopElements[i].RefreshAccess();
    }

    /// <summary>
    /// The creature is always spawned. During a tutorial the bubble and the possible auto-close are
    /// skipped.
    /// </summary>
    private void CatBoughtHandler(CatShopElem elem)
    {
        GameController.Instance.CreateCat(elem.GetIdCat, CatsLifeZone.GetRandomVector2, true);

        if (TutorialController.Instance.IsTutorialActive())
            return;

        Bubble bubble = bubbleCatStack.Get();
        bubble.ShowAt(elem.GetPositionOfCatImage, Vector3.one, elem.GetSpriteOfCat);
        if (PlayerData.PlayerProgressData.IsCountOfCatBougth1()) 
            Close();
    }

    /// <summary>
    /// Closes the shop first. Answering either Yes or No in the no-coins popup opens the shop
    /// again.
    /// </summary>
    private void CallNoCoinsPopup()
    {
        Close();
        Action openCatsShopOpenedEvent = () => GuiController.Instance.OpenCatsShopPopup();
        var noCoinsPopup = GuiController.Instance.OpenNoCoinsPopup();
        noCoinsPopup.NoEvent += openCatsShopOpenedEvent;
        noCoinsPopup.YesEvent += openCatsShopOpenedEvent;
    }

    /// <summary>
    /// Unlike the coins case, only No in the no-diamonds popup reopens the shop.
    /// </summary>
    private void CallNoDiamondsPopup()
    {
        Close();
        Action openCatsShopOpenedEvent = () => GuiController.Instance.OpenCatsShopPopup();
        var noDiamondsPopup = GuiController.Instance.OpenNoDiamondsPopup();
        noDiamondsPopup.NoEvent += openCatsShopOpenedEvent;
    }

    /// <summary>
    /// Stores the scroll offset for the next instance's Init.
    /// </summary>
    public override void Close()
    {
        base.Close();
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
}
