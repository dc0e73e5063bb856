/*
 * Starts the background clip on the music source at Start and plays one-shot effects on a separate
 * effects source. The reduced-volume path lowers the effects source's volume while such clips
 * play. It counts overlapping calls so that the volume is restored only when the last of them
 * finishes.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("------------- AudioSource -------------")]
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource SFXSource;

    [Header("------------- AudioClip -------------")]
    public AudioClip background;
    public AudioClip death;
    public AudioClip jump;
    public AudioClip dash;
    public AudioClip land;
    public AudioClip spawn;
    public AudioClip star;
    public AudioClip UI;

    [Header("------------- Volume Settings -------------")]
    [SerializeField] float reducedVolumeLevel = 0.2f;

    private float originalVolume = 1;
    /// <summary>
    /// Number of reduced-volume clips still playing. The volume drops when it goes from 0 to 1 and
    /// is restored when it returns to 0. With two overlapping calls it goes 1, 2, then 1 (volume
    /// stays low), then 0 (volume restored).
    /// </summary>
    private int activeReducedVolumeCalls = 0;

    void Start()
    {
        musicSource.clip = background;
        musicSource.Play();
    }

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }

    public void PlaySFXWithReducedVolume(AudioClip clip)
    {
        StartCoroutine(PlaySFXWithReducedVolumeCoroutine(clip));
    }

    private IEnumerator PlaySFXWithReducedVolumeCoroutine(AudioClip clip)
    {
        if (activeReducedVolumeCalls == 0)
        {
            SFXSource.volume = reducedVolumeLevel;
        }

        activeReducedVolumeCalls++;
        SFXSource.PlayOneShot(clip);
        // Waits in unscaled time, so the restore still happens while Time.timeScale is 0, as when
        // a menu has frozen the game.
        yield return new WaitForSecondsRealtime(clip.length);

        activeReducedVolumeCalls--;
        if (activeReducedVolumeCalls == 0)
        {
            // originalVolume is fixed at 1, so the source always returns to full volume here.
            SFXSource.volume = originalVolume;
        }
    }
}
