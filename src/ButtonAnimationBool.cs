/*
 * Sets or clears the Animator bool named BoolID, looking up the Animator on every call.
 */
using UnityEngine;

public class ButtonAnimationBool : MonoBehaviour
{
    public string BoolID;

    public void PlayAnimation()
    {
        GetComponent<Animator>().SetBool(BoolID, true);
    }

    public void StopAnimation()
    {
        GetComponent<Animator>().SetBool(BoolID, false);
    }
}
