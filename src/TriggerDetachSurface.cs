/*
 * Fires the inherited trigger hit when OnDetach is called.
 */
using UnityEngine;


public class TriggerDetachSurface : TriggerBase
{
	public void OnDetach()
	{
		OnHit();
	}
}
