/*
 * Fades out every environment sound with audioID, passing the custom settings when enabled and
 * otherwise using the settings-free overload.
 */
using UnityEngine;

public class EnvCmdFadeOutAudio : EnvCommand
{
    public string audioID;
    public bool useCustomFadeOutSettings;
    public FadeOutSettings fadeOutSettings;

    public override void Execute(EnvironmentManager manager)
    {
        if (useCustomFadeOutSettings)
        {
            manager.FadeOutEnvSound(audioID, fadeOutSettings);
        }
        else
        {
            manager.FadeOutEnvSound(audioID);
        }
    }
}
