using UnityEngine;

/// <summary>
/// Ads behaviour. Need to show interstitial after some times.
/// </summary>
public class AdsBehaviour : MonoBehaviour
{
	/// <summary>
	/// Current instance.
	/// </summary>
	private static AdsBehaviour current;
	/// <summary>
	/// The defaultTimer.
	/// </summary>
	private float defaultTimer;
	/// <summary>
	/// The nowTimer.
	/// </summary>
	private float nowTimer;
	/// <summary>
	/// Status of interstitial.
	/// </summary>
	private static bool canShowInterstitial = false;

	/// <summary>
	/// Gets a value indicating whether this instance can show interstitial.
	/// </summary>
	/// <value><c>true</c> if instance can show interstitial; otherwise, <c>false</c>.</value>
	public static bool CanShowInterstitial
	{
		get
		{
			// Even after the timer has run out, no interstitial is allowed until at least 6 cats
			// are opened.
			return canShowInterstitial && PlayerData.PlayerProgressData.GetCountOpenedCats() >= 6;
		}
	}

	/// <summary>
	/// Init the specified timer.
	/// </summary>
	/// <param name="timer">Timer.</param>
	public void Init(float timer)
	{
		current = this;
		defaultTimer = nowTimer = timer;
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void FixedUpdate()
	{
		// A timer of zero or less means it is idle until ResetTimer is called.
		if(nowTimer <= 0)
		{
			return;
		}

		nowTimer -= Time.deltaTime;
		if(nowTimer > 0)
		{
			return;
		}

		nowTimer = 0;
		// This is set once the countdown has passed zero, and stays set until ResetTimer.
		canShowInterstitial = true;
	}

	/// <summary>
	/// Resets the timer.
	/// </summary>
	public static void ResetTimer()
	{
		// Init must have run first, or current is null and this throws.
		current.nowTimer = current.defaultTimer;

		canShowInterstitial = false;
	}
}
