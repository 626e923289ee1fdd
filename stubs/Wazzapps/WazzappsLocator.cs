// Stand-in for the Wazzapps ads plugin: WazzappsLocator.getPlugin() with an interstitial that is
// always loaded; showing it is logged and counted.
using UnityEngine;

namespace Wazzapps
{
	public static class WazzappsLocator
	{
		static WazzappsPlugin plugin;

		static WazzappsLocator()
		{
			EngineHost.ResetEvent += () => plugin = null;
		}

		public static WazzappsPlugin getPlugin() => plugin ??= new WazzappsPlugin();
	}

	public class WazzappsPlugin
	{
		/// <summary>Interstitials shown so far.</summary>
		public int InterstitialsShown { get; private set; }

		public bool IsInterstitialLoaded => true;

		public void ShowInterstitial()
		{
			InterstitialsShown++;
			Debug.Log("[Ads] Wazzapps interstitial shown (" + InterstitialsShown + ")");
		}
	}
}
