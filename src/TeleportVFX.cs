using System.Collections;
using UnityEngine;

/// <summary>
/// One teleport effect: plays its particles and sound, then removes itself after LifeTime.
/// </summary>
public class TeleportVFX : MonoBehaviour
{
    public ParticleSystem Particles;
    public AudioComponent Sfx;
    public float LifeTime = 2f;

    public void ShowParticles(float delay)
    {
        StartCoroutine(Showing(delay));
    }

    private IEnumerator Showing(float delay)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        Particles.Play();
        if (Sfx) Sfx.PlaySound();
        Destroy(gameObject, LifeTime);
    }
}
