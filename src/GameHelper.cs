using UnityEngine;
using Dordevel;

/// <summary>
/// Contains static functional for game
/// </summary>
public static class GameHelper 
{
	/// <summary>
	/// The pi over2.
	/// </summary>
	private const float PiOver2 = Mathf.PI / 2;

	/// <summary>
	/// Formats the price.
	/// </summary>
	/// <returns>The price.</returns>
    /// <param name="value">Value.</param>
	public static string FormatPrice(ulong value)
    {
		return FormatPrice((double)value);
	}

	/// <summary>
	/// Formats the price.
	/// </summary>
	/// <returns>The price.</returns>
	/// <param name="value">Value.</param>
	/// <param name="willShowDouble">If set to <c>true</c> will show double.</param>
	public static string FormatPrice(double value, bool willShowDouble = true)
	{
        string priceString;
        string format = willShowDouble ? "{0:0.00}{1}" : "{0:0.##}{1}";
        // The top tier divides by 999999999999 and not by 10^12. For example, 2e12 is shown as
        // "2.00T".
        if (value >= 999999999999f)
        {
            priceString = string.Format(format, value / 999999999999f, "T");
        }
        else if (value >= 1000000000)
        {
            // Example: 1500000000 is shown as "1.50B", or "1.5B" when willShowDouble is false.
            priceString = string.Format(format, value / 1000000000.0, "B");
        }
        else if (value >= 1000000)
        {
            priceString = string.Format(format, value / 1000000.0, "M");
        }
        else if (value >= 1000)
        {
            priceString = string.Format(format, value / 1000.0, "K");
        }
        else
        {
            // Values under 1000 have no suffix. For example, 999 is shown as "999.00".
            priceString = willShowDouble ? string.Format("{0:0.00}", value) : string.Format("{0:0.##}", value);
        }

        return priceString;
    }

	/// <summary>
	/// Gets the fake amount progress opened cat.
	/// </summary>
	/// <returns>The fake amount progress opened cat.</returns>
	public static float GetFakeAmountProgressOpenedCat()
	{
		float targetCats = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
		float amountOpenedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, targetCats);
		// If the universe has 0 cats, this divides 0 by 0 and gives NaN.
		float fromMinToMax = amountOpenedCats / targetCats;

		// A sine ease makes early progress look faster. For example, half the cats opened shows
		// about 0.71.
		return Mathf.Sin(fromMinToMax * PiOver2);
	}

	/// <summary>
	/// Gets the time string like timer.
	/// </summary>
	/// <returns>The time string like timer.</returns>
	/// <param name="hour">Hour.</param>
	/// <param name="minutes">Minutes.</param>
	/// <param name="second">Second.</param>
	public static string GetTimeStringLikeTimer(int hour, int minutes, int second)
	{
		// Each field is padded to at least two digits; larger values are not wrapped. For example,
		// 100 hours is shown as "100:05:09".
		return string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, second);
	}

	/// <summary>
	/// Gets the time string like clock with translate.
	/// </summary>
	/// <returns>The time string like clock with translate.</returns>
	/// <param name="hour">Hour.</param>
	/// <param name="minutes">Minutes.</param>
	/// <param name="second">Second.</param>
	public static string GetTimeStringLikeClockWithTranslate(int hour, int minutes, int second)
	{
		return string.Format("{0:00}{3} {1:00}{4} {2:00}{5}", hour, minutes, second,   
			Localizator.Translate("timerHour"), 
			Localizator.Translate("timerMinut"),
			Localizator.Translate("timerSec"));
	}
}
