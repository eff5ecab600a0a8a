/*
 * Each frame, tests whether the hero's position is inside the collider's bounds, and fires the
 * trigger hit on each move from inside to outside.
 */
using Mechanic;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;

public class TriggerExitZone : TriggerBase
{
	public Collider Collider;
	bool _isInsideZone;

	void Update()
	{
		if (Alg.Singleton<GameProcessor>.Instance == null)
			return;

		HeroControllerBase heroController = Alg.Singleton<GameProcessor>.Instance.HeroController;
		if (heroController == null)
			return;

		HeroModel hero = heroController.HeroModel;
		if (hero == null)
			return;

		// Because _isInsideZone starts false, a hero starting inside first flips the state
		// silently; the hit comes only when the hero later leaves.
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
		OnHit();
	}

	void OnEnterZone()
	{
		
	}
}
