/*
 * Shows and toggles the sound and music settings. Each toggle flips the stored volume between zero
 * and its maximum and passes it to the matching audio controller. It then redraws the labels and
 * button sprites from the stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class SettingsController : MonoBehaviour
{
	public Text SoundState;
	public Text MusicState;
	public Sprite ActiveSprite;
	public Sprite DisableSprite;
	public Image ButtonSound;
    public Image ButtonMusic;
    void OnEnable()
    {
		// Redraws on every enable, so the panel reflects volumes that changed while it was hidden.
		Show();
    }

    void Show()
	{
		// Any volume above zero counts as on, and the translated word is shown in capitals.
		SoundState.text = (PlayerData.SoundVolume > 0 ? Localizator.Translate("on") : Localizator.Translate("off")).ToUpper();
		ButtonSound.sprite = PlayerData.SoundVolume > 0 ? ActiveSprite : DisableSprite;

		MusicState.text = (PlayerData.MusicVolume > 0 ? Localizator.Translate("on") : Localizator.Translate("off")).ToUpper();
		ButtonMusic.sprite = PlayerData.MusicVolume > 0 ? ActiveSprite : DisableSprite;
	}

	public void ToggleSound()
	{
        PlayerData.SoundVolume = PlayerData.SoundVolume > 0 ? 0 : Constants.SoundVolumeMax;
		SoundController.Volume = PlayerData.SoundVolume;
		Show();
	}

	public void ToggleMusic()
	{
		PlayerData.MusicVolume = PlayerData.MusicVolume > 0 ? 0 : Constants.MusicVolumeMax;
		MainMusicController.Volume = PlayerData.MusicVolume;
		Show();
	}

    public void MoreGames()
    {
        // Opens the Android market search scheme for a publisher's listings.
        Application.OpenURL("market://search?q=pub:" + "Selrarel");
    }

    public void Close()
	{
		gameObject.SetActive(false);
	}
}
