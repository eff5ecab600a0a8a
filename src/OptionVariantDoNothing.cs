/*
 * A variant whose Apply leaves everything unchanged.
 */
using UnityEngine;

public class OptionVariantDoNothing : OptionVariant
{
	public override void Apply() {
		
	}
}
