/*
 * Moves a block along its waypoints with DOTween, one leg at a time. PutInPosition must run first:
 * it caches the optional waypoint trigger, shuffles the waypoints in Random mode and snaps the
 * block to the first one. A start intent calls OnWayPointReached. That method notifies the
 * trigger, asks _getNextWayPointIndex for the next target and starts a tween. The tween's
 * completion calls OnWayPointReached again, so the chain runs until the next index equals the
 * current one.
 */
using System;
using Alg;
using DG.Tweening;
using GameLib.Random;
using Events;
using UnityEngine;

public class BlockMoving : ObjectMover , IIntentExecutor<IntentStartWaypointMoving>
{
#pragma warning disable 0649
    public enum CycleMode
    {
        Shot,
        YoYo,
        Cycling,
        Random,
    }

    public CycleMode BlockMovingMode;
    /// <summary>
    /// Number of passes before the block stops; 0 or less means it never stops.
    /// </summary>
    public int LoopLimit = 0;
    public bool IsReusable;

    public WayPoint[] WayPoints;
    private int _loopCounter;
    /// <summary>
    /// Either +1 or -1; only YoYo mode flips it.
    /// </summary>
    private int _direction = 1;
    private Tween _tween;
    private int _currentWaypointIndex;
    TriggerWPReached _triggerWPReached;
    public LogChecker Log;
#pragma warning restore 0649

    private WayPoint _currentWaypoint
    {
        get { return WayPoints[_currentWaypointIndex]; }
    }

    public void PutInPosition()
    {
        _triggerWPReached = GetComponent<TriggerWPReached>();

        if (BlockMovingMode == CycleMode.Random)
        {
            RandomHelper random = new RandomHelper(-1);
            random.Shuffle(WayPoints);
        }
        transform.position = _currentWaypoint.transform.position;
    }

    public void OnIntent(IntentStartWaypointMoving intention)
    {
        _activateMoving();
    }
    
    public bool IsMoving()
    {
        if (_tween == null)
            return false;

        return _tween.IsPlaying();
    }

    public void _activateMoving()
    {
        // A second start while a tween is playing is ignored, so legs never overlap.
        if (IsMoving())
        {
            if (Log.Important()) Debug.LogWarning("Trying to start move block while it is still in previos moving state");
            return;
        }
        
        OnWayPointReached();
    }

    private void StartMove(WayPoint to, WayPoint.MovingRule movingRule)
    {
        if (Log.Normal()) Debug.Log("StartMove to: " + to.name + ". Moving rule: " + movingRule);
        if (_tween != null)
            _tween.Kill();
        
        // Leg time is scaled by the hero time scale, or by 1 without a GameProcessor; e.g.
        // MovingTime 2 at scale 0.5 gives a 1 s leg. StartDelay is not scaled.
        float t = GameProcessor.Instance == null ? 1 : Singleton<GameProcessor>.Instance.HeroController.GetSpeedProcessor().GetHeroTimeScale(); 
        
        _tween = transform.DOMove(to.transform.position, movingRule.MovingTime * t);
        RaiseStartMovement(movingRule.MovingTime * t);
        
        if (movingRule.UseCustomEasing)
            _tween.SetEase(movingRule.CustomEasing).OnComplete(OnWayPointReached).SetDelay(movingRule.StartDelay);
        else
            _tween.SetEase(movingRule.Easing).OnComplete(OnWayPointReached).SetDelay(movingRule.StartDelay);
    }

    private void OnDestroy()
    {
        // Killing the tween keeps its OnComplete from calling back into a destroyed object.
        if (_tween != null)
            _tween.Kill();
    }

    private void OnWayPointReached()
    {
        if (Log.Normal()) Debug.Log("wp reached " + _currentWaypoint.name);
        
        if (_triggerWPReached)
        {
            _triggerWPReached.OnWPReached(_currentWaypoint);
        }

        // Called once per arrival, because it advances the loop counter and may flip the
        // direction.
        int nextWPIndex = _getNextWayPointIndex(_currentWaypointIndex);
        if (nextWPIndex == _currentWaypointIndex)
        {
            if (IsReusable)
            {
                // The forward modes count the last waypoint again when the next intent starts from it.
                _loopCounter = BlockMovingMode == CycleMode.YoYo ? 0 : -1;
            }
            return; //Fodler block
        }

        // fix teleportation when cycled but switch to the end
        // don't teleport when switch from the end
        if (BlockMovingMode == CycleMode.Shot && nextWPIndex == 0 && _currentWaypointIndex == WayPoints.Length - 1)
        {
            // In Shot mode the wrap from last to first is instant; e.g. with 3 waypoints, arriving
            // at index 2 snaps the block to waypoint 0 and the tween heads for 1.
            nextWPIndex = _getNextWayPointIndex(nextWPIndex);
            transform.position = WayPoints[0].transform.position;
        }
        
        // The rule of the waypoint being left sets the timing and easing of the leg, so it is read
        // before the index advances.
        WayPoint.MovingRule movingRule = _currentWaypoint.MovRule;
        _currentWaypointIndex = nextWPIndex;
        StartMove(_currentWaypoint, movingRule);
    }
    
    private int _getNextWayPointIndex(int currentIndex)
    {
        bool firstWP = (currentIndex == 0);
        bool lastWP = (currentIndex == WayPoints.Length - 1);

        if ((BlockMovingMode == CycleMode.Cycling) || (BlockMovingMode == CycleMode.Random) ||
            (BlockMovingMode == CycleMode.Shot))
        {
            if (lastWP && _direction > 0)
            {
                // A pass is counted each time the last waypoint is reached moving forward; e.g.
                // with 3 waypoints and LoopLimit 2 the block visits 0,1,2,0,1,2 and then stays at
                // 2.
                _loopCounter++;
            }
            if (LoopLimit > 0 && _loopCounter >= LoopLimit)
            {
                return currentIndex;
            }
            else
                return (currentIndex + 1) % WayPoints.Length;
        }
        else if (BlockMovingMode == CycleMode.YoYo)
        {
            // YoYo counts each reversal as a pass; with 3 waypoints and LoopLimit 2 it runs
            // 0,1,2,1,0 and stops at 0.
            if (firstWP && _direction < 0)
            {
                _loopCounter++;
                _direction = -_direction;
            }
            if (lastWP && _direction > 0)
            {
                _loopCounter++;
                _direction = -_direction;
            }
            if (LoopLimit > 0 && _loopCounter >= LoopLimit)
            {
                return currentIndex;
            }
            else
                return currentIndex + _direction;
        }
        throw new Exception("not implemented moving mode");
    }

}
