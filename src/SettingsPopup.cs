/*
 * A settings popup whose sound and music buttons each switch between silent and maximum volume.
 * Every toggle writes the volume to PlayerData and to the live controller, then redraws the labels
 * and sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class SettingsPopup : FallAnimationPopup {

    [Header("Settings of popup window")]
    [SerializeField] private Text soundState;
    [SerializeField] private Text musicState;
    [SerializeField] private Image buttonSound;
    [SerializeField] private Image buttonMusic;
    [SerializeField] private Sprite activeSprite;
    [SerializeField] private Sprite disableSprite;

    protected override void Init() {
        base.Init();
        Refresh();
    }

    public void ToggleSound() {
        // Any volume above zero counts as on, so a toggle from a partial volume goes to 0, and
        // from 0 it goes to the maximum.
        PlayerData.SoundVolume = PlayerData.SoundVolume > 0 ? 0 : Constants.SoundVolumeMax;
        SoundController.Volume = PlayerData.SoundVolume;
        Refresh();
    }

    public void ToggleMusic() {
        PlayerData.MusicVolume = PlayerData.MusicVolume > 0 ? 0 : Constants.MusicVolumeMax;
        MainMusicController.Volume = PlayerData.MusicVolume;
        Refresh();
    }

    void Refresh() {
        // Labels and sprites come only from whether each volume is above zero.
        soundState.text = Localizator.Translate(PlayerData.SoundVolume > 0 ? "on" : "off").ToUpper();
        buttonSound.sprite = PlayerData.SoundVolume > 0 ? activeSprite : disableSprite;
        musicState.text = Localizator.Translate(PlayerData.MusicVolume > 0 ? "on" : "off").ToUpper();
        buttonMusic.sprite = PlayerData.MusicVolume > 0 ? activeSprite : disableSprite;
    }

    public void MoreGames() {
        // Opens a store search URL through Application.OpenURL.
        Application.OpenURL("market://search?q=DordeVel+Casual");
    }

}
