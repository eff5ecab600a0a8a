using UnityEngine;

public class PickableSlot : MonoBehaviour
{
    public GameObject PickableObject;

	/// <summary>
	/// Applies the object's AffectHolder and then starts its PickableEffect; either may be missing.
	/// The slot keeps its object afterwards.
	/// </summary>
	public void OnPickup()
    {
		//Apply pickable
		AffectHolder pickableEffect = PickableObject != null ? PickableObject.GetComponent<AffectHolder>() : null;
		if (pickableEffect)
		{
			pickableEffect.Apply(-1);
		}

		if (PickableObject != null)
		{
			PickableEffect pickableEffectData = PickableObject.GetComponent<PickableEffect>();

			if (pickableEffectData != null)
			{
				pickableEffectData.StartPickableEffect();
			}
		}
	}

	/// <summary>
	/// Empty means no object has been assigned.
	/// </summary>
	public bool IsEmpty()
    {
        return PickableObject == null;
    }

    internal void Set(GameObject newPickable)
    {
        PickableObject = newPickable;
    }
}
