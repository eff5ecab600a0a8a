using UnityEngine;

/// <summary>
/// Plays the assigned AudioComponent's sound after the base intent runs.
/// </summary>
public class IntentPlayAudio : IntentBase
{
    public AudioComponent audioComponent;

    public override void Apply()
    {
        base.Apply();
        audioComponent.PlaySound();
    }
}
