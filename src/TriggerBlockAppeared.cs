/*
 * Fires the inherited trigger hit when OnBlockAppeared is called.
 */
using Mechanic.Geometry;
using UnityEngine;

public class TriggerBlockAppeared : TriggerBase
{
	public void OnBlockAppeared()
	{
		OnHit();
	}
}
