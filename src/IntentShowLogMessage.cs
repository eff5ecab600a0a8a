using UnityEngine;

/// <summary>
/// Writes Message to the Unity console each time it is applied, with no Log level check.
/// </summary>
public class IntentShowLogMessage : IntentBase
{
    public string Message;

    public override void Apply()
    {
        base.Apply();
        Debug.Log(Message);
    }
}
