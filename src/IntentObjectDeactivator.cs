using UnityEngine;

/// <summary>
/// Deactivates every GameObject in DestinationObjects, and skips the loop when the array is null.
/// </summary>
public class IntentObjectDeactivator : IntentBase
{
    public override void Apply()
    {
        if (Log.Normal()) Debug.Log("IntentObjectDeactivator:Apply");

        if (DestinationObjects != null)
        {
            foreach (var o in DestinationObjects) o.SetActive(false);
        }
    }
}
