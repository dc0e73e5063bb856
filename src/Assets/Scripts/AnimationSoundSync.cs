/*
 * Base behaviour that finds the AudioManager on the Audio-tagged object at Start; its sound hook
 * does nothing unless overridden.
 */
using UnityEngine;

public class AnimationSoundSync : MonoBehaviour
{
    protected AudioManager audioManager;
    protected virtual void Start()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    public virtual void PlaySoundWithAnimation()
    {

    }
}
