/*
 * Fires the inherited trigger hit when OnStartFall is called.
 */
using UnityEngine;

public class TriggerBlockStartFall : TriggerBase
{
	public void OnStartFall()
	{
		OnHit();
	}
}
