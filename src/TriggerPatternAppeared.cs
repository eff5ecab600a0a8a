/*
 * Fires the inherited trigger hit when OnPatternAppeared is called.
 */
using Mechanic.Geometry;
using UnityEngine;

public class TriggerPatternAppeared : TriggerBase {

	public void OnPatternAppeared()
	{
		OnHit();
	}
}
