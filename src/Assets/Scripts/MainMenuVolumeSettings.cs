/*
 * Adds the main menu's single music slider and single effects slider to the inherited lists, then
 * runs the base Start after them.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainMenuVolumeSettings : VolumeSettings
{
    [Header("-----------MusicSlider-----------")]
    [SerializeField] private Slider musicSlider;

    [Header("-----------SFXSlider-----------")]
    [SerializeField] private Slider sfxSlider;

    protected override void Start()
    {
        musicSliders.Add(musicSlider);
        sfxSliders.Add(sfxSlider);
        base.Start();
    }
}
