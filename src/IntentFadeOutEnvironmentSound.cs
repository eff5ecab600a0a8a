/*
 * Fades out an environment sound by ID through the GameProcessor's EnvironmentManager, using
 * either custom settings or the manager's defaults, and does nothing when no GameProcessor exists.
 */
using UnityEngine;

public class IntentFadeOutEnvironmentSound : IntentBase
{
    public string audioID;
    public bool useCustomFadeOutSettings;
    public FadeOutSettings fadeOutSettings;
        

    public override void Apply()
    {
        base.Apply();

        if (Alg.Singleton<GameProcessor>.Instance != null)
        {
            if(useCustomFadeOutSettings) {
                Alg.Singleton<GameProcessor>.Instance.EnvironmentManager.FadeOutEnvSound(audioID,
                                                                                         fadeOutSettings);
            }else{
                Alg.Singleton<GameProcessor>.Instance.EnvironmentManager.FadeOutEnvSound(audioID);
            }
        }
    }
}
