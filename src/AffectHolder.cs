using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The affects a pickup gives when picked up.
/// </summary>
public class AffectHolder : MonoBehaviour
{
    public List<Affect.AffectType> Affects = new List<Affect.AffectType>();

    /// <summary>
    /// Applies the affect at index, or all of them for -1.
    /// </summary>
    public void Apply(int index)
    {
        if (index == -1)
        {
            foreach (var type in Affects) ApplyType(type);
        }
        else
        {
            ApplyType(Affects[index]);
        }
    }

    private void ApplyType(Affect.AffectType type)
    {
        Alg.Singleton<AffectManager>.Instance.ApplyAffect(Affect.GetInstance(type));
    }
}
