/*
 * Pays coins once per second while the app is neither paused nor out of focus. Each tick adds the
 * player's CoinsPerSecond, doubled while a DoubleCoinsTimer exists. Init resets the flags and
 * restarts the single coroutine, and destruction ends the loop.
 */
using System.Collections;
using UnityEngine;

namespace Controllers.GameController
{
	public class CoinsGeneratorLogic : MonoBehaviour
	{
		private bool isRunning;
		private bool isPaused;
		private bool isInFocus = true;

		public void Init()
		{
			isInFocus = true;
			isPaused = false;
			// StopAllCoroutines keeps a repeated Init from running two loops and paying twice.
			isRunning = true;
			StopAllCoroutines();
			StartCoroutine(IncreaseCoins());
		}

		private IEnumerator IncreaseCoins()
		{
			float delayInSec = 1f;
			// A single WaitForSeconds is reused for every tick.
			var delay = new WaitForSeconds(delayInSec);
			float doubler = 1f;
			float coins = 0f;
			while (isRunning)
			{
				if (!isPaused && isInFocus)
				{
					// The timer is looked up on each tick, so the doubling starts and stops within
					// a second of it.
					doubler = TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) == null ? 1f : 2f;
					coins = PlayerData.PlayerResourcesData.CoinsPerSecond * doubler;
					PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin);
				}

				yield return delay;
			}
		}

		private void OnDestroy()
		{
			isRunning = false;
		}

		private void OnApplicationPause(bool pause)
		{
			isPaused = pause;
		}

		public void OnApplicationFocus(bool focus)
		{
			isInFocus = focus;
		}
	}
}
