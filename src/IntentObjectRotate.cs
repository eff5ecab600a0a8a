using UnityEngine;
using DG.Tweening;

/// <summary>
/// Declares rotation options for the inspector (angles, rotation mode, duration, and a DOTween ease
/// or a custom curve) and has no Apply override of its own.
/// </summary>
public class IntentObjectRotate : IntentBase
{
    public enum RotationType
    {
        Incremental,
        AxisIncremental,
        Absolute,
        Permanent
    }

    // Options
    public Vector3 Angles;
    public RotationType Rotation;
    public float RotationTime;
    public Ease Easing;
    public bool UseCustomCurve;
    public AnimationCurve CustomEasing;
}
