using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loader of Amplitude ID. Need for switch account to test account. 
/// Also this class init Amplitude analytics
/// </summary>
public class AmplitudeLoader : MonoBehaviour
{
	/// <summary>
	/// The url identifier of amplitude.
	/// </summary>
	const string urlIdAmplitude = "https://sheets.example/amplitude/pub?output=csv";
	/// <summary>
	/// The amplitude data.
	/// </summary>
	Dictionary<string, string> amplitudeData;
	/// <summary>
	/// The test devices.
	/// </summary>
	List<string> testDevices;
	/// <summary>
	/// The time to load.
	/// </summary>
	float timeToLoad = 6f;

	/// <summary>
	/// The amplitude data key.
	/// </summary>
	const string amplitudeDataKey = "amplitude";
	/// <summary>
	/// The amplitude divide player data key.
	/// </summary>
	const string amplitudeDividePlayerDataKey = "N";

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		amplitudeData = new Dictionary<string, string>();
		testDevices = new List<string>();

		StartCoroutine("LoadAmplitudeID");
	}

	/// <summary>
	/// Loads the amplitude I.
	/// </summary>
	/// <returns>The amplitude I.</returns>
	IEnumerator LoadAmplitudeID()
	{
		WWW www = new WWW(urlIdAmplitude);
		bool failed = false;

		// Time is only counted while the download is pending; the limit is about 6 seconds of
		// frame time.
		while(!www.isDone)
		{
			if(timeToLoad <= 0)
			{
				failed = true;
				break;
			}

			timeToLoad -= Time.deltaTime;

			yield return null;
		}

		if(failed || !string.IsNullOrEmpty(www.error))
		{
			www.Dispose();

			// When the download fails or times out, an empty id is passed, so the cached id may be
			// used. StoreController is started on this path too.
			InitAmplitude(string.Empty);
			StoreController.Instance.Init();

			yield break;
		}

		var lines = www.text.Split(new char[] {'\n'});
		www.Dispose();
		foreach(string s in lines)
		{
			// Only lines with exactly two comma-separated fields are read, so any value that
			// contains a comma is skipped.
			string[] splited = s.Split(new char[] {','});

			if(splited.Length != 2)
			{
				continue;
			}

			if(string.IsNullOrEmpty(splited[0]) || string.IsNullOrEmpty(splited[1]))
			{
				continue;
			}

			
			// Carriage returns are stripped from CRLF line endings.
			splited[0] = splited[0].Replace("\r", string.Empty);
			splited[1] = splited[1].Replace("\r", string.Empty);
			if(splited[0] == "testDevice")
			{
				testDevices.Add(splited[1]);
			}
			else
			{
				// When a key appears more than once, the first value wins.
				if(!amplitudeData.ContainsKey(splited[0]))
				{
					amplitudeData.Add(splited[0], splited[1]);
				}
			}
		}

		InitAmplitude(!amplitudeData.ContainsKey(amplitudeDataKey) ? string.Empty : amplitudeData[amplitudeDataKey]);
		StoreController.Instance.Init();
	}

	/// <summary>
	/// Inits the amplitude.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void InitAmplitude(string id)
	{
		Debug.Log(SystemInfo.deviceUniqueIdentifier);
		bool isTestDevice = testDevices.Contains(SystemInfo.deviceUniqueIdentifier);

		if(isTestDevice)
		{
			SPlayerPrefs.SetBool(Constants.AmplitudePossibilitySendIdSaveKey, true);
		}

		// A stored decision is reused, so whether analytics is allowed is decided once per device.
		if(SPlayerPrefs.HasKey(Constants.AmplitudePossibilitySendIdSaveKey))
		{
			PlayerData.IsAnaliticsAvailable = SPlayerPrefs.GetBool(Constants.AmplitudePossibilitySendIdSaveKey);
		}
		else
		{
			// Only on session 0, and only when the sheet has the "N" key, does it go through the
			// access coroutine; otherwise analytics is turned off for good.
			if(PlayerData.PlayerStatisticData.GetNowSession() == 0 && amplitudeData.ContainsKey(amplitudeDividePlayerDataKey))
			{
				StartCoroutine(GetAccessOfSendingToAmplitude(id));
				// Return here so the coroutine finishes the init and it does not run twice.
				return;
			}
			else
			{
				SPlayerPrefs.SetBool(Constants.AmplitudePossibilitySendIdSaveKey, false);
				PlayerData.IsAnaliticsAvailable = false;
			}
		}

		ContinueInitingAmplitude(id);
	}

	/// <summary>
	/// Continues the initing amplitude.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void ContinueInitingAmplitude(string id)
	{
		bool isTestDevice = testDevices.Contains(SystemInfo.deviceUniqueIdentifier);

		// An empty id falls back to the last cached id. If there is none, Amplitude is never
		// initialised.
		if(id == string.Empty)
		{
			if(SPlayerPrefs.HasKey(Constants.AmplitudeIdSaveKey))
			{
				id = SPlayerPrefs.GetString(Constants.AmplitudeIdSaveKey);
			}
			else
			{
				return;
			}
		}

		// The id is cached so a later launch that fails the download can still initialise.
		SPlayerPrefs.SetString(Constants.AmplitudeIdSaveKey, id);

		Amplitude.Instance.logging = false;
		Amplitude.Instance.init(id);

		if(isTestDevice)
		{
			Debug.Log("I_am_a_test_device");
			Amplitude.Instance.logEvent("I_am_a_test_device", new Dictionary<string, object>() {
				{"id_device", SystemInfo.deviceUniqueIdentifier},
				{"analitic_id", id}
			});
		}

		Debug.Log("Amplitude is inited: " + id);
	}

	IEnumerator GetAccessOfSendingToAmplitude(string id)
	{
		bool success = true;

		SPlayerPrefs.SetBool(Constants.AmplitudePossibilitySendIdSaveKey, success);
		PlayerData.IsAnaliticsAvailable = SPlayerPrefs.GetBool(Constants.AmplitudePossibilitySendIdSaveKey);

		ContinueInitingAmplitude(id);

		yield return null;
	}
}
