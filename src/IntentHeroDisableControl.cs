using UnityEngine;

/// <summary>
/// Writes the inverse of SetToEnabled: true re-enables hero control, false disables it.
/// </summary>
public class IntentHeroDisableControl : IntentBase
{
    public bool SetToEnabled;

    public override void Apply()
    {
        base.Apply();

        Alg.Singleton<GameProcessor>.Instance.HeroController.IsControlDisabled = !SetToEnabled;
    }
}
