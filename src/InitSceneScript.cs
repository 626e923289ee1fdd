/*
 * Startup scene entry: Awake initializes game data, the platform plugin, analytics and ads with
 * 120f. Sound setup is deferred to a coroutine, which loads the "Loading" scene when done.
 */
using System.Collections;
using UnityEngine;

public class InitSceneScript : MonoBehaviour
{	
	private void Awake()
	{
		InitGameScript.Init();

		Dordevel.DordevelLocator.getPlugin().Init();
		
		Dordevel.DordevelLocator.getPlugin().GetGameObject().AddComponent<AmplitudeLoader>();
		Dordevel.DordevelLocator.getPlugin().GetGameObject().AddComponent<AdsBehaviour>().Init(120f);
		
		StartCoroutine(LoadSounds());
	}

	private IEnumerator LoadSounds()
	{
		// Waiting one frame lets the components added in Awake start before sound initialization
		// runs.
		yield return null;
		
		SoundController.Init();
		SoundController.Volume = PlayerData.SoundVolume;
		
		MainMusicController.Init();
		
		// Music volume is treated as on or off: any value other than 0 or the maximum, for example
		// half, is raised to the maximum and saved back.
		if (PlayerData.MusicVolume != 0f && PlayerData.MusicVolume != Constants.MusicVolumeMax)
		{
			PlayerData.MusicVolume = Constants.MusicVolumeMax;
		}

		MainMusicController.Volume = PlayerData.MusicVolume;
		
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Loading");
	}
}
