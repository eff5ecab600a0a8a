/*
 * When applied, disables the listed behaviours, deactivates the listed objects and optionally its
 * own object.
 */
using UnityEngine;

public class OptionVariantDisabler : OptionVariant
{
	public bool IsDisableOwnerObject;

	public override void Apply() {
		foreach(var cmp in VariantComponents) {
			cmp.enabled = false;
		}

		foreach(var go in VariantObjects) {
			go.SetActive(false);
		}

		if(IsDisableOwnerObject) {
			gameObject.SetActive(false);
		}
	}
}
