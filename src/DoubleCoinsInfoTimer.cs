/*
 * Shows the remaining time of the double-coins timer and refreshes on each TimeController update
 * event. When the timer is done it destroys it, recalculates income and tries to open the offer to
 * continue the bonus; with no timer the object stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsInfoTimer : MonoBehaviour
{
    [SerializeField]
    private Image fillAmountImage;
    [SerializeField]
    private Text timeText;

    GameObject myGameObject;
	
	void Start ()
	{
	    myGameObject = gameObject;
        // Hiding does not stop updates, because Refresh runs through the TimeController event
        // rather than Unity's Update, so it can re-show the object.
        gameObject.SetActive(false);

        TimeController.Instance.OnUpdateEvent += Refresh;
        Refresh();
	}

    void Refresh()
    {
        var tc = TimeController.Instance;
        var timer = tc.GetTimer(TypeTimer.DoubleCoinsTimer);

        if (timer == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (timer.IsDone)
            {
                TimeController.Instance.DestroyTimer(timer);
                gameObject.SetActive(false);
                GameController.Instance.CalculateCoinsPerSecond();

                DoubleMoneyManager.TryOpenOfferContinueX2Popup();
            }
            else
            {
                gameObject.SetActive(true);
                // Fill shrinks from 1 to 0 as the timer progresses.
                fillAmountImage.fillAmount = 1 - timer.GetProgress(tc.GetCurrentTime());

                var info = tc.GetTimeLeft(timer, tc.GetCurrentTime());

                // Hours and minutes only, e.g. 1 h 5 min shows "01:05".
                timeText.text = $"{info.Hours:00}:" +
                                $"{info.Minutes:00}";
            }
        }
    }
}
