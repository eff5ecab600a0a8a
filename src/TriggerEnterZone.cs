/*
 * Each frame, tests whether the hero's position is inside the collider's bounds, and fires the
 * trigger hit on each move from outside to inside.
 */
using Mechanic;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;

public class TriggerEnterZone : TriggerBase
{
	public Collider Collider;
	bool _isInsideZone;

	void Update()
	{
		// Returns quietly until a game processor, hero controller and hero model all exist.
		if (Alg.Singleton<GameProcessor>.Instance == null)
			return;

		HeroControllerBase heroController = Alg.Singleton<GameProcessor>.Instance.HeroController;
		if (heroController == null)
			return;

		HeroModel hero = heroController.HeroModel;
		if (hero == null)
			return;

		// Uses the collider's world-space axis-aligned box, not its exact shape. Because
		// _isInsideZone starts false, a hero already inside on the first checked frame counts as
		// entering.
		if (Collider.bounds.Contains(hero.transform.position) != _isInsideZone)
		{
			_isInsideZone = !_isInsideZone;

			if (_isInsideZone)
			{
				OnEnterZone();
			}
			else
			{
				OnExitZone();
			}
		}
	}

	void OnExitZone()
	{

	}

	void OnEnterZone()
	{
		OnHit();
	}
}
