using UnityEngine;

/// <summary>
/// Sets the "Pressed" bool on the assigned Animator to true; IntentButtonReset sets it back.
/// </summary>
public class IntentButtonPress : IntentBase
{
    public Animator ButtonAnimator;

    public override void Apply()
    {
        base.Apply();
        ButtonAnimator.SetBool("Pressed", true);
    }
}
