using UnityEngine;

/// <summary>
/// Plays the checkpoint's activation, respawn and flag animations and sounds.
/// </summary>
public class CheckpointAnimation : MonoBehaviour
{
    public Animator Animator;
    public ParticleSystem ActivationParticles;
    public AudioComponent SfxActivate;
    public AudioComponent SfxRespawn;
    public AudioComponent SfxWavingFlag;

    public void AnimateCheckpoint()
    {
        Animator.SetTrigger("Activate");
        if (ActivationParticles) ActivationParticles.Play();
        if (SfxActivate) SfxActivate.PlaySound();
    }

    public void AnimateRespawn()
    {
        Animator.SetTrigger("Respawn");
        if (SfxRespawn) SfxRespawn.PlaySound();
    }

    /// <summary>
    /// Called from the activation animation's event, once the flag is up.
    /// </summary>
    public void PlayWavingFlag()
    {
        if (SfxWavingFlag) SfxWavingFlag.PlaySound();
    }
}
