/*
 * Star pickup that rises and then flies to the HUD star display. It moves the Star child
 * transform, and the take-off tween's completion calls OnFlight itself; StartPickableEffect also
 * raises OnStartEffect after take-off begins. The flight follows a cubic Bezier from the star
 * toward the HUD star position, and on finishing it spawns a disappear effect, publishes a star
 * event and destroys itself.
 */
using Events;
using Events.UI;
using UnityEngine;
using System;
using Alg;
using DG.Tweening;

public class PickableEffectStar : PickableEffect
{
	public GameObject PrefabFxDisappear;
	public AnimationCurve TakeOffCurve;
	public float DurationTransitionToHUD;
	public float TakeOffDuration;
	public float TakeOffAltitude;

	public Transform Star;
	public Animator Animator;

	float _t;

	Camera _camera;

	Vector3 p0, p1, p2, p3;
	Vector3 _starPosition;

	enum State
	{
		Idle,
		TakeOff,
		FlyAway,
		Done
	}

	State _curState;
	Tweener _tweener;

	public float ControlPointMultiplier;
	public event Action OnStartEffect;

	public void Awake()
	{
		_camera = Camera.main;

		Goto(State.Idle);
	}

	void Goto(State state)
	{
		_curState = state;

		if (state == State.Idle)
		{
		}
		else if (state == State.TakeOff)
		{
			// The target comes from this object's position and facing, while the Star child is
			// what moves.
			_tweener = Star.transform.DOMove(transform.position+transform.forward *TakeOffAltitude, TakeOffDuration).SetEase(TakeOffCurve).OnComplete(OnFlight);
		}
		else if (state == State.FlyAway)
		{
			_tweener.Kill();

			p0 = Star.transform.position;
			p1 = p0 + Star.transform.forward*ControlPointMultiplier;

			var gameplayState = (StateGameplay) AppStateManager.Instance.GetState(typeof (StateGameplay));
			var screen = gameplayState.ScreenHUD;
			_starPosition = screen.GetStarPosition();
		}
		else if (state == State.Done)
		{
			if (PrefabFxDisappear)
			{
				var pos = transform.position;
				var fx = Instantiate(PrefabFxDisappear, pos, Quaternion.identity);
				fx.transform.parent = _camera.transform;
			}

			EventAggregator.Publish(new EventStarFlightToHUD());
			Destroy(gameObject);
		}
	}

	public override void StartPickableEffect()
	{
		base.StartPickableEffect();
		Goto(State.TakeOff);

		if (OnStartEffect != null) 
			OnStartEffect();
	}

	void Update()
	{
		if (_curState == State.FlyAway || _curState == State.Done)
		{
			p3 = _camera.ScreenToWorldPoint(_starPosition);
			p2 = p3 + _camera.transform.right * ControlPointMultiplier;

			_t += Time.deltaTime;
			// Progress is elapsed time over duration; with a duration of 0.8 s, t reaches 0.5
			// after 0.4 s, and the Done state follows once 0.8 s have passed.
			var t = _t/DurationTransitionToHUD;

			Star.transform.position = Bezier.GetPoint(p0, p1, p2, p3, t);

			if (_t >= DurationTransitionToHUD)
			{
				if (_curState == State.FlyAway)
					Goto(State.Done);
			}
		}
	}

	public void OnFlight()
	{
		Goto(State.FlyAway);
	}
}
