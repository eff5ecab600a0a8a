/*
 * Shows only the object in States at index CurrentState and hides the rest. Start applies the
 * initial index. Each click in PassThroug mode advances the index cyclically before reapplying it.
 */
using UnityEngine;

public class ButtonStated : MonoBehaviour
{
    public GameObject[] States;
    public int CurrentState;
    public ChangeStateMode Mode;
    public enum ChangeStateMode
    {
        PassThroug,
        YoYo
    }

    public void Start()
    {
        _updateStates();
    }

    public void OnClick()
    {
        if (Mode == ChangeStateMode.PassThroug)
        {
            // With three states, index 2 wraps back to 0.
            CurrentState = (CurrentState + 1)%States.Length;
        }

        _updateStates();
    }

    void _updateStates()
    {
        for (var i = 0; i < States.Length; i++)
        {
            if (States[i] != null)
            {
                States[i].SetActive(i == CurrentState);
            }
        }
    }
}
