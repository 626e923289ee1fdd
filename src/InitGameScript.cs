/*
 * Performs one-time game startup. It loads player data and stops at once if that fails. It then
 * lowers quality settings, keeps the screen awake, records the root check, starts the time
 * controller and finally repairs double timers, which needs timers to be available.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Dordevel;

public static class InitGameScript
{
	public static void Init()
	{
		if (!PlayerData.Init())
		{
			return;
		}

		QualitySettings.softVegetation = false;
		QualitySettings.pixelLightCount = 0;
		QualitySettings.realtimeReflectionProbes = false;
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		Graphics.activeTier = GraphicsTier.Tier1;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		PlayerData.Root = RootChecker.IsRootedDevice();

		TimeController.Init();

		PlayerData.PlayerTimersDataWrapper.FixDoubleTimers();
	}
}
