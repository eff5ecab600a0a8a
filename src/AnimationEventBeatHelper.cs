/*
 * Passes beat start and stop calls, such as animation events, to the assigned BeatController.
 */
using UnityEngine;

public class AnimationEventBeatHelper : MonoBehaviour
{
    public BeatController beatController;
    
    public void StartBeat()
    {
        beatController.StartBeat();
    }

    public void StopBeat()
    {
        beatController.StopBeat();
    }
}
