/*
 * Adds the pause-menu and win-menu sliders for music and effects to the inherited slider lists.
 * These four sliders are in the lists before the base Start runs.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameVolumeSettings : VolumeSettings
{
    [Header("-----------MusicSlider-----------")]
    [SerializeField] private Slider musicSliderPause;
    [SerializeField] private Slider musicSliderWin;

    [Header("-----------SFXSlider-----------")]
    [SerializeField] private Slider sfxSliderPause;
    [SerializeField] private Slider sfxSliderWin;

    protected override void Start()
    {
        musicSliders.Add(musicSliderPause);
        musicSliders.Add(musicSliderWin);
        sfxSliders.Add(sfxSliderPause);
        sfxSliders.Add(sfxSliderWin);
        // Called last so the base Start runs with the sliders already added.
        base.Start();
    }
}
