/*
 * Decides when to show the no-ads plus diamonds purchase offer and keeps its button in step with a
 * 24-hour timer. Rooted devices never see it. If the timer exists, Init sets the button from it.
 * If not, Init watches new-cat, magnet and merge events until at least six cats are opened and no
 * popup is open. After a one-second recheck, it then creates a paused timer and opens the offer.
 */
using DG.Tweening;
using UnityEngine;

public class OfferPurchasesController : MonoBehaviour
{
	[SerializeField] private SoundName firstOpenOfferPurchaseSound;
	
	public void Init()
	{
		if (PlayerData.Root)
		{
			GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
			return;
		}
		
		// Init also serves as a handler for these events; removing itself first avoids repeated
		// calls.
		TutorialController.TutorialFinishedEvent -= Init;
		
		PlayerData.PlayerResourcesData.RemoveMoneyEvent -= CheckSpendDiamond;

		TimerObject timer = TimeController.Instance.GetTimer(TypeTimer.OfferPurchaseNoAdsAnd60Diamonds);
		if (timer != null)
		{
			// fixOfferTimer makes this restart of an expired timer happen at most once for saved
			// data. Players with NoAds only get the flag set.
			if (timer.IsDone && !PlayerData.PlayerStatisticData.PlayerStatisticData.fixOfferTimer)
			{
				if (!PlayerData.PlayerResourcesData.NoAds)
				{
					timer.Restart(TimeController.Instance.GetCurrentTime());
				}

				PlayerData.PlayerStatisticData.PlayerStatisticData.fixOfferTimer = true;
			}
			
			// The button shows only while the timer is still running.
			GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(!timer.IsDone);
		}
		else
		{
			StartTrackingExtraConditions();
		}
	}

	private void CheckSpendDiamond(double money, TypeMoney typeMoney)
	{
		PlayerData.PlayerResourcesData.RemoveMoneyEvent -= CheckSpendDiamond;
		
		StartTrackingExtraConditions();
	}

	private void StartTrackingExtraConditions()
	{
		PlayerData.PlayerProgressData.OpenedNewCatEvent += CheckOpenedPopups;
		GameController.Instance.MagnetUsageFinishedEvent += CheckOpenedPopups;
		
		CatController.CatsMergedEvent += ChangedCountMergedCats;
	}

	private void ChangedCountMergedCats(int count)
	{
		// The offer needs at least six opened cats; below that, merges are ignored.
		if (PlayerData.PlayerProgressData.GetCountOpenedCats() < 6)
			return;

		if (count >= 1)
		{
			BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
		
			CheckOpenedPopups();
		}
	}
	
	private void ChangedCountPopupsHandler(int count)
	{
		BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
		
		CheckOpenedPopups();
	}
	
	private void CheckOpenedPopups()
	{
		if (PlayerData.PlayerProgressData.GetCountOpenedCats() < 6)
			return;

		if (BasePopup.GetCountPopups == 0)
		{
			PlayerData.PlayerProgressData.OpenedNewCatEvent -= CheckOpenedPopups;
			GameController.Instance.MagnetUsageFinishedEvent -= CheckOpenedPopups;
		
			CatController.CatsMergedEvent -= ChangedCountMergedCats;

			StartOfferPurchase();
		}
		else
		{
			// Removing before adding keeps a single popup-count subscription across retries.
			BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
			BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
		}
	}

	private void StartOfferPurchase()
	{
		if (PlayerData.PlayerResourcesData.NoAds)
		{
			return;
		}
		
		DOVirtual.DelayedCall(1f, () =>
		{
			// Checked again because a popup may have opened during the one-second delay.
			if (BasePopup.GetCountPopups == 0)
			{
				var timer = CreateOfferTimer();
				// The timer is created paused at the current time, so its 24 hours do not run from
				// this point.
				timer.SetPause(true, TimeController.Instance.GetCurrentTime());
								
				GuiController.Instance.OpenOfferPurchase();
				
				SoundController.Play2D(firstOpenOfferPurchaseSound);
			}
			else
			{
				BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
				BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
			}
		});
	}

	private TimerObject CreateOfferTimer()
	{
		// Set here too, so Init never restarts a timer this flow created.
		PlayerData.PlayerStatisticData.PlayerStatisticData.fixOfferTimer = true;
		// 86400 seconds is 24 hours.
		return TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchaseNoAdsAnd60Diamonds, 86400d);
	}

	public static TimerObject GetOfferTimer()
	{
		return TimeController.Instance.GetTimer(TypeTimer.OfferPurchaseNoAdsAnd60Diamonds);
	}

	/// <summary>
	/// Hides the button, stops the offer timer at the current time and saves at once.
	/// </summary>
	public static void StopOfferPurchase()
	{
		GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
		
		GetOfferTimer().Stop(TimeController.Instance.GetCurrentTime());
		
		PlayerData.Save();
	}
}
