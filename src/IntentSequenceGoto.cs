using UnityEngine;

/// <summary>
/// Holds an integer index and adds no behavior to IntentBase.
/// </summary>
public class IntentSequenceGoto : IntentBase
{
    public int IntentIndexGoto;
}
