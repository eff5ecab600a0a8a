/*
 * Fires the inherited trigger hit when OnStep is called.
 */
using UnityEngine;


public class TriggerStepSurface : TriggerBase
{
	public void OnStep()
	{
		OnHit();
	}
}
