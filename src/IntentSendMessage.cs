using UnityEngine;

/// <summary>
/// Holds a message string and adds no behavior to IntentBase.
/// </summary>
public class IntentSendMessage : IntentBase
{
    public string Message;
}
