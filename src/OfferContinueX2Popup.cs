/*
 * A popup that offers double coins for watching a rewarded ad. The reward callback starts the
 * double-coins timer, opens the confirmation popup, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class OfferContinueX2Popup : FallAnimationPopup {

	public void BuyDoubleCoins()
    {
        DordevelLocator.getPlugin().ShowRewardedVideoAd(AdRewardShowedHandler);
    }

    /// <summary>
    /// Runs only as the ad plugin's reward callback, so the timer is not started if no reward is
    /// reported.
    /// </summary>
    void AdRewardShowedHandler() {
        Analitics.AdsShowDoubleCoins(1);
        TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, Constants.DoubleCoinsTime);
        GuiController.Instance.OpenDoubleCoinsPopup();
        PlayerData.Save();
        Close();
    }
}
