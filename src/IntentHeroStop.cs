using UnityEngine;

/// <summary>
/// Calls Stop on the current hero controller after the base intent runs.
/// </summary>
public class IntentHeroStop : IntentBase
{
    public override void Apply()
    {
        base.Apply();
        Alg.Singleton<GameProcessor>.Instance.HeroController.Stop();
    }
}
