/*
 * Moves the hero to a destination surface when a teleport intent arrives. A coroutine puts the
 * stepper hero controller into the teleport state, spawns a VFX at the current surface and hides
 * the hero by zeroing its scale. After 0.2 s it restores the scale and places the hero at the
 * destination centre, facing along the destination block. It then attaches the hero, steps it and
 * returns it to walking.
 */
using System.Collections;
using Alg;
using Assets.Plugins.Alg;
using Events;
using Events.Gameplay;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;

public class Teleporter : MonoBehaviour,
    IIntentExecutor<IntentHeroTeleport>
{
    static LogChecker _log = new LogChecker(LogChecker.Level.Normal);
    public Surface4 Destination;
    public AudioSource SfxTeleport;


    public void OnIntent(IntentHeroTeleport intent)
    {
        Teleport();
    }


    public void Teleport()
    {
        StartCoroutine(Teleporting());
    }
    
    private IEnumerator Teleporting()
    {
        // The cast requires the game's hero controller to be a HeroControllerStepper.
        HeroControllerStepper heroController = Singleton<GameProcessor>.Instance.HeroController as HeroControllerStepper;
        
        if(_log.Normal()) Debug.Log($"Teleporter: Teleporting hero from {heroController.CurrentIntersection.Surface.transform.GetDebugName()} to {Destination.transform.GetDebugName()}");
        
        heroController.GotoState(HeroControllerStepper.State.Teleporting);
        
        // enter the door
        OnEnterDoor(heroController.CurrentIntersection.Surface.transform);
        // The scale is saved before zeroing, so the hero reappears at its original size.
        var heroScale = heroController.HeroModel.transform.localScale;
        heroController.HeroModel.transform.localScale = Vector3.zero;

        if( SfxTeleport != null)
            SfxTeleport.Play();

        yield return new WaitForSeconds(0.2f);
        
        // exit the door
        heroController.HeroModel.transform.localScale = heroScale;
        // put hero on the destination surface
        heroController.HeroModel.transform.position = Destination.GetWorldCenter();
        OnExitDoor(heroController.HeroModel.transform);
        // make hero's forward same as target platform forward
        heroController.HeroModel.transform.forward = Destination.Geometry.Block.transform.forward;
        // Attaching comes before DoStep, so the step starts from the destination surface.
        heroController.AttachHeroTo(Destination);
        heroController.DoStep();

        // let's walk
        heroController.GotoState(HeroControllerStepper.State.Walking);
    }

    void OnEnterDoor(Transform posOfDoor)
    {
        if(_log.Normal()) Debug.Log("Enter door " + posOfDoor.position);
        
        // enter it
        // play sound and effect
        GameObject teleVFX = Instantiate(Singleton<HolderImpl>.Instance.Prefabs["TeleportVFX"], posOfDoor.position, Quaternion.identity);
        teleVFX.GetComponent<TeleportVFX>().ShowParticles(0f);

    }

    void OnExitDoor(Transform posOfDoor)
    {
        if(_log.Normal()) Debug.Log("Exit door " + posOfDoor.position);
    }

}
