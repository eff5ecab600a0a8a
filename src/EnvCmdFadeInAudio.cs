/*
 * Fades in every environment sound with audioID after fadeInDelay, passing the custom settings
 * when enabled and otherwise using the settings-free overload.
 */
using UnityEngine;

public class EnvCmdFadeInAudio : EnvCommand
{
    public string audioID;
    public bool useCustomFadeInSettings;
    public float fadeInDelay;
    public FadeInSettings fadeInSettings;
    
    public override void Execute(EnvironmentManager manager)
    {
        if (useCustomFadeInSettings)
        {
            manager.FadeInEnvSound(audioID, fadeInSettings, fadeInDelay);
        }
        else
        {
            manager.FadeInEnvSound(audioID, fadeInDelay);
        }
    }
}
