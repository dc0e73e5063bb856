/*
 * Plays the star sound effect at reduced volume when the inherited animation hook fires, and logs
 * a warning if no audio manager is assigned.
 */
using UnityEngine;

public class SyncStarSFXAnimation : AnimationSoundSync
{
    protected override void Start() {
        base.Start();
    }

    public override void PlaySoundWithAnimation() {
        if(audioManager != null) {
            audioManager.PlaySFXWithReducedVolume(audioManager.star);
        } else {
            Debug.LogWarning("AudioManager non assegnato a " + gameObject.name + ". Assicurati di assegnarlo nell'Editor di Unity.");
        }
    }

}
