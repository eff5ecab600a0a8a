/*
 * Rotates its object with DOTween in response to IntentObjectRotate intents, scaling each duration
 * by the hero's time scale when Awake found a hero controller. OnIntent ignores intents while the
 * stored tween is still playing. It picks an absolute, incremental, single-axis incremental or
 * endlessly looping rotation, then raises the start-movement event inherited from ObjectMover.
 * Every tween calls RotationFinishCallback when it completes, and that callback forwards to a
 * TriggerRotationComplete on the same object if one is present.
 */
using System;
using Alg;
using DG.Tweening;
using Mechanic.Controller;
using UnityEngine;


public class ObjectRotator : ObjectMover, IIntentExecutor<IntentObjectRotate>
{
	public LogChecker LogChecker;

	Tweener _rotation;

	HeroControllerBase _heroController;


	public void Awake()
	{
		// Without a GameProcessor, _heroController stays null and OnIntent uses a time scale of 1.
		if (GameProcessor.Instance == null)
		{
			Debug.LogWarning("No GameProcessor instance found!");
			return;
		}

		_heroController = GameProcessor.Instance.HeroController;
	}

	public void OnIntent(IntentObjectRotate intent)
	{
		if (this.LogChecker.Normal())
			Debug.Log("OnIntent:" + intent);

		// A new intent is dropped, not queued, while the current tween plays; a looping Permanent
		// rotation keeps playing and so keeps blocking later intents.
		if (IsRotating())
			return;

		// For example, a RotationTime of 2 with a hero time scale of 0.5 gives a 1-second tween.
		float heroTimeScale = 1.0f;
		if (_heroController != null)
		{
			heroTimeScale = _heroController.GetSpeedProcessor().GetHeroTimeScale();
		}

		if (intent.Rotation == IntentObjectRotate.RotationType.Absolute)
		{
			if (intent.UseCustomCurve)
			{
				_rotation = Rotate(intent.Angles, intent.RotationTime * heroTimeScale, intent.CustomEasing);
			}
			else
			{
				_rotation = Rotate(intent.Angles, intent.RotationTime * heroTimeScale, intent.Easing);
			}
		}
		else if (intent.Rotation == IntentObjectRotate.RotationType.Incremental)
		{
			if (intent.UseCustomCurve)
			{
				_rotation = RotateInc(intent.Angles, intent.RotationTime * heroTimeScale, intent.CustomEasing);
			}
			else
			{
				_rotation = RotateInc(intent.Angles, intent.RotationTime * heroTimeScale, intent.Easing);
			}
		}
		else if (intent.Rotation == IntentObjectRotate.RotationType.AxisIncremental)
		{
			// Only the first axis whose magnitude exceeds 0.5, checked in x, y, z order, is used;
			// angles (0, 90, 45) turn only 90 about Y. This branch always uses Easing. If all
			// three axes are small, _rotation is left unchanged.
			if (Math.Abs(intent.Angles.x) > 0.5f)
			{
				_rotation = RotateIncX(intent.Angles.x, intent.RotationTime * heroTimeScale, intent.Easing);
			}
			else if (Math.Abs(intent.Angles.y) > 0.5f)
			{
				_rotation = RotateIncY(intent.Angles.y, intent.RotationTime * heroTimeScale, intent.Easing);
			}
			else if (Math.Abs(intent.Angles.z) > 0.5f)
			{
				_rotation = RotateIncZ(intent.Angles.z, intent.RotationTime * heroTimeScale, intent.Easing);
			}
		}
		else if (intent.Rotation == IntentObjectRotate.RotationType.Permanent)
		{
			if (intent.UseCustomCurve)
			{
				_rotation = StartRotation(intent.Angles, intent.RotationTime * heroTimeScale, intent.CustomEasing);
			}
			else
			{
				_rotation = StartRotation(intent.Angles, intent.RotationTime * heroTimeScale, intent.Easing);
			}
		}

		// Raised for every intent that gets past the IsRotating check, including one where no
		// tween was started.
		RaiseStartMovement(intent.RotationTime * heroTimeScale);
	}

	public bool IsRotating()
	{
		if (_rotation == null)
			return false;

		return _rotation.IsPlaying();
	}

