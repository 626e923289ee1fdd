/*
 * Runs the main game loop around cats, capsules, regions and coin income. Init builds the creature
 * and capsule logic and the region logic, adds a coin generator component, and wires cat, capsule,
 * store and GUI events to them. Start relies on the region logic built in Init: it sets up
 * spending statistics, activates region 0 and credits offline progress through GameContinue.
 * Afterwards each TimeController update, unless paused, refreshes GUI attentions once a second and
 * runs a 10 second capsule countdown. Coin income is stored in PlayerData and recomputed by
 * CalculateCoinsPerSecond whenever cats, timers or a restart change it.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Set in Init after the logic objects are built but before the cat and capsule controllers are
	/// initialised; other classes reach the controller through it.
	/// </summary>
	public static GameController Instance;

	public event Action MagnetUsageFinishedEvent;
	public event Action ChangeRegionFinishedEvent;

	[SerializeField]
	private CatController catController;
	[SerializeField]
	private CapsuleController capsuleController;

	private ChangeRegionLogic changeRegionLogic;
	private CreateCreaturesAndCapsulesLogic createCreaturesAndCapsulesLogic;
	private Controllers.GameController.CoinsGeneratorLogic coinsGeneratorLogic;


	/// <summary>
	/// Seconds left until the next once-a-second attention refresh; it is reset to 1 rather than
	/// carried over, so leftover frame time is dropped.
	/// </summary>
	private float addCoinsPerSecondTime;
	/// <summary>
	/// Seconds left until the next automatic capsule. It starts at 0, so the first update that
	/// allows a capsule creates one at once; after that it is reset to 10.
	/// </summary>
	private float nowTimeTillAddCapusle;

	/// <summary>
	/// Changed only through SetPauseGame; while true, the per-update checks and GameContinue return
	/// without doing anything.
	/// </summary>
	private bool isGamePaused = false;

	public CatController CatController { get { return catController; } }

	public bool IsChangingRegion { get { return changeRegionLogic.IsChangingRegion; } }

	public void Init () {
		SoundController.Volume = PlayerData.SoundVolume;

		createCreaturesAndCapsulesLogic = new CreateCreaturesAndCapsulesLogic (catController, capsuleController);
		// The region logic receives CallChangeRegionFinishedEvent as its completion callback,
		// which forwards to ChangeRegionFinishedEvent subscribers.
		changeRegionLogic = new ChangeRegionLogic (catController, capsuleController, createCreaturesAndCapsulesLogic, CallChangeRegionFinishedEvent);
		coinsGeneratorLogic = gameObject.AddComponent<Controllers.GameController.CoinsGeneratorLogic>();
		coinsGeneratorLogic.Init ();

		Instance = this;

		catController.Init ();

		// Income is recomputed whenever a new cat appears, and once more below so the stored rate
		// matches the saved cats before play starts.
		catController.CreatedNewCatEvent += CalculateCoinsPerSecond;

		capsuleController.Init ();
		// An opened capsule is turned into a cat by the creature logic.
		capsuleController.CapsuleOpenedEvent += createCreaturesAndCapsulesLogic.CreateCatFromCapsule;

		CalculateCoinsPerSecond ();

		StoreController.Instance.BuyCompliteEvent += PurchaseCompliteHandler;

		GuiController.Instance.StartChangeRegionEvent += changeRegionLogic.StartChangeRegionHandler;
		GuiController.Instance.EndChangeRegionEvent += changeRegionLogic.CompliteProcessOfChangingRegion;
		GuiController.Instance.StartRestartGameEvent += RestartGame;
		// After any merge the GUI rechecks whether the first region is full; the same check also
		// runs after a magnet use and when a region change ends.
		global::CatController.CatsMergedEvent += (value) => 
		{
			GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
		};

		MagnetUsageFinishedEvent += GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion;
		GuiController.Instance.EndChangeRegionEvent += GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion;

		// Any saved capsule timer is removed; capsule creation runs on the per-update countdown in
		// CheckTimeTillAddNewCapsule instead.
		TimerObject timer = TimeController.Instance.GetTimer (TypeTimer.CreateCapsuleTimer);
		if (timer != null) {
			TimeController.Instance.DestroyTimer (timer);
		}
	}

	private void Start ()
	{
		PlayerData.PlayerStatisticData.NewSession ();
		// Spending statistics: coin removals add to the session coin counter, while every other
		// money type counts as diamonds and adds to both the session and the all-game diamond
		// counters. The cast to ulong drops any fraction.
		PlayerData.PlayerResourcesData.RemoveMoneyEvent += (double value, TypeMoney typeMoney) => 
		{
			if (typeMoney == TypeMoney.Coin) 
			{
				PlayerData.PlayerStatisticData.SpendedCoins += (ulong)value;
			} 
			else 
			{
				// Подсчет затраченных Diamond
				PlayerData.PlayerStatisticData.SpendedDiamond += (ulong) value;
				PlayerData.PlayerStatisticData.SpentDiamondForAllGame+=(ulong)value;
			}

			GuiController.Instance.MainGameWindow.RefreshAttentions();
		};
		changeRegionLogic.SetActiveRegion (0);
		addCoinsPerSecondTime = 1;


		// Offline earnings are credited only when the tutorial allows a normal game.
		if (TutorialController.Instance.CanStartNormalGame ()) 
		{
			GameContinue ();
		}

		TimeController.Instance.TimerStatusChangedEvent += (TimerObject timer) => {
		};
		TimeController.Instance.OnUpdateEvent += OnUpdateTimeController;

		GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
	}

	private void OnUpdateTimeController()
	{
		// Pausing freezes both the attention refresh and the capsule countdown, because both
		// advance only from here.
		if (isGamePaused) 
		{
			return;
		}
		CheckTimeTillAddCoinsPerSecond ();
		CheckTimeTillAddNewCapsule ();
	}

	public void GameContinue()
	{
		Debug.Log("GameContinue - " + isGamePaused );
		if (isGamePaused) {
			return;
		}
		// Credits progress made while the app was closed, measured from the last saved sync time.
		// Example: saved 1000 and now 1300 gives 300 seconds away, 30 capsules (one per 10 s,
		// limited to free region space) and coins for the gap. The collect popup opens only when
		// more than an hour has passed; here 4600 > 1300, so the coins are added directly.
		double timeOfAbsenceInSec = 0;
			
		double nowSyncTime = TimeController.Instance.GetCurrentTime();
		double savedSyncTime = PlayerData.GetSyncTimeOfLastSave;

		double oneHourAfterSave = 1 * 60 * 60 + savedSyncTime;
		bool willOpenCollectPopup = oneHourAfterSave < nowSyncTime;

		Debug.Log("nowSyncTime = " + nowSyncTime + " / "+ new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds (nowSyncTime));
		Debug.Log("savedSyncTime = " + savedSyncTime + " / "+ new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds (savedSyncTime));

		// With no saved time yet, the current time is recorded and nothing is credited. A clock
		// more than one second behind the save resets the sync time to the saved value and also
		// credits nothing.
		if (savedSyncTime <= 0) {
			PlayerData.GetSyncTimeOfLastSave = nowSyncTime;
			return;
		} else if ((timeOfAbsenceInSec = nowSyncTime - savedSyncTime) < -1) {
			TimeController.Instance.HardSetSyncTime (savedSyncTime);
			return;
		}

		Debug.Log ("timeOfAbsenceInSec = " + timeOfAbsenceInSec);
		// Gaps shorter than one second are ignored.
		if (Math.Abs (timeOfAbsenceInSec) < 1) {
			return;
		}

		long timeForCreateCapsule = 10;
		int countNewCapsules = (int)(timeOfAbsenceInSec / timeForCreateCapsule);

		int countAllCatsAndCapsules = PlayerData.PlayerResourcesData.GetCountCapsules + PlayerData.PlayerResourcesData.GetCountCatsByRegion(0);
		// Free slots are the region maximum minus existing capsules and region 0 cats; when no
		// slot is free the loop creates nothing.
		countNewCapsules = Mathf.Clamp (countNewCapsules, 0, Constants.MaxNumberOfObjectsInRegion - countAllCatsAndCapsules);
		for (int i = 0; i < countNewCapsules; i++) {
			createCreaturesAndCapsulesLogic.CreateNewCapsule ();
		}


		double countSeconds2xTime = 0;
		// Splits the absence into doubled and normal seconds. If the double coins timer, measured
		// at save time, ran out during the absence, only its remaining seconds count double; the
		// timer is then destroyed, income is recomputed and the continue offer is tried. Otherwise
		// the whole absence counts double and the timer's progress is advanced.
		TimerObject timer = TimeController.Instance.GetTimer (TypeTimer.DoubleCoinsTimer);
		if (timer != null) {
			TimeSpan timeLeft = TimeController.Instance.GetTimeLeft(timer, savedSyncTime);
			double secondsLeftAfterAbsence = timeLeft.TotalSeconds - timeOfAbsenceInSec;
			if (secondsLeftAfterAbsence <= 0) { //таймер закончился во время игры
				countSeconds2xTime = timeLeft.TotalSeconds;
				TimeController.Instance.DestroyTimer (timer);

				CalculateCoinsPerSecond ();

				//СОБЫТИЕ ЗАКОНЧЕНИЯ ТАЙМЕРА
        DoubleMoneyManager.TryOpenOfferContinueX2Popup();
			} else { //еще работает или сразу 
				countSeconds2xTime = timeOfAbsenceInSec;
				// Boost time already used before the save, floored at 0. With DoubleCoinsTime 600,
				// 400 s left and 300 s away, progress becomes (300 + 200) / 600.
				double divider = (Constants.DoubleCoinsTime - timeLeft.TotalSeconds);
				if (divider <= 0) {
					divider = 0;
				}
				timer.SetCurrentProgress((float)(countSeconds2xTime + divider) / Constants.DoubleCoinsTime, TimeController.Instance.GetCurrentTime ());
			}
		}

		// Example: 100 doubled seconds out of 300 away yields 100 * rate * 2 + 200 * rate, using
		// the rate just recomputed if the timer ended.
		int newTime = Mathf.FloorToInt ((float)countSeconds2xTime);
		timeOfAbsenceInSec -= newTime;

		double money = (newTime * PlayerData.PlayerResourcesData.CoinsPerSecond * 2) + 
			timeOfAbsenceInSec * PlayerData.PlayerResourcesData.CoinsPerSecond;

		Debug.Log ("money Sync: " + money);
		if (money <= 0) {
			return;
		}

		if (willOpenCollectPopup) {
			GuiController.Instance.OpenStartCollectPopup (money);
		} else {
			PlayerData.PlayerResourcesData.AddMoney (money, TypeMoney.Coin, false);
		}
	}

	public void SetPauseGame(bool value)
	{
		isGamePaused = value;
	}

	public bool IsGamePaused { get { return isGamePaused; } }

	private void RestartGame()
	{
		// Before the wipe, 30 diamonds are generated across the cat life zone by a temporary
		// generator that the using block disposes.
		using (CatMoneyGeneratorLogic catMoneyGeneratorLogicTemp = new CatMoneyGeneratorLogic (null)) 
		{
			for (int i = 0; i < 30; i++) {
				catMoneyGeneratorLogicTemp.GenerateDiamond (CatsLifeZone.GetMinPointOfCatsLifeZone, CatsLifeZone.GetMaxPointOfCatsLifeZone, false);
			}
		}

		GuiController.Instance.MainGameWindow.TryChangeRegion (0);
		// Resets to region 0 with no cats, capsules, coins or income, grants 30 diamonds, clears
		// progress and re-adds a level for the current universe, then recomputes income from the
		// empty state. Removing double.MaxValue clears whatever coin balance exists.
		PlayerData.PlayerResourcesData.RemoveAllCatsAndCapsules ();
		PlayerData.PlayerResourcesData.CoinsPerSecond = 0;
		PlayerData.PlayerResourcesData.RemoveMoney (double.MaxValue, TypeMoney.Coin, false, true);
		PlayerData.PlayerResourcesData.AddMoney (30, TypeMoney.Diamond);
		PlayerData.PlayerProgressData.ClearProgress ();
		PlayerData.PlayerProgressData.AddLevelToUniverse (PlayerData.PlayerProgressData.GetActualUniverse);
		CalculateCoinsPerSecond ();
	}

	private void PurchaseCompliteHandler(int count, TypeMoney typeMoney, string id)
	{
		// Store purchases are credited and saved at once. Diamond purchases then also show the
		// goods popup, whose answer runs GuiController.OpenTakeDiamondGoods' remove-and-add
		// action.
		PlayerData.PlayerResourcesData.AddMoney (count, typeMoney, false);
		PlayerData.Save ();	
		GuiController.Instance.MainGameWindow.RefreshAttentions();
		if (typeMoney == TypeMoney.Diamond 
			) {
			GuiController.Instance.OpenTakeDiamondGoods (count, typeMoney, id);
		}
	}

	private void CheckTimeTillAddCoinsPerSecond()
	{
		addCoinsPerSecondTime -= Time.deltaTime;
		if (addCoinsPerSecondTime <= 0)
		{
			GuiController.Instance.MainGameWindow.RefreshAttentions();
			addCoinsPerSecondTime = 1;
		}
	}

	private void CheckTimeTillAddNewCapsule()
	{
		GuiController guiController = GuiController.Instance;
		// The progress bar and first-region check refresh on every call, but the countdown only
		// advances while a capsule may be created, so it halts while creation is blocked.
		bool canCreateCapsule = createCreaturesAndCapsulesLogic.CanCreateCapsule();

		guiController.MainGameWindow.GetCapsuleProgress.SetFullImage(!canCreateCapsule);

		float capsuleInterval = 10;
		// Fill is the elapsed share of the 10 s interval; for example, 4 s left gives 0.6.
		guiController.MainGameWindow.GetCapsuleProgress.SetFillAmmount(1 - nowTimeTillAddCapusle / capsuleInterval, capsuleInterval);

		guiController.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion ();

		if (!canCreateCapsule)
		{
			return;
		}
		nowTimeTillAddCapusle -= Time.deltaTime;
		if (nowTimeTillAddCapusle <= 0)
		{
			nowTimeTillAddCapusle = 0;
			createCreaturesAndCapsulesLogic.CreateNewCapsule();
			nowTimeTillAddCapusle = capsuleInterval;
		}
	}

	public void CalculateCoinsPerSecond()
	{
		// Income is the sum over cat types of owned count times the type's coin rate times its
		// upgrade bonus. The last type in the current universe instead uses the number of cats
		// opened in region 4. Index i serves as both the cat id and the upgrade index.
		float coinsPerSecond = 0;
		CatDBItem[] catInfos = CatsAndUniversesDB.GetAllCatInfos (PlayerData.PlayerProgressData.GetActualUniverse);
		int countCatTypes = catInfos.Length;
		float bonus;
		for (int i = 0; i < countCatTypes; i++)
		{
			bonus = UpgradeDB.GetBonusForCreature (i);

			if (i != countCatTypes - 1) {
                //Коэф можно использовать для увеличения дохода от котиков
            coinsPerSecond += PlayerData.PlayerResourcesData.GetCountCatsById(i) * catInfos[i].CoinPerSecond * bonus;
            } else {
				coinsPerSecond += PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) * catInfos[i].CoinPerSecond * bonus;
			}
		}
		PlayerData.PlayerResourcesData.CoinsPerSecond = coinsPerSecond;
	}



	public void CreateNewCapsule()
	{
		createCreaturesAndCapsulesLogic.CreateNewCapsule();
	}

	public void StartShowLightings()
	{
		catController.StartLightingActiveCats ();
	}

	public CreateCreaturesAndCapsulesLogic GetCreateCreaturesAndCapsulesLogic ()
	{
		return createCreaturesAndCapsulesLogic;
	}


	/// <summary>
	/// Raises the event only when it has subscribers.
	/// </summary>
	private void CallChangeRegionFinishedEvent()
	{
		if (ChangeRegionFinishedEvent != null)
		{
			ChangeRegionFinishedEvent();
		}
	}

	public void CallMagnetUsageFinishedEvent()
	{
		if (MagnetUsageFinishedEvent != null)
		{
			MagnetUsageFinishedEvent();
		}
	}

	/// <summary>
	/// Hides every cat, then reactivates the saved current region through the region logic.
	/// </summary>
	public void RefreshCats()
	{
		catController.DeactivateAllCats ();
		changeRegionLogic.SetActiveRegion (PlayerData.ActualRegion);
	}

	public void CreateCat(int idNewCat, Vector3 position, bool willShowLight)
	{
		createCreaturesAndCapsulesLogic.CreateCat (idNewCat, position, willShowLight);
	}
}
