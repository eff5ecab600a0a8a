using GameGUI.Game;
using UnityEngine;

/// <summary>
/// When applied, it forwards its two texts, duration, two colors and background flag to the
/// SingleMessage singleton's ShowMessage.
/// </summary>
public class IntentShowMessage : IntentBase
{
    public string Message;
    public string SubMessage;
    public float Duration;
    public Color MaingColor;
    public Color SubColor;
    public bool IsShowBg;

    public override void Apply()
    {
        base.Apply();

        Alg.Singleton<SingleMessage>.Instance.ShowMessage(Message, SubMessage, Duration, MaingColor, SubColor, IsShowBg);
    }
}
