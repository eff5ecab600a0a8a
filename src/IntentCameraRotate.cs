using DG.Tweening;
using UnityEngine;

/// <summary>
/// Holds camera rotation and zoom options for the inspector and has no Apply override, so applying
/// it runs only the base intent.
/// </summary>
public class IntentCameraRotate : IntentBase
{
    // Options
    public float       RotationTime;
    public Vector3     Angles;
    public Ease        RotationEasing = Ease.Linear;
    public bool        IsIncrement;
    public bool        IsBulletTime;
    public float       Zoom        = 6f;
    public Ease        ZoomingEasing = Ease.Linear;
}
