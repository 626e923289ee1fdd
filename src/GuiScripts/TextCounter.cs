/*
 * Shows a coin total on a Text and, when ticking is enabled, raises the shown amount locally by
 * the player's coins-per-second rate every 0.1 s until the component is destroyed. Set calls
 * overwrite the running value, so ticking carries on from the new amount. The text turns green
 * while the x2 effect is on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace GuiScripts
{
    public class TextCounter : MonoBehaviour
    {
        [SerializeField]
        private Text coinsText;

        private double currentValue;

        private bool isRunning;

        [SerializeField]
        private bool tickingEnabled = true;

        private void Awake()
        {
            isRunning = true;

            if (tickingEnabled)
            {
                StartCoroutine(IncreaseCoins());
            }
        }

        public void SetValue(double target)
        {
            ForceSetValue(target);
        }

        public void ForceSetValue(double value)
        {
            currentValue = value;
            coinsText.text = GameHelper.FormatPrice(currentValue, true);
            coinsText.color = Cat.IsX2Effect == true ? Color.green : Color.white;
        }

        private IEnumerator IncreaseCoins()
        {
            float delayInSec = 0.1f;
            WaitForSeconds delay = new WaitForSeconds(delayInSec);
            while (isRunning)
            {
                // Multiplying the rate by the 0.1 s step keeps the shown gain per second equal to
                // the rate; for example, 20 coins/s adds 2 coins on each tick.
                currentValue += PlayerData.PlayerResourcesData.CoinsPerSecond * delayInSec;
                coinsText.text = GameHelper.FormatPrice(currentValue, true);
                coinsText.color = Cat.IsX2Effect == true ? Color.green : Color.white;

                yield return delay;
            }
        }

        private void OnDestroy()
        {
            isRunning = false;
        }
    }
}
