using Mechanic.Controller;
using UnityEngine;

/// <summary>
/// Turns the hero toward NewDirection; the call goes through the hero controller cast to
/// HeroControllerStepper.
/// </summary>
public class IntentHeroChangeDirection : IntentBase
{
    public Vector3 NewDirection;

    public override void Apply()
    {
        base.Apply();

        var hero = Alg.Singleton<GameProcessor>.Instance.HeroController as HeroControllerStepper;
        hero.RotateHeroToDirection(NewDirection);
    }
}
