using UnityEngine;

/// <summary>
/// Declares no members, so it behaves exactly as IntentBase.
/// </summary>
public class IntentActivateCheckpoint : IntentBase
{

}
