/*
 * Subscribes in Start to the OnStartFalling event of the HeroControllerStepper on the same object,
 * and fires the trigger hit each time that event is raised.
 */
using Mechanic;
using Mechanic.Controller;
using UnityEngine;

public class TriggerHeroStartFalling : TriggerBase
{
	void Start ()
	{
		HeroControllerStepper stepper = GetComponent<HeroControllerStepper>();
		if (stepper == null)
		{
			Debug.LogError("Missing Component HeroControllerStepper!");
			return;
		}

		stepper.OnStartFalling += OnFall;
	}

	void OnFall()
	{
		OnHit();
	}
}
