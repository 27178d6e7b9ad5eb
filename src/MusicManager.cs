/*
 * Binds the music and effects sliders to exposed AudioMixer parameters and keeps their values in
 * PlayerPrefs. Start seeds -15 for both on a first run, then loads the stored values into the
 * sliders. Each setter pushes its value to the mixer and saves it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {

    public AudioMixer masterMixer;
    public Slider musicSlider;
    public Slider sfxSlider;
    public GameObject optionsMenu;

    private void Start() {

        //Save file creation
        if (!PlayerPrefs.HasKey("MusicVolume")) {
            PlayerPrefs.SetFloat("MusicVolume", -15f);
            musicSlider.value = -15f;
            PlayerPrefs.SetFloat("SfxVolume", -15f);
            sfxSlider.value = -15f;
        }
        // This runs after the first-run block, so the stored value, -15 on a first run, is what
        // gets applied.
        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 0);
        sfxSlider.value = PlayerPrefs.GetFloat("SfxVolume", 0);
    }

    public void SetMusicLvl(float musicLvl) {
        // The value goes to the mixer parameter unchanged.
        masterMixer.SetFloat("musicVol", musicLvl);
        PlayerPrefs.SetFloat("MusicVolume", musicLvl);
    }

    public void SetSfxLvl(float sfxLvl) {
        masterMixer.SetFloat("sfxVol", sfxLvl);
        PlayerPrefs.SetFloat("SfxVolume", sfxLvl);

        // The preview sound plays only while the options menu is visible, so calls made while it
        // is hidden stay silent.
        if (optionsMenu.activeInHierarchy) {
            MasterAudio.PlaySoundAndForget("ui_select_4");
        }
    }
}
