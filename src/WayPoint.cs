/*
 * Component holding serializable movement settings for a way point: a start delay, a moving time,
 * and a DOTween easing or custom curve.
 */
using System;
using UnityEngine;
using DG.Tweening;


public class WayPoint : MonoBehaviour
{
	[Serializable]
	public class MovingRule
	{
		public bool UseCustomEasing;
		public AnimationCurve CustomEasing;
		public float StartDelay = 2.0f;
		public Ease Easing = Ease.Linear;
		public float MovingTime = 9.0f;

		public override string ToString()
		{
			// Reports only the delay and moving time, not the easing settings.
			return string.Format("Start delay({0}), moving time({1})", this.StartDelay, this.MovingTime);
		}

	}

	public MovingRule MovRule;
}
