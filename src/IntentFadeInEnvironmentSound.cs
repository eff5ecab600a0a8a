/*
 * Fades in an environment sound by ID through the GameProcessor's EnvironmentManager, using either
 * the custom fade settings or the manager's own defaults.
 */
using UnityEngine;

public class IntentFadeInEnvironmentSound : IntentBase
{
    public string audioID;
    public bool useCustomFadeInSettings;
    public FadeInSettings fadeInSettings;

    public override void Apply()
    {
        base.Apply();

        // If no GameProcessor singleton exists, nothing happens.
        if (Alg.Singleton<GameProcessor>.Instance != null)
        {
            var environmentManager = Alg.Singleton<GameProcessor>.Instance.EnvironmentManager;
            if(useCustomFadeInSettings)
            {
                // Both branches pass 0f as the last argument; only the settings argument differs.
                environmentManager.FadeInEnvSound(audioID,
                                                  fadeInSettings,
                                                  0f);
            }
            else
            {
                environmentManager.FadeInEnvSound(audioID, 0f);
            }
        }
    }
}
