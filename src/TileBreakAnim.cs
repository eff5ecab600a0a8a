/*
 * Each call starts a coroutine on this component that waits the delay and then runs its action.
 * IsBroken turns true only when the break actually fires, not when DestroyTile is called.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes and breaks a tile model through its Animator, with particles and sound on breaking.
/// </summary>
public class TileBreakAnim : MonoBehaviour
{
    public Animator Animator;
    public ParticleSystem BreakParticles;
    public AudioComponent SfxBreak;

    public bool IsBroken { get; private set; }

    public void ShakeTile(float delay)
    {
        StartCoroutine(After(delay, () => Animator.SetTrigger("Shake")));
    }

    public void DestroyTile(float delay)
    {
        StartCoroutine(After(delay, () =>
        {
            IsBroken = true;
            Animator.SetTrigger("Break");
            if (BreakParticles) BreakParticles.Play();
            if (SfxBreak) SfxBreak.PlaySound();
        }));
    }

    /// <summary>
    /// A delay of zero or less skips the wait, so the action runs in the frame the coroutine
    /// starts.
    /// </summary>
    private IEnumerator After(float delay, Action action)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        action();
    }
}
