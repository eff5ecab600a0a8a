/*
 * Integer stepper bounded to From..To. Clicks step by one, clamped, and only an actual change
 * stores the value, raises OnValueChanged and refreshes the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NumberController : MonoBehaviour
{
    public int CurrentValue;
    public int From;
    public int To;

    public Text Text;

    internal event Action OnValueChanged;

    public void Awake()
    {
        // Brings a value set outside the bounds in the inspector back into range before the first
        // display.
        CurrentValue = Mathf.Clamp(CurrentValue, From, To);
        _refreshView();
    }

    public void OnLeftClick()
    {
        _changeValue(CurrentValue - 1);
    }

    public void OnRightClick()
    {
        _changeValue(CurrentValue + 1);
    }

    void _changeValue(int newVal)
    {
        newVal = Mathf.Clamp(newVal, From, To);
        // At a bound, for example To=5 with value 5, a right click clamps back to 5 and returns
        // without raising the event.
        if (newVal == CurrentValue) return;

        CurrentValue = newVal;
        OnValueChanged?.Invoke();
        _refreshView();
    }

    private void _refreshView()
    {
        Text.text = CurrentValue.ToString();
    }
}
