/*
 * Plays every listed AudioComponent whose ID matches the given string; several matches all play.
 */
using UnityEngine;

public class AnimationEventAudioHelper : MonoBehaviour
{
    public AudioComponent[] AudioComponents;

    public void PlaySound(string id)
    {
        foreach (var ac in AudioComponents)
        {
            if (ac.ID == id)
            {
                ac.PlaySound();
            }
        }
    }
}
