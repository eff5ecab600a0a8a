/*
 * Fires the trigger hit only when OnWPReached receives the same WayPoint instance as WhichWp.
 */
using Mechanic.Geometry;
using UnityEngine;

public class TriggerWPReached : TriggerBase
{
	public WayPoint WhichWp;

	public void OnWPReached(WayPoint wp)
	{
		if (wp == this.WhichWp)
		{
			OnHit();
		}
	}
}
