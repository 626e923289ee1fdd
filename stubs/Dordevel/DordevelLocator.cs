// Stand-in for the Dordevel ads/analytics plugin: DordevelLocator.getPlugin() and the plugin's ads
// (loaded after Init; an interstitial is logged; a rewarded video is watched to its end and its
// success callback runs on the next frame) and events (logged and kept).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
	public static class DordevelLocator
	{
		static DordevelPlugin plugin;

		static DordevelLocator()
		{
			EngineHost.ResetEvent += () => { plugin?.Drop(); plugin = null; };
		}

		public static DordevelPlugin getPlugin() => plugin ??= new DordevelPlugin();
	}

	public class DordevelPlugin
	{
		GameObject gameObject;
		bool loaded;
		readonly List<(int frame, Action callback)> pending = new();
		readonly List<string> events = new();
		int rewardedVideosShown;

		/// <summary>Interstitials shown so far.</summary>
		public int InterstitialsShown { get; private set; }
		/// <summary>Events sent through SendEvent, as "name: value[, value2]".</summary>
		public IReadOnlyList<string> Events => events;

		internal DordevelPlugin() => EngineHost.TweenUpdate += OnFrame;

		internal void Drop() => EngineHost.TweenUpdate -= OnFrame;

		public void Init()
		{
			GetGameObject();
			loaded = true;
			Debug.Log("[Ads] plugin initialised, interstitial and rewarded video loaded");
		}

		public GameObject GetGameObject()
		{
			if (gameObject == null)
			{
				gameObject = new GameObject("DordevelPlugin");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			return gameObject;
		}

		public bool IsInterstitialLoaded => loaded;

		public bool IsRewardedVideoLoaded => loaded;

		/// <summary>No consent for personalised ads is given on this machine.</summary>
		public bool CanShowPersonalizedAds => false;

		public void ShowInterstitial()
		{
			if (!loaded)
			{
				Debug.Log("[Ads] interstitial asked, none loaded");
				return;
			}
			InterstitialsShown++;
			Debug.Log("[Ads] interstitial shown (" + InterstitialsShown + ")");
		}

		public void ShowRewardedVideoAd(Action onSuccess = null, Action onFail = null)
		{
			if (loaded)
			{
				rewardedVideosShown++;
				Debug.Log("[Ads] rewarded video watched to its end (" + rewardedVideosShown + ")");
			}
			else
			{
				Debug.Log("[Ads] rewarded video asked, none loaded");
			}
			pending.Add((Time.frameCount, loaded ? onSuccess : onFail));
		}

		void OnFrame()
		{
			var due = pending.FindAll(p => p.frame < Time.frameCount);
			pending.RemoveAll(p => p.frame < Time.frameCount);
			foreach (var p in due)
			{
				p.callback?.Invoke();
			}
		}

		public void SendEvent(string name, string value) => Send(name + ": " + value);

		public void SendEvent(string name, string value, string value2) => Send(name + ": " + value + ", " + value2);

		void Send(string e)
		{
			events.Add(e);
			Debug.Log("[Dordevel] event " + e);
		}
	}
}
