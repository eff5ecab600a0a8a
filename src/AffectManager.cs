using UnityEngine;

/// <summary>
/// Applies affects: what pickups, intents and the hero's death do to the level and the session.
/// </summary>
public class AffectManager : Alg.Singleton<AffectManager>
{
    public void ApplyAffect(Affect affect)
    {
        if (LogChecker.Verbose()) Debug.Log("ApplyAffect " + affect.GetType().Name);
        affect.Apply();
    }
}
