/*
 * Shows a current value out of a maximum as two labels and an image filled by their ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar: MonoBehaviour
{
    public int MaxVal;
    public int CurVal;

    public Text TextMaxVal;
    public Text TextCurVal;
    public Image BarMask;

    public void Awake()
    {
        _refreshView();
    }

    public void SetValue(int value)
    {
        // Clamped to 0..MaxVal, so with MaxVal 10 a value of 4 fills 0.4 of the bar.
        CurVal = Mathf.Clamp(value, 0, MaxVal);
        _refreshView();
    }

    void _refreshView()
    {
        TextMaxVal.text = MaxVal.ToString();
        TextCurVal.text = CurVal.ToString();
        // The float cast avoids integer division, which would give 0 for any value below the
        // maximum.
        BarMask.fillAmount = (float) CurVal/MaxVal;
    }
}
