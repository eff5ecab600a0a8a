/*
 * Butterfly pickup that flies to the score display and then grants its score. Awake picks the
 * score from the first affect and starts idling. StartPickableEffect runs the base effect and
 * tweens the butterfly forward for take-off; the switch to flight comes from a public OnFlight
 * call, not from the tween. During flight Update moves it along a cubic Bezier whose end tracks
 * the HUD score position, and once the flight time elapses it spawns a disappear effect, publishes
 * an event carrying the score and destroys itself.
 */
using Events;
using Events.UI;
using UnityEngine;
using System;
using Alg;
using DG.Tweening;

public class PickableEffectButterfly : PickableEffect
{
	public GameObject PrefabFxDisappear;
	public AnimationCurve TakeOffCurve;
	public float DurationTransitionToHUD;
	public float TakeOffDuration;
	public float TakeOffAltitude;

	public int _scoresToGive;
	public Animator Animator;
	public TrailRenderer TrailRenderer;

	public float ControlPointMultiplier;

	float _t;

	Camera _camera;

	Vector3 p0, p1, p2, p3;
	Vector3 _scorePosition;

	enum State
	{
		Idle,
		TakeOff,
		FlyAway,
		Done
	}

	State _curState;
	
	Tweener _tweener;

	public void Awake()
    {
        // Only the first affect decides the score; other affect types leave _scoresToGive at its
        // serialized value.
        var affect = GetComponent<AffectHolder>().Affects[0];
        switch (affect)
        {
            case Affect.AffectType.GiveScore1:
                _scoresToGive = Conf.ScoreLow;
                break;
            case Affect.AffectType.GiveScore2:
                _scoresToGive = Conf.ScoreMedium;
                break;
            case Affect.AffectType.GiveScore5:
                _scoresToGive = Conf.ScoreHigh;
                break;
            default:
                break;
        }

		_camera = Camera.main;
		// A random normalized start time keeps several butterflies from flapping in sync.
		Animator.Play("Idle", 0, UnityEngine.Random.value);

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
			EnableTrail(true);

			Animator.SetTrigger("NextAnimationState");
			_tweener = transform.DOMove(transform.position + transform.forward * TakeOffAltitude, TakeOffDuration).SetEase(TakeOffCurve);
		}
		else if (state == State.FlyAway)
		{
			_tweener.Kill();

			Animator.SetTrigger("NextAnimationState");

			p0 = transform.position;
			// The first control point continues along the current facing, so the curve leaves in
			// the take-off direction.
			p1 = p0 + transform.forward*ControlPointMultiplier;

			var gameplayState = (StateGameplay) AppStateManager.Instance.GetState(typeof (StateGameplay));
			var screen = gameplayState.ScreenHUD;
			_scorePosition = screen.GetScorePosition();
		}
		else if (state == State.Done)
		{
			EnableTrail(false);

			if (PrefabFxDisappear)
			{
				var pos = transform.position;
				var fx = Instantiate(PrefabFxDisappear, pos, Quaternion.identity);
				fx.transform.parent = _camera.transform;
			}

			EventAggregator.Publish(new EventCoinFlightToHUD {ScoresFlying = _scoresToGive});
			Destroy(gameObject);
		}
	}

	public override void StartPickableEffect()
	{
		base.StartPickableEffect();
		Goto(State.TakeOff);
	}

	void Update()
	{
		if (_curState == State.FlyAway || _curState == State.Done)
		{
			// End points are recomputed every frame, so the curve follows the HUD while the camera
			// moves.
			p3 = _camera.ScreenToWorldPoint(_scorePosition);
			p2 = p3 + _camera.transform.right * ControlPointMultiplier;

			_t += Time.deltaTime;
			var t = _t/DurationTransitionToHUD;

			transform.position = Bezier.GetPoint(p0, p1, p2, p3, t);

			if (_t >= DurationTransitionToHUD)
				if (_curState == State.FlyAway)
				{
					Goto(State.Done);
				}
		}
	}

	public void OnFlight()
	{
		Goto(State.FlyAway);
	}

	void EnableTrail(bool flag)
	{
		TrailRenderer.enabled = flag;
	}
}
