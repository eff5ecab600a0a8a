/*
 * When applied, enables the listed behaviours, activates the listed objects and optionally its own
 * object.
 */
using UnityEngine;

public class OptionVariantEnabler : OptionVariant
{
	public bool IsEnableOwnerObject;

	public override void Apply() {
		foreach(var cmp in VariantComponents) {
			cmp.enabled = true;
		}

		foreach(var go in VariantObjects) {
			go.SetActive(true);
		}
		
		if(IsEnableOwnerObject) {
			gameObject.SetActive(true);
		}
	}
}
