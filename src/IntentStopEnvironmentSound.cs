using UnityEngine;

/// <summary>
/// Stops an environment sound by ID through the GameProcessor's EnvironmentManager, and does
/// nothing when no GameProcessor instance exists.
/// </summary>
public class IntentStopEnvironmentSound : IntentBase
{
    public string audioID;

    public override void Apply()
    {
        base.Apply();

        if (Alg.Singleton<GameProcessor>.Instance != null)
        {
            Alg.Singleton<GameProcessor>.Instance.EnvironmentManager.StopEnvSound(audioID);
        }
    }
}
