/*
 * Main game screen controller that lays out region buttons from player progress and turns clicks
 * on them into region-change or restart requests. Other code calls Init, then reads the exposed
 * panels, positions and controllers; Start builds the region buttons from PlayerData.
 * TryChangeRegion and TryRestartGame only check conditions and raise success or failure events, so
 * subscribers perform the actual switch or restart.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class MainGameWindow : MonoBehaviour
{
    [SerializeField]
    private ShopsButtons shopsButtons;

    [SerializeField]
    private RegionButtonsController regionButtonsController;

    [SerializeField]
    private TabButtonSpript offerPurchaseTab;

    [SerializeField]
    private GameObject closeLabBigButton;

    [SerializeField]
    private CapsuleProgress capsuleProgress;

    [SerializeField]
    private Transform diamondTextTransform;

    [SerializeField]
    private Transform coinsTargetPosition;
    
    public event Action ChooseRegionFailedEvent;
    public event Action<int> ChooseRegionSuccessEvent;
    public event Action RestartGameFailedEvent;
    public event Action RestartGameSuccessEvent;

    /// <summary>
    /// Each call adds one more handler to the new-cat event, so this should run only once per
    /// window.
    /// </summary>
    public void Init()
    {
        offerPurchaseTab.Init();
        PlayerData.PlayerProgressData.OpenedNewCatEvent += () =>
        {
            RefreshAttentions();   
        };
    }

    public ShopsButtons GetShopsButtons { get { return shopsButtons; } }
    public CapsuleProgress GetCapsuleProgress { get { return capsuleProgress; } }
    public Vector3 GetDiamondPanelPosition { get { return diamondTextTransform.position; } }
    public Vector3 GetCoinsPanelPosition { get { return coinsTargetPosition.position; } }


    private void Start()
    {
        // Brings canvas layout up to date before the region buttons are configured.
        Canvas.ForceUpdateCanvases();

        RefreshRegionButtons();

    }

    public bool CanClickOnRegionButtons
    {
        set
        {
            regionButtonsController.CanClickOnButton = value;
        }
    }

    public RegionButtonsController GetRegionButtonsController
    {
        get { return regionButtonsController; }
    }

    /// <summary>
    /// Derives the visible buttons from the opened-region count. With three opened, ShowButtons(3)
    /// runs and the lock goes on index 3, or -1 if 4 exceeds MaxNumberOfRegion. With one opened the
    /// count becomes 0, so ShowButtons(0) runs and the lock goes on index 0. The restart button
    /// shows only while ActualRegion equals MaxNumberOfRegion minus one.
    /// </summary>
    public void RefreshRegionButtons()
    {
        int count = PlayerData.PlayerProgressData.GetCountOpenedRegions;

        if (count == 1) count = 0;
        
        regionButtonsController.ShowButtons(count);
        
        count += 1;

        regionButtonsController.ShowLockButton(count <= Constants.MaxNumberOfRegion ? count - 1 : -1);

        regionButtonsController.SetActiveRegionButton(PlayerData.ActualRegion, false);

        regionButtonsController.ShowRestartGameButton(PlayerData.ActualRegion + 1 == Constants.MaxNumberOfRegion);
    }

    /// <summary>
    /// An id of -1 is reported as a failed choice. Choosing the current region returns early and is
    /// not counted.
    /// </summary>
    public void TryChangeRegion(int idRegion)
    {
        if (idRegion == -1)
        {
            if (ChooseRegionFailedEvent != null) ChooseRegionFailedEvent();
            return;
        }

        if (PlayerData.ActualRegion == idRegion) return;

        // The counter is checked before it is incremented, so an interstitial can appear only from
        // the fourth counted change on. The ad timer is reset even when NoAds suppresses the ad.
        if (PlayerData.PlayerStatisticData.CountChangeRegions > 2 && DordevelLocator.getPlugin().IsInterstitialLoaded && AdsBehaviour.CanShowInterstitial)
        {
            if (!PlayerData.PlayerResourcesData.NoAds) DordevelLocator.getPlugin().ShowInterstitial();
            AdsBehaviour.ResetTimer();
        }

        PlayerData.PlayerStatisticData.CountChangeRegions += 1;

        regionButtonsController.ShowRestartGameButton(false);
        regionButtonsController.SetActiveRegionButton(idRegion, true);

        if (ChooseRegionSuccessEvent != null) ChooseRegionSuccessEvent(idRegion);
    }

    public void RefreshAttentions()
    {
    }

    public Vector3 GetOfferPurchaseButtonPosition
    {
        get { return offerPurchaseTab.transform.position; }
    }

    public void SetActiveOfferPurchaseButton(bool value)
    {
        if (value) offerPurchaseTab.ShowButton();
        else offerPurchaseTab.HideButton();
    }

    public void TryOpenOfferPopup()
    {
        GuiController.Instance.OpenOfferPurchase();
    }

    public void TryRestartGame()
    {
        // Success requires at least four opened cats in region 4. Either outcome is reported only
        // through the events.
        if (PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) < 4)
        {
            if (RestartGameFailedEvent != null) RestartGameFailedEvent();
        }
        else
        {
            if (RestartGameSuccessEvent != null) RestartGameSuccessEvent();
        }
    }

    public void LapPanelOpen()
    {
        closeLabBigButton.SetActive(true);
    }

    public void LabPanelClose()
    {
        closeLabBigButton.SetActive(false);
    }

    public GameObject GetTheFirstRegionButton()
    {
        return regionButtonsController.GetRegionButtons()[0].gameObject;
    }

    public GameObject GetTheSecondRegionButton()
    {
        return regionButtonsController.GetRegionButtons()[1].gameObject;
    }
}
