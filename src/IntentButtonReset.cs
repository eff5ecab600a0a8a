using UnityEngine;

/// <summary>
/// Clears the Animator's "Pressed" bool, undoing IntentButtonPress.
/// </summary>
public class IntentButtonReset : IntentBase
{
    public Animator ButtonAnimator;

    public override void Apply()
    {
        base.Apply();
        ButtonAnimator.SetBool("Pressed", false);
    }
}
