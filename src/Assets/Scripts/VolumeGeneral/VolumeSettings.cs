/*
 * Keeps the music and SFX AudioMixer volumes, PlayerPrefs and every slider in the two lists in
 * agreement. Slider values are linear gains converted to decibels with 20·log10, so 0.5 becomes
 * about -6 dB. On Start, each group is restored from PlayerPrefs or, when nothing is saved, taken
 * from the mixer's current exposed parameter, and only then are change listeners attached.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class VolumeSettings : MonoBehaviour {
    [SerializeField] protected AudioMixer myMixer;
    protected List<Slider> musicSliders = new List<Slider>();
    protected List<Slider> sfxSliders = new List<Slider>();

    protected virtual void Start() {
        if(PlayerPrefs.HasKey("musicVolume")) {
            LoadVolumeMusic();
        } else {
            InitializeSliders(musicSliders, "Music");
        }

        if(PlayerPrefs.HasKey("sfxVolume")) {
            LoadVolumeSFX();
        } else {
            InitializeSliders(sfxSliders, "SFX");
        }

        foreach(Slider slider in musicSliders) {
            // Listeners are added after loading so that setting slider values in Start does not
            // trigger a save. The lambda ignores its argument, and the handler reads the selected
            // slider instead.
            slider.onValueChanged.AddListener(x => SetVolumeMusic());
        }

        foreach(Slider slider in sfxSliders) {
            slider.onValueChanged.AddListener(x => SetVolumeSFX());
        }
    }

    /* --- Inizializza un valore di partenza se il player apre la scena (Start) del profilo audio, ma non clicca nessuno slider --- */
    protected void InitializeSliders(List<Slider> sliders, string exposedParam) {
        myMixer.GetFloat(exposedParam, out float currentVolume);
        // This reverses the decibel conversion, so a mixer value of -20 dB gives a slider value of
        // 0.1.
        float sliderValue = Mathf.Pow(10, currentVolume / 20);

        foreach(Slider slider in sliders) {
            slider.value = sliderValue;
        }
    }

    public void SetVolumeMusic() {
        if(EventSystem.current.currentSelectedGameObject != null) {
            // The value comes from whichever UI object is selected, which must carry a Slider.
            // Nothing happens when no object is selected.
            float sliderValue = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value;
            myMixer.SetFloat("Music", Mathf.Log10(sliderValue) * 20);
            PlayerPrefs.SetFloat("musicVolume", sliderValue);
            SyncSliders(sliderValue, musicSliders);
        }
    }

    public void SetVolumeSFX() {
        if(EventSystem.current.currentSelectedGameObject != null) {
            float sliderValue = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value;
            myMixer.SetFloat("SFX", Mathf.Log10(sliderValue) * 20);
            PlayerPrefs.SetFloat("sfxVolume", sliderValue);
            SyncSliders(sliderValue, sfxSliders);
        }
    }

    protected void SyncSliders(float volume, List<Slider> sliders) {
        foreach(Slider slider in sliders) {
            // Assigning a different value fires that slider's onValueChanged and re-enters the
            // setter, which then finds every slider already equal.
            if(slider.value != volume) {
                slider.value = volume;
            }
        }
    }

    protected void LoadVolumeMusic() {
        float sliderValue = PlayerPrefs.GetFloat("musicVolume");

        foreach(Slider slider in musicSliders) {
            slider.value = sliderValue;
        }
        myMixer.SetFloat("Music", Mathf.Log10(sliderValue) * 20);
    }

    protected void LoadVolumeSFX() {
        float sliderValue = PlayerPrefs.GetFloat("sfxVolume");

        foreach(Slider slider in sfxSliders) {
            slider.value = sliderValue;
        }
        myMixer.SetFloat("SFX", Mathf.Log10(sliderValue) * 20);
    }

}
