using UnityEngine;

/// <summary>
/// Calls OnPickup on the PickableSlot on this same GameObject; GeneratePickableBase adds both
/// components together.
/// </summary>
public class IntentGetPickable : IntentBase
{
    public override void Apply()
    {
        base.Apply();
        if (Log.Normal()) Debug.Log("Apply IntentGetPickable");

        GetComponent<PickableSlot>().OnPickup();
    }
}
