using UnityEngine;

/// <summary>
/// Sets the door Animator's "open" bool and plays DoorAudio only if one is assigned, so the sound
/// is optional.
/// </summary>
public class IntentOpenDoor : IntentBase
{
    public Animator DoorAnimator;
    public AudioSource DoorAudio;

    public override void Apply()
    {
        base.Apply();
        DoorAnimator.SetBool("open", true);
        if (DoorAudio != null)
            DoorAudio.Play();
    }
}
