/*
 * Starts the linked checkpoint animation's waving flag, and does nothing if no animation is
 * assigned.
 */
using UnityEngine;

public class CheckpointAudioHelper : MonoBehaviour
{
    public CheckpointAnimation checkpointAnimation;

    public void PlayLoop()
    {
        if (checkpointAnimation != null)
        {
            checkpointAnimation.PlayWavingFlag();
        }
    }
}
