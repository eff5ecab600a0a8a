/*
 * Fires the inherited trigger hit when OnStartAppearing is called.
 */
using Mechanic.Geometry;
using UnityEngine;

public class TriggerBlockStartAppearing : TriggerBase
{
	public void OnStartAppearing()
	{
		OnHit();
	}
}
