/*
 * Turns camera rotation intents into a game processor camera rotation, scaling the intent's
 * rotation time by the hero's time scale, and when the rotation ends notifies any
 * TriggerRotationComplete on the same object.
 */
using Alg;
using UnityEngine;


/// <summary>
/// Rotates the camera when a rotation intent is executed.
/// </summary>
public class CameraRotator : MonoBehaviour, IIntentExecutor<IntentCameraRotate>
{

    public void OnIntent(IntentCameraRotate intention)
    {
        // A rotation time of 2 with a factor of 0.5 becomes 1.
        float factor = Singleton<GameProcessor>.Instance.HeroController.GetSpeedProcessor().GetHeroTimeScale();

        Singleton<GameProcessor>.Instance.RotateCamera(intention.Angles
            , intention.Zoom
            , intention.RotationTime*factor
            , intention.IsIncrement
            , intention.RotationEasing
            , intention.ZoomingEasing
            , intention.IsBulletTime, RotationFinishCallback);
    }

    public void RotationFinishCallback()
    {
        TriggerRotationComplete trc = GetComponent<TriggerRotationComplete>();
        if (trc != null) trc.OnRotationComplete();
    }
}
