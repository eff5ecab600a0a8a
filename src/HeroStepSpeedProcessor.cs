/*
 * Tracks the hero's running speed as a series of levels, each pairing a speed multiplier with a
 * step count. On every EventHeroOnAttachedSurface it recomputes CurrentSpeed by moving from the
 * current level's multiplier toward the next level's in proportion to the steps made so far. It
 * then counts the step and advances a level once that count is exceeded. Awake must run first: it
 * sets the starting level and records the starting time per tile, which GetHeroTimeScale later
 * compares against.
 */
using System;
using UnityEngine;
using Events;
using Events.Gameplay;

public class HeroStepSpeedProcessor : MonoBehaviour, IHandle<EventHeroOnAttachedSurface>
{
	[Serializable]
	public class SpeedDescriptor
	{
		/// <summary>
		/// Number of steps spent on this level before moving on; -1 keeps the hero on this level.
		/// </summary>
		public int StepCount;
		[Range(0, 5)]
		public float SpeedMultiplier;
	}

	/// <summary>
	/// Cancels out in GetTimeLinear, so the step time depends only on distance and CurrentSpeed.
	/// </summary>
	public float DistancePerStep = 1.0f;
	/// <summary>
	/// Must hold at least one entry: MinSpeed, MaxSpeed and every level lookup index into it.
	/// </summary>
	public SpeedDescriptor[] Speeds;
	public int DefaultLevel;

	/// <summary>
	/// Already scaled by BaseSpeed, in tiles per second.
	/// </summary>
	public float CurrentSpeed { get; private set; }

	public float BaseSpeed;

	/// <summary>
	/// Uses the first entry's multiplier scaled by BaseSpeed.
	/// </summary>
	public float MinSpeed
	{
		get { return this.Speeds [ 0 ].SpeedMultiplier * this.BaseSpeed; }
	}

	public float MaxSpeed
	{
		get { return this.Speeds [ this.Speeds.Length - 1 ].SpeedMultiplier * this.BaseSpeed; }
	}

    public int Level { get; private set; }
    public int StepOnCurrentLevel { get; private set; }


    private void Awake ()
	{
		this.Level = this.DefaultLevel;
		this.UpdateSpeed ();

        this._defaultTime = 1.0f / this.CurrentSpeed;
	}

    private void Start()
    {
        EventAggregator.Subscribe(this);
    }

    public LogChecker Log;

    [SerializeField]
    private bool debugUseConstantSpeed;

    [SerializeField]
    private float debugSpeedMultiplier;
    
    public void Handle(EventHeroOnAttachedSurface message)
    {
        this.UpdateSpeed();

        // Speed was recomputed above with the old count, so each step runs at the speed reached
        // before it. With StepCount 3, steps 1–3 stay on the level and step 4 switches, resetting
        // the count to 0.
        this.StepOnCurrentLevel++;
        if(this.GetSpeedDescriptor(this.Level).StepCount != -1)
        {
            if(this.StepOnCurrentLevel > this.GetSpeedDescriptor(this.Level).StepCount)
            {
                this.SwitchToLevel(this.NextLevel(this.Level));
            }
        }

        if(Log.Verbose())
        {
            Debug.Log("time for 1 tile pass " + this.GetTimeLinear(1));
            Debug.Log("timescale for hero " + this.GetHeroTimeScale());
            Debug.Log("-----");
        }
    }

    /// <param name="distance">In tiles</param>
    public float GetTimeLinear(float distance = 1f)
    {
        // This is the time to cover distance. Example: DistancePerStep 1, speed 2, distance 1
        // gives 1 / 2 × 1 = 0.5 s.
        return this.DistancePerStep / this.CurrentSpeed * (distance / this.DistancePerStep);
    }

    private void UpdateSpeed()
    {    
        if(this.debugUseConstantSpeed == true)
        {
            // The debug multiplier replaces level interpolation, but steps and levels are still
            // counted in Handle.
            this.CurrentSpeed = this.debugSpeedMultiplier * this.BaseSpeed;
            return;
        }
    
        // Example: StepCount 10 with 5 steps made, moving from multiplier 1 toward 2, gives 1.5 ×
        // BaseSpeed. A StepCount of 0 divides by zero. On a level that is never left (StepCount -1),
        // and on the last level, where NextLevel returns the same level, the speed stays flat.
        float k = this.GetSpeedDescriptor(this.Level).StepCount == -1 ? 0 : (float)this.StepOnCurrentLevel / this.GetSpeedDescriptor(this.Level).StepCount;
        this.CurrentSpeed = this.GetSpeedDescriptor(this.Level).SpeedMultiplier + 
            (this.Speeds[this.NextLevel(this.Level)].SpeedMultiplier - this.GetSpeedDescriptor(this.Level).SpeedMultiplier) * k;
    
        this.CurrentSpeed *= this.BaseSpeed;
    }

    public void SwitchToLevel(int level)
    {
        // On the last level NextLevel returns the same index, so switching only resets the step
        // count.
        this.StepOnCurrentLevel = 0;
        this.Level = level;
    }

    public int NextLevel(int level)
    {
        return Mathf.Clamp(level + 1, 0, this.Speeds.Length - 1);
    }

    public int PrevLevel(int level)
    {
        return Mathf.Clamp(level - 1, 0, this.Speeds.Length - 1);
    }

    private SpeedDescriptor GetSpeedDescriptor(int level)
    {
        return this.Speeds[level];
    }

    private float _defaultTime;

    public float GetHeroTimeScale()
    {
        // Returns the starting speed divided by the current one. For example, a starting speed of
        // 2 and a current speed of 4 gives 0.5.
        return GetTimeLinear(1) / this._defaultTime;
    }
}
