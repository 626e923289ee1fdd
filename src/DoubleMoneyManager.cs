/*
 * Offers the continue-x2 popup two seconds after it is asked for, but only when no popup is open,
 * no double-coins timer exists and a rewarded video is loaded. If popups are open, it waits for
 * the popup count to change and checks again, so each change re-arms one subscription until the
 * screen is clear.
 */
using DG.Tweening;
using UnityEngine;
using Dordevel;

public class DoubleMoneyManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so TryOpenOfferContinueX2Popup only works once this component has woken.
	/// </summary>
	private static DoubleMoneyManager instance;
	
	private void Awake()
	{
		instance = this;
	}

	public static void TryOpenOfferContinueX2Popup()
	{
		instance.OfferContinueOfDouble();
	}

	public void OfferContinueOfDouble()
	{
		DOVirtual.DelayedCall(2f, () =>
		{
			if (BasePopup.GetCountPopups == 0)
			{
				ITimeController timeHelper = TimeController.Instance;
			
				TimerObject timerObject = timeHelper.GetTimer(TypeTimer.DoubleCoinsTimer);
				if (timerObject == null)
				{
					if (DordevelLocator.getPlugin().IsRewardedVideoLoaded)
						GuiController.Instance.OpenOfferContinueX2Popup();
				}
			}
			else
			{
				BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
			}
		});
	}

	private void ChangedCountPopupsHandler(int count)
	{
		// Unsubscribing first keeps at most one subscription alive across repeated retries.
		BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
		
		CheckOpenedPopups();
	}
	
	private void CheckOpenedPopups()
	{
		if (BasePopup.GetCountPopups == 0)
		{
			OfferContinueOfDouble();
		}
		else
		{
			BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
		}
	}
}
