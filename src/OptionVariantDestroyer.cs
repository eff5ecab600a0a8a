/*
 * When applied, destroys the listed components and objects, and optionally its own game object
 * too.
 */
using UnityEngine;

public class OptionVariantDestroyer : OptionVariant
{
	public bool IsDestroyOwnerObject;

	public override void Apply()
	{
		foreach (var component in VariantComponents)
		{
			Destroy(component);
		}

		foreach (var go in VariantObjects)
		{
			Destroy(go);
		}

		if (IsDestroyOwnerObject)
		{
			Destroy(gameObject);
		}
	}
}