	public Tweener Rotate(Vector3 angles, float rotTime, Ease easing)
	{
		// DOLocalRotate tweens toward these absolute local Euler angles.
		return transform.DOLocalRotate(angles, rotTime).SetEase(easing).OnComplete(RotationFinishCallback);
	}
	public Tweener Rotate(Vector3 angles, float rotTime, AnimationCurve animCurve)
	{
		return transform.DOLocalRotate(angles, rotTime).SetEase(animCurve).OnComplete(RotationFinishCallback);
	}

	public Tweener RotateIncX(float angle, float rotTime, Ease easing)
	{
		// Multiplying on the right turns the object about its own local X axis; the quaternion
		// tween goes straight to that orientation.
		Quaternion toRot = transform.localRotation * Quaternion.AngleAxis(angle, Vector3.right);
		return transform.DOLocalRotateQuaternion(toRot, rotTime).SetEase(easing).OnComplete(RotationFinishCallback);
	}
	public Tweener RotateIncY(float angle, float rotTime, Ease easing)
	{
		Quaternion toRot = transform.localRotation * Quaternion.AngleAxis(angle, Vector3.up);
		return transform.DOLocalRotateQuaternion(toRot, rotTime).SetEase(easing).OnComplete(RotationFinishCallback);
	}
	public Tweener RotateIncZ(float angle, float rotTime, Ease easing)
	{
		Quaternion toRot = transform.localRotation * Quaternion.AngleAxis(angle, Vector3.forward);
		return transform.DOLocalRotateQuaternion(toRot, rotTime).SetEase(easing).OnComplete(RotationFinishCallback);
	}
	public Tweener RotateInc(Vector3 angles, float rotTime, Ease easing)
	{
		// The target is the current local Euler angles plus the offset; for example, a current Y
		// of 350 plus 20 gives a target of 370.
		return transform.DOLocalRotate(transform.localRotation.eulerAngles + angles, rotTime).SetEase(easing).OnComplete(RotationFinishCallback);
	}
	public Tweener RotateInc(Vector3 angles, float rotTime, AnimationCurve animCurve)
	{
		return transform.DOLocalRotate(transform.localRotation.eulerAngles + angles, rotTime).SetEase(animCurve).OnComplete(RotationFinishCallback);
	}

	/// <summary>
	/// Start a continuous rotation
	/// </summary>
	/// <param name="angles"></param> Angles to rotate within <paramref name="rotTime"/>
	/// <param name="rotTime"></param> The time to rotate the <paramref name="angles" /> and restart the rotation again
	/// <param name="easing"></param> Easing function of rotation which is continuously looping
	/// <returns></returns>
	public Tweener StartRotation(Vector3 angles, float rotTime, Ease easing)
	{
		// LocalAxisAdd adds the angles to the current rotation on each cycle, and SetLoops(-1)
		// repeats this without end; angles (0,360,0) over 4 seconds give one full turn every 4
		// seconds.
		return transform.DOLocalRotate(angles, rotTime, RotateMode.LocalAxisAdd).SetEase(easing).OnComplete(RotationFinishCallback).SetLoops(-1);
	}

	/// <summary>
	/// Start a continuous rotation
	/// </summary>
	/// <param name="angles"></param> Angles to rotate within <paramref name="rotTime"/>
	/// <param name="rotTime"></param> The time to rotate the <paramref name="angles" /> and restart the rotation again
	/// <param name="animationCurve"></param> AnimationCurve for the rotation which is continuously looping
	/// <returns></returns>
	public Tweener StartRotation(Vector3 angles, float rotTime, AnimationCurve animationCurve)
	{
		return transform.DOLocalRotate(angles, rotTime, RotateMode.LocalAxisAdd).SetEase(animationCurve).OnComplete(RotationFinishCallback).SetLoops(-1);
	}

	public void RotationFinishCallback()
	{
		// The trigger is looked up on every completion, so one added after setup is still found.
		TriggerRotationComplete trigger = GetComponent<TriggerRotationComplete>();
		if (trigger != null)
		{
			trigger.OnRotationComplete();
		}
	}
}
