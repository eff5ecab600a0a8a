/*
 * Holds one pickable GameObject. OnPickup applies its AffectHolder with -1 and starts its
 * PickableEffect, each only when that component exists.
 */
using UnityEngine;

public class PickableSlot : MonoBehaviour
{
    public GameObject PickableObject;

	public void OnPickup()
    {
		//Apply pickable
		AffectHolder affectHolder = PickableObject != null ? PickableObject.GetComponent<AffectHolder>() : null;
		if (affectHolder)
		{
			affectHolder.Apply(-1);
		}

		if (PickableObject != null)
		{
			PickableEffect pickableEffect = PickableObject.GetComponent<PickableEffect>();

			if (pickableEffect != null)
			{
				pickableEffect.StartPickableEffect();
			}
		}
	}

	public bool IsEmpty()
    {
        return PickableObject == null;
    }

    internal void Set(GameObject newPickable)
    {
        // Replaces the held object without applying anything, and passing null makes IsEmpty true.
        PickableObject = newPickable;
    }
}
