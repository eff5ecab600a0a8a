/*
 * Fires the inherited trigger hit when OnAttach is called.
 */
using UnityEngine;


public class TriggerAttachSurface : TriggerBase
{
	public void OnAttach()
	{
		OnHit();
	}
}
