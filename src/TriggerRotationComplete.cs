/*
 * Fires the trigger hit when called, for example by ObjectRotator's finish callback.
 */
using Mechanic.Geometry;
using UnityEngine;

public class TriggerRotationComplete : TriggerBase
{
	public void OnRotationComplete()
	{
		OnHit();
	}
}
