/*
 * Owns the main canvas and the popup layer: it opens every popup through one helper, tracks which
 * are open and blocks input to the main canvas while they show. Init wires player data, the main
 * window and back-press events, and starts the background on region 0. A region change starts the
 * background transition and raises StartChangeRegionEvent at once; the region is saved and
 * EndChangeRegionEvent raised only when the background finishes. Restart, purchase and ad flows go
 * from main window events to popups, and game logic responds through the events raised here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Wazzapps;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class GuiController : MonoBehaviour {
	/// <summary>
	/// Assigned in Init; popups and game logic use it as the single point of access to the GUI.
	/// </summary>
	public static GuiController Instance;

	#region events
	/// <summary>
	/// Static; raised each time a popup is added to or removed from the active list.
	/// </summary>
	public static event Action  ChangedCountOfActivePopupEvent;
	public event Action<int> StartChangeRegionEvent;
	public event Action EndChangeRegionEvent;
	public event Action StartMagnetProcessEvent;
	public event Action StartRestartGameEvent;
	#endregion

	public MainGameWindow MainGameWindow;

	[SerializeField]
	private GuiPopupController guiPopupController;
	[SerializeField]
	private GuiUnblurController guiUnblurController;

	[SerializeField]
	private GameObject blockPanelOfMainCanvas;
	[SerializeField]
	private GameObject blockPanelOfPopupCanvas;

	[SerializeField]
	private BackGroundChangerScript backGroundChangerScript;

	[SerializeField]
	private BlurManager blurManager;
    
	[SerializeField]
	private DiamondPanelGlare diamondGlareAnimation;

	[SerializeField]
	private Transform cpsTargetTransform;

	public Transform CpsTargetTransform { get { return cpsTargetTransform; } }

	/// <summary>
	/// Popups opened through OpenPopup that have not yet raised ClosedEvent; the capacity of 5 is
	/// only an initial size.
	/// </summary>
	private List<BasePopup> activePopups;
	private GraphicRaycaster graphicRaycasterOfBlockPanelOfMainCanvas;

	public void Init ()
	{
		blurManager.Init();
		Instance = this;
		// The raycaster is added at runtime so SetBlockOfMainCanvas can choose which objects it
		// blocks.
		graphicRaycasterOfBlockPanelOfMainCanvas = blockPanelOfMainCanvas.AddComponent<GraphicRaycaster> ();
		SetBlockOfMainCanvas (false);
		SetBlockOfPopupCanvas (false);
		MainGameWindow.Init ();

		PlayerData.PlayerProgressData.OpenedNewCatEvent += MainGameWindow.RefreshRegionButtons;
		MainGameWindow.ChooseRegionSuccessEvent += StartChangeRegion;


		MainGameWindow.RestartGameFailedEvent += OpenFailRestartGamePopup;
		MainGameWindow.RestartGameSuccessEvent += OpenSuccessRestartGamePopup;
		// The diamond glare plays only while no popup is open.
		BasePopup.CountPopupsChangedEvent += (value) =>
		{
			if(value == 0)
			diamondGlareAnimation.StartGlaring();
			else
			{
				diamondGlareAnimation.StopGlaring();
			}
		};

		backGroundChangerScript.Init ();
		backGroundChangerScript.StartChangeRegion (0, false, Constants.TimeOfChangingBackgrounds);

		activePopups = new List<BasePopup> (5);

		guiUnblurController.Init ();
		// Blur changes to the money information are skipped while exactly one popup is open.
		BasePopup.BlurChangedEvent += () => 
		{
			if (BasePopup.GetCountPopups == 1)
			{
				return;
			}
			guiUnblurController.SetBlurMoneyInformation();
		};

		// A back press opens the quit popup only when no popup is open.
		BackPressHandler.BackPressEvent += () => {
			if(BasePopup.GetCountPopups==0)
			OpenQuitPopup();
		};
	}

	public GuiPopupController GetPopupController
	{
		get { return guiPopupController; }
	}

	/// <summary>
	/// Returns the first open popup assignable to T, or null when there is none.
	/// </summary>
	public T GetActivePopup<T>() where T: BasePopup
	{
		return (T)activePopups.FirstOrDefault(x => x is T);
	}

	public void SetBlockOfMainCanvas(bool value, bool canClickGameObjects = true)
	{
		blockPanelOfMainCanvas.SetActive(value);
		// With canClickGameObjects the raycaster's blocking objects are set to TwoD, otherwise to
		// None.
		if (canClickGameObjects)
		{
			graphicRaycasterOfBlockPanelOfMainCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.TwoD;
		}
		else
		{
			graphicRaycasterOfBlockPanelOfMainCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.None;
		}
	}

	public void SetBlockOfPopupCanvas(bool value)
	{
		blockPanelOfPopupCanvas.SetActive(value);
	}

	private void StartChangeRegion(int idRegion)
	{
		Analitics.WorldButtonPressed(idRegion);
		// Each call adds a handler that stores the new region and raises EndChangeRegionEvent once
		// the background has changed. Because of this order, PlayerData.ActualRegion still holds
		// the old region while StartChangeRegionEvent subscribers run.
		backGroundChangerScript.BackGroundChangedEvent += () =>
		{
			PlayerData.ActualRegion = idRegion;

			if (EndChangeRegionEvent != null)
			{
				EndChangeRegionEvent();
			}
		};
		backGroundChangerScript.StartChangeRegion(idRegion, true, Constants.TimeOfChangingBackgrounds);

		if (StartChangeRegionEvent != null)
		{
			StartChangeRegionEvent(idRegion);
		}
	}
		
	#region Opening popups
	public void OpenCatsShopPopup()
	{
		// An interstitial ad is considered from the second opening on, when one is loaded and the
		// ad timer allows it. With NoAds set the ad is skipped, but the timer is still reset.
		if (PlayerData.PlayerStatisticData.CountOpenedCatsShop != 0) {

			if (WazzappsLocator.getPlugin().IsInterstitialLoaded && AdsBehaviour.CanShowInterstitial) {

				if (PlayerData.PlayerResourcesData.NoAds == false) {
					
					WazzappsLocator.getPlugin().ShowInterstitial ();
				}

				AdsBehaviour.ResetTimer ();
			}
		}
			

		guiUnblurController.SetUnblurMoneyInformation ();
		BasePopup popup = OpenPopup (TypePopup.CatsShop);
		// Closing the shop restarts the lighting of active cats.
		popup.ClosedEvent += (BasePopup value) => {
			GameController.Instance.StartShowLightings ();
		};

		PlayerData.PlayerStatisticData.CountOpenedCatsShop += 1;
	}

	public BasePopup OpenDoubleCoinsPopup()
	{
		// Income is recomputed first so the popup works from the current rate.
		GameController.Instance.CalculateCoinsPerSecond ();
		return OpenPopup (TypePopup.DoubleCoins);
	}

	public void OpenDoubleCoinsInfoPopup()
	{
		OpenDoubleCoinsPopup ();
	}

	public void OpenFailRestartGamePopup()
	{
		OpenPopup (TypePopup.FailRestartGame);
	}

	public NewCatPopup OpenNewCatPopup()
	{
		return OpenPopup (TypePopup.NewCat) as NewCatPopup;
	}

	public BasePopup OpenNoCoinsPopup()
	{
		guiUnblurController.SetUnblurMoneyInformation ();
		return OpenPopup(TypePopup.NoCoins);
	}

	public BasePopup OpenNoDiamondsPopup()
	{
		guiUnblurController.SetUnblurMoneyInformation ();
		return OpenPopup(TypePopup.NoDiamonds);
	}

	public void OpenNoGoodsInformation(string text)
	{
		NoGoodsInformationPopup popup = (NoGoodsInformationPopup)OpenPopup(TypePopup.NoGoodsInformation);
		popup.SetText(text);
	}

	public void OpenStartCollectPopup(double coins)
	{
		StartCollectPopup popup = (StartCollectPopup)OpenPopup (TypePopup.StartCollectPopup);
		popup.SetCoins (coins);
	}

	public void OpenNoRoomPopup(int idCat, bool willOpenCatsShopPopup = true)
	{
		NoRoomPopup popup = (NoRoomPopup)OpenPopup (TypePopup.NoRoom);
		// The Yes answer leads on to the cats shop unless the caller turns that off.
		if (willOpenCatsShopPopup) {
			popup.YesEvent += OpenCatsShopPopup;
		}
		popup.SetCatId (idCat);
	}

	public void OpenOfferPurchase()
	{
		OpenPopup (TypePopup.OfferPurchase);
	}

	public void OpenMagnetForVideoPopup(Action onYes)
	{
		var popup = OpenPopup(TypePopup.GetMagnetsForVideoPopupPrefab);
		// Removing before adding keeps this handler from being attached twice to the same popup.
		popup.YesEvent -= onYes;
		popup.YesEvent += onYes;
	}

	public void OpenRateUsPopup() 
	{
		BasePopup basePopup = OpenPopup(TypePopup.RateUs);
		basePopup.YesEvent += () => {
			Analitics.RatedUs(true);
			Application.OpenURL("market://details?id=com.selrarel.alien.evolution");
		};
		basePopup.NoEvent += () => {
			Analitics.RatedUs(false);
		};
	}

	public void OpenSettingsPopup()
	{
		OpenPopup (TypePopup.Settings);
	}

	public void OpenStoreDiamond()
	{
		Analitics.InnappWindowOpen();
		OpenPopup(TypePopup.StoreDiamonds);
	}

	public void OpenSuccessRestartGamePopup()
	{
		// Yes raises StartRestartGameEvent, which GameController handles by resetting the game.
		OpenPopup(TypePopup.SuccessRestartGame).YesEvent += () =>
		{
			if (StartRestartGameEvent != null)
			{
				StartRestartGameEvent();
			}
		};
	}

	public void OpenTakeDiamondGoods(int count, TypeMoney typeMoney, string id)
	{
		TakeDiamondGoodsPopup popup = (TakeDiamondGoodsPopup)OpenPopup (TypePopup.TakeDiamondGoods);
		popup.SetGoods (id);
		// Either answer runs the same action, which removes the bought amount and then adds it
		// again, the second time with AddMoney's default arguments.
		Action onAnswer = () => {
			PlayerData.PlayerResourcesData.RemoveMoney (count, typeMoney, false, false);
			PlayerData.PlayerResourcesData.AddMoney (count, typeMoney);
		};
		popup.YesEvent += onAnswer;
		popup.NoEvent += onAnswer;
	}


	public void OpenUpgradePopup()
	{
		guiUnblurController.SetUnblurMoneyInformation ();
		// Same interstitial rule as the cats shop: no ad on the first opening.
		if (PlayerData.PlayerStatisticData.CountOpenedUpgradeShop != 0) {
			if (WazzappsLocator.getPlugin().IsInterstitialLoaded && AdsBehaviour.CanShowInterstitial) {
				if (PlayerData.PlayerResourcesData.NoAds == false) {
					
					WazzappsLocator.getPlugin().ShowInterstitial ();
				}
				AdsBehaviour.ResetTimer ();
			}
		}
		OpenPopup (TypePopup.Upgrade);
		PlayerData.PlayerStatisticData.CountOpenedUpgradeShop += 1;
	}


	public void OpenWikiDetailPopup(int idCat)
	{
		WikiDetailPopup popup = (WikiDetailPopup)OpenPopup(TypePopup.WikiDetail);
		popup.SetCat(idCat);
		// Closing the detail view returns to the wiki list.
		popup.NoEvent += OpenWikiPopup;
	}

	public void OpenWikiPopup()
	{
		// Unlike the shops, the interstitial may show on every opening here.
		if (WazzappsLocator.getPlugin().IsInterstitialLoaded && AdsBehaviour.CanShowInterstitial) {

			if (PlayerData.PlayerResourcesData.NoAds == false) {
				
				WazzappsLocator.getPlugin().ShowInterstitial ();
			}
			AdsBehaviour.ResetTimer ();
		}
		Analitics.OpenWikiPopup();
		OpenPopup(TypePopup.Wiki);
        PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfOpenedWikiPopup++;
	}



    private void OpenQuitPopup()
    {
        var quitPopup = OpenPopup(TypePopup.Quit);

        // Yes quits the application.
        quitPopup.YesEvent += Application.Quit;    
    }
	#endregion

	public void OpenOfferContinueX2Popup()
	{
		Analitics.AdsRequestDoubleCoins (1);
		OpenPopup (TypePopup.OfferContinueX2);
	}

	[ContextMenu("MoneyBoxMultiply")]
	public void OpenOfferMultiplyMoneyBoxPopup()
	{
		OpenPopup (TypePopup.OfferMultiplyMoneyBox);
	}

	private BasePopup OpenPopup(TypePopup type)
	{
		// Each popup blocks the main canvas while shown. On close, the block is lifted unless a
		// magnet is active, the popup leaves the active list and the count event fires. The popup
		// block panel is then moved to the end of its sibling order.
		BasePopup popup = guiPopupController.OpenPopup(type);
		SetBlockOfMainCanvas(true);
		popup.SafeShow ();
			
		popup.ClosedEvent += (BasePopup popupTemp) => 
		{
			if (!PlayerData.IsMagnetActivated)
			{
				SetBlockOfMainCanvas(false);
			}
			activePopups.Remove(popupTemp);

			if (ChangedCountOfActivePopupEvent != null)
			{
				ChangedCountOfActivePopupEvent();
			}
		};

		activePopups.Add(popup);

		blockPanelOfPopupCanvas.transform.SetAsLastSibling();

		if (ChangedCountOfActivePopupEvent != null)
		{
			ChangedCountOfActivePopupEvent();
		}

		return popup;
	}
}
