/*
 * Wires the main scene and handles app lifecycle. Awake initializes the money and cloud pools
 * first, then the GUI, game, mobile-test, tutorial and offer controllers in that order. While a
 * tutorial is active, focus and pause events are ignored. Losing focus saves player data.
 * Regaining focus or resuming cancels notifications, and pausing schedules one reminder.
 */
using UnityEngine;

public class MainGameController : MonoBehaviour
{
	[SerializeField] private Texture2D notificationIcoTexture2D;
	
	[SerializeField] private GuiController guiController;
	[SerializeField] private GameController gameController;
	[SerializeField] private TestOnMobileController testOnMobileController;
	[SerializeField] private MoneyObjectsPool moneyObjectsPool;
	[SerializeField] private MergeCloudObjectsPool mergeCloudObjectPool;
	[SerializeField] private TutorialController tutorialController;
	[SerializeField] private OfferPurchasesController offerPurchasesController;
	
    private void Awake()
    {
	    moneyObjectsPool.Init();
	    mergeCloudObjectPool.Init();
	    guiController.Init();
	    gameController.Init();
	    testOnMobileController.Init();
        tutorialController.Init();
        offerPurchasesController.Init();
    }

    public void OnApplicationFocus(bool focus)
    {
        if (TutorialController.Instance.IsTutorialActive())
        {
	        return;
        }

        if (!focus)
        {
	        PlayerData.Save();
        }
        else
        {
	        // Notification failures are swallowed so a focus change never throws.
	        try
	        {
		        LocalNotification.CancelAllNotifications();
		        LocalNotification.CancelNotification(0);
	        }
	        catch
	        {
		        //ignored
	        }
        }
    }

    private void OnApplicationPause(bool pause)
    {
	    if (TutorialController.Instance.IsTutorialActive())
	    {
		    return;
	    }

	    if (!pause)
	    {
		    try
		    {
			    LocalNotification.CancelAllNotifications();
			    LocalNotification.CancelNotification(0);
		    }
		    catch
		    {
			    //ignored
		    }
	    }
	    else
	    {
		    // Reminder delay in seconds: 3600 is one hour after pausing.
		    var seconds = 3600;
	        
		    if (seconds <= 0)
			    return;
	        
		    Debug.Log("Schedule notification in " + seconds + " seconds");

		    try
		    {
			    // Notification id 0 is cancelled and then reused, the same id that is cleared on
			    // resume.
			    LocalNotification.CancelNotification(0);
			    // Title and text come from localization keys at send time.
			    LocalNotification.SendNotification(0, seconds, 
				    Dordevel.Localizator.Translate("notification_title"),
				    Dordevel.Localizator.Translate("notification_text"),
				    LocalNotification.AndroidSmallIcon.Crystal, notificationIcoTexture2D);
		    }
		    catch
		    {
			    //ignored
		    }
	    }
    }
}
