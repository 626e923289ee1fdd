using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Initializer for attribution service - Tenjin
/// </summary>
public class TenjinInitializer : MonoBehaviour
{
	/// <summary>
	/// Keys of statistic 
	/// </summary>
	static readonly string[] keys = new string[] {
		"YOUR_TENJIN_API_KEY"
	};

	static TenjinInitializer instance;
	/// <summary>
	/// PlayerPrefs key that holds the first-launch time, in seconds since the start of 2010 UTC.
	/// </summary>
	const string PlayerPrefsBeginKey = "tjgg43bb43b4npn4bin34obn4b343bn34b43b43b3b";

	void Start() 
	{
		// The first instance to start is kept, and later copies destroy themselves, so retention
		// is measured once per run.
		if(instance == null)
		{
			instance = this;
		}

		if(instance != this)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		// Only this first call sets the opt-in state; later resume calls only reconnect.
		InitTenjin(true);

		StartCoroutine(SendRetention());
	}

	IEnumerator SendRetention()
	{
		// The two-second delay runs before the retention check.
		yield return new WaitForSeconds(2);

		DateTime epochStart = new System.DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		long curTime = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;

		if(PlayerPrefs.HasKey(PlayerPrefsBeginKey))
		{
			// The value is assumed to be a number written by this method, because long.Parse
			// throws on anything else.
			long oldTime = long.Parse(PlayerPrefs.GetString(PlayerPrefsBeginKey));
			long time = curTime - oldTime;

			// Retention windows are half-open. For example, 90000 s (25 h) after the first launch
			// sends retention1; 172800 s (48 h) sends nothing.
			if(time >= 24 * 60 * 60 && time < 48 * 60 * 60)
			{
				Debug.Log("Send TJ Retention 1 event");
				SendEvent("retention1");
			}

			// The window from 259200 s up to but not including 345600 s (days 3 to 4) sends
			// retention3.
			if(time >= 3 * 24 * 60 * 60 && time < 4 * 24 * 60 * 60)
			{
				Debug.Log("Send TJ Retention 3 event");
				SendEvent("retention3");
			}
		}
		else
		{
			// The first launch only records the time, so no retention event can fire until a later
			// launch.
			PlayerPrefs.SetString(PlayerPrefsBeginKey, curTime.ToString());
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Runs on resume; a pause does nothing here.
		if(!pauseStatus)
		{
			InitTenjin();
		}
	}

	void InitTenjin(bool firstTime = false)
	{
		// Every call is repeated once for each API key.
		for(int i = 0; i < keys.Length; i++)
		{
			BaseTenjin tenjin = Tenjin.getInstance(keys[i]);

			if(firstTime)
			{
				if(Dordevel.DordevelLocator.getPlugin().CanShowPersonalizedAds)
				{
					tenjin.OptIn();
				}
				else
				{
					tenjin.OptOut();
				}

				Debug.Log("TJ optIn: " + Dordevel.DordevelLocator.getPlugin().CanShowPersonalizedAds);
			}

			tenjin.Connect();
		}
	}

	/// <summary>
	/// Call when was complited some android purchase
	/// </summary>
	/// <param name="ProductId">Product identifier.</param>
	/// <param name="CurrencyCode">Currency code.</param>
	/// <param name="Quantity">Quantity.</param>
	/// <param name="UnitPrice">Unit price.</param>
	/// <param name="Receipt">Receipt.</param>
	/// <param name="Signature">Signature.</param>
	public static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
	{
		for(int i = 0; i < keys.Length; i++)
		{
			BaseTenjin tenjin = Tenjin.getInstance(keys[i]);
			// The Android path passes no transaction id but does pass a signature.
			tenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
		}
	}

	/// <summary>
	/// Call when was complited some ios purchase
	/// </summary>
	/// <param name="ProductId">Product identifier.</param>
	/// <param name="CurrencyCode">Currency code.</param>
	/// <param name="Quantity">Quantity.</param>
	/// <param name="UnitPrice">Unit price.</param>
	/// <param name="TransactionId">Transaction identifier.</param>
	/// <param name="Receipt">Receipt.</param>
	public static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
	{
		for(int i = 0; i < keys.Length; i++)
		{
			BaseTenjin tenjin = Tenjin.getInstance(keys[i]);
			// The iOS path passes a transaction id but no signature.
			tenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
		}
	}

	/// <summary>
	/// Send statistic event
	/// </summary>
	/// <param name="name">Name of event</param>
	public static void SendEvent(string name, string value = null)
	{
		for(int i = 0; i < keys.Length; i++)
		{
			BaseTenjin tenjin = Tenjin.getInstance(keys[i]);
			// When value is null, the overload without a value is used.
			if(value != null)
			{
				tenjin.SendEvent(name, value);
			}
			else
			{
				tenjin.SendEvent(name);
			}
		}
	}
}
