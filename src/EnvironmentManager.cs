/*
 * Routes hero events to lists of environment commands and controls environment sounds by ID. Init
 * subscribes to the hero's falling, created and respawned events; each handler then runs its
 * command list in order, passing this manager so commands can call back into the sound methods.
 * Every sound method applies its action to all entries whose ID matches, so duplicates all respond
 * and an unknown ID does nothing.
 */
using System.Collections.Generic;
using Mechanic.Controller;
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public List<AudioComponent> environmentalSounds;

    public List<EnvCommand> heroStartFallingCommands;
    public List<EnvCommand> heroCreatedCommands;
    public List<EnvCommand> heroRespawnedCommands;
    
    public void Init(HeroControllerBase hero)
    {
        // Init needs a HeroControllerStepper: for any other type the as-cast gives null and the
        // subscriptions below would throw.
        var heroStepper = hero as HeroControllerStepper;
        heroStepper.OnStartFalling += OnHeroStartFalling;
        heroStepper.OnHeroCreatedStart += OnHeroCreated;
        heroStepper.OnHeroRespawned += OnHeroRespawned;
    }

    public void PlayEnvSound(string id)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.PlaySound();
            }
        }
    }

    public void StopEnvSound(string id)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.StopSound();
            }
        }
    }

    public void FadeInEnvSound(string id, FadeInSettings settings, float delay = 0)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.FadeIn(settings, delay);
            }
        }
    }

    public void FadeInEnvSound(string id, float delay = 0)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.FadeIn(delay);
            }
        }
    }

    public void FadeOutEnvSound(string id, FadeOutSettings settings)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.FadeOut(settings);
            }
        }
    }

    public void FadeOutEnvSound(string id)
    {
        foreach (var sound in environmentalSounds)
        {
            if (sound.ID == id)
            {
                sound.FadeOut();
            }
        }
    }

    #region Hero events handlers

    /// <summary>
    /// These handlers are private and are reached only through the subscriptions made in Init.
    /// </summary>
    void OnHeroStartFalling()
    {
        foreach (var command in heroStartFallingCommands)
        {
            command.Execute(this);
        }
    }

    void OnHeroCreated()
    {
        foreach (var command in heroCreatedCommands)
        {
            command.Execute(this);
        }
    }

    void OnHeroRespawned()
    {
        foreach (var command in heroRespawnedCommands)
        {
            command.Execute(this);
        }
    }
    #endregion
}
