// Stand-in for the Dordevel iCloud PlayerPrefs sync: there is no cloud on this machine, so it
// reports itself disabled and never reads or saves.
using UnityEngine;

namespace Dordevel
{
	public static class PlayerPrefsICloud
	{
		public static bool IsCloudEnabled() => false;

		public static void ReadFromCloud() => Debug.Log("[Cloud] no cloud here: nothing read");

		public static void SaveToCloud() => Debug.Log("[Cloud] no cloud here: nothing saved");
	}
}
