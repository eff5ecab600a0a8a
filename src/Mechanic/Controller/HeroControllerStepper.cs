/*
 * Moves the hero across tile surfaces through a small state machine that Update polls every frame.
 * While Walking, each step blends the hero from the surface it left toward a target surface, or
 * toward a bare point when there is none. The blend runs over a duration taken from the speed
 * processor and is shaped by TransitionCurve. Past the curve's midpoint the target is stepped on.
 * When time runs out, OnHeroCameToSurface either attaches the hero and DoStep starts the next
 * step, or starts the dead fall when there is no target. Taps wake the hero from Sleeping or
 * IdleStanding and, while walking, turn it through DoTurn.
 */
using System;
using System.Linq;
using Alg;
using Assets.Plugins.Alg;
using DG.Tweening;
using Events;
using Events.Gameplay;
using Mechanic.Block;
using Mechanic.Geometry;
using UnityEngine;

namespace Mechanic.Controller
{
    public class HeroControllerStepper : HeroControllerBase
    {
        /// <summary>
        /// When false, StartTransitionMove records the hero's offset from the surface center and
        /// each move starts from there; when true, the stored offset (zero by default) is left as
        /// it is.
        /// </summary>
        public bool IsSnapToCenter;
        /// <summary>
        /// Maps elapsed fraction to blend percent; an output above 0.5 triggers the step onto the
        /// target and makes it the current surface.
        /// </summary>
        public AnimationCurve TransitionCurve;

        /// <summary>
        /// Chooses world down or the hero's own down as the direction of the death fall.
        /// </summary>
        [SerializeField]
        private bool fallOnGlobalYAxis;

        public enum State
        {
            Undefined,
            Sleeping,
            WakingUp,
            IdleStanding,
            Walking,
            FallingDead,
            Jumping,
            Teleporting
        }

        /// <summary>
        /// Surface the last accepted tap happened on; a repeat tap while the current surface is
        /// still this one is ignored.
        /// </summary>
        private Surface4 _lastTappedSurface;
        /// <summary>
        /// Null when nothing lies ahead; the step then ends at _targetSurfacePosition and a fall
        /// starts.
        /// </summary>
        private Surface4 _targetSurface;
        private Vector3 _targetSurfacePosition;
        private Surface4 _currentSurface;

        private Surface4 _transitionFromSurface;
        private Surface4 _transitionToSurface;
        private Vector3 _localCenterOffset;
        /// <summary>
        /// Keeps StepOnSurface from firing on every frame after the midpoint of one move.
        /// </summary>
        private Surface4 _lastSteppedSurface;

        private float _curTransitionDuration;
        private float _curTransitionTime;

        private float _curRotationDuration;
        private float _curRotationTime;
        private Quaternion _startRotation;

        private State _currentState;
        private State _prevState;

        [Range(0, 1)]
        public float PercentStepMove = 0.8f;

        /// <summary>
        /// Refilled with the block's six axes before each use; the code treats a slot index and an
        /// ObjectDirection value as interchangeable.
        /// </summary>
        Vector3[] _blockDirections = new Vector3[6];
        /// <summary>
        /// Pattern of the last attached surface; reaching a surface of another pattern publishes
        /// EventPatternSuccess for this one.
        /// </summary>
        private Pattern _currentPattern;

        public int ScoreMultiplierStepsCount { get; set; }

        private float timeOfLastStep;

        #region Events

        /// <summary>
        /// Initialised with empty handlers so they can be raised without a null check.
        /// </summary>
        public event Action OnStartFalling = () => { };
        public event Action OnHeroCreatedStart = () => { };
        public event Action OnHeroRespawned = () => { };
        public event Action OnSteppedOnTile = () => { };
        public event Action OnIdle = () => { };
        public event Action OnTurn = () => { };
        public event Action OnAttachedToSurface = () => { };

        #endregion Events

        #region API

        /// <summary>
        /// Stores the old state first, so _prevState equals newState when the same state is entered
        /// twice.
        /// </summary>
        public void GotoState(State newState)
        {
            _prevState = _currentState;
            _currentState = newState;
            OnStateChanged(newState);
        }

        public State GetCurrentState()
        {
            return _currentState;
        }

        private void OnStateChanged(State newState)
        {
            if (Log.Verbose())
            {
                Debug.Log("OnStateChanged: " + newState + " from " + _prevState);
            }
        }

        public void OnWokeUp() // Triggered by animation event
        {
            GotoState(State.Walking);

            IsControlDisabled = false;
            // DoStep reads _currentSurface, so it is synced from the base intersection before
            // stepping.
            _currentSurface = CurrentIntersection.Surface;

            DoStep();
        }

        protected override void OnHeroCreated()
        {
            base.OnHeroCreated();

            // The sleeping start is used only when spawned on the bed and the restart count is
            // exactly 1.
            if (_isSpawnedOnBed && StateGameplay.SessionStatCrossCutting.SessionRestartCount == 1)
            {
                HeroModel.HeroAnimationController.InitialAnimationState = HeroAnimationController.HeroAnimationState.IdleSleep;
                GotoState(State.Sleeping);
            }
            else
            {
                HeroModel.HeroAnimationController.InitialAnimationState = HeroAnimationController.HeroAnimationState.Idle;
                GotoState(State.IdleStanding);
            }

            OnHeroCreatedStart();
        }
        
        /// <summary>
        /// Update advances movement only in Walking, so leaving that state freezes the hero where
        /// it is.
        /// </summary>
        public override void Stop()
        {
            HeroModel.HeroAnimationController.SetState(HeroAnimationController.HeroAnimationState.Idle);
            GotoState(State.IdleStanding);
            OnIdle();
        }

        private void Update()
        {
            if (_currentState == State.Walking)
            {
                _curTransitionTime += Time.deltaTime;
                // k passes 1 on the frame a step ends; Vector3.Lerp and Quaternion.Lerp clamp
                // their t, so the hero does not overshoot.
                var k = _curTransitionTime / _curTransitionDuration; // [0-1]
                var percent = TransitionCurve.Evaluate(k);

                // Runs once per target, because StepOnSurface records it in _lastSteppedSurface.
                if (percent > 0.5f && _targetSurface != null && _targetSurface != _lastSteppedSurface)
                {
                    StepOnSurface (_targetSurface);
                }

                var targetPoint = _targetSurface != null ? _targetSurface.GetWorldCenter() : _targetSurfacePosition;

                HeroModel.transform.position = Vector3.Lerp(
                    _transitionFromSurface.GetWorldCenter(_localCenterOffset),
                    targetPoint,
                    percent);

                // After the midpoint, taps are handled relative to the target; if the target is
                // null, _currentSurface becomes null and DoTurn returns early.
                _currentSurface = percent < 0.5f ? _currentSurface : _targetSurface;

                // update rotation twarts the next tile
                if (_targetSurface != null)
                {
                    // Turns toward the target block axis nearest to the current facing, keeping
                    // the target's normal as up.
                    Directions.GetBlockDirections(_targetSurface.Geometry.Block.transform, ref _blockDirections);
                    var blockDirection = GetFitableDirectionV3(HeroModel.transform.forward, ref _blockDirections);

                    var targetRot = Quaternion.LookRotation(blockDirection, _targetSurface.GetWorldNormal());
                    // Progress is read before time is added, so the first frame starts exactly at
                    // _startRotation; rotation shares the move's duration.
                    var rotationProgress = _curRotationTime / _curRotationDuration;

                    _curRotationTime += Time.deltaTime;
                    HeroModel.transform.rotation = Quaternion.Lerp(_startRotation, targetRot, rotationProgress);
                }

                if (_curTransitionTime > _curTransitionDuration)
                {
                    OnHeroCameToSurface(_targetSurface);

                    // StartFall switches to FallingDead, which stops the next step from being
                    // chained.
                    if(_currentState == State.Walking)
                        DoStep();
                }
            }
            else if (_currentState == State.Sleeping)
            {
                if (!IsControlDisabled && IsUserTap())
                {
                    // Control stays disabled until OnWokeUp re-enables it, so further taps are
                    // ignored during the wake-up.
                    GotoState(State.WakingUp);

                    IsControlDisabled = true;

                    HeroModel.HeroAnimationController.SetState(HeroAnimationController.HeroAnimationState.Running);

                    EventAggregator.Publish(new EventFirstTap());
                }
            }
            else if (_currentState == State.IdleStanding)
            {
                if (!IsControlDisabled && IsUserTap())
                {
                    // The tap only starts the run once the block's pattern has fully appeared;
                    // either way it is consumed by the return below and never turns the hero.
                    if (CurrentIntersection.Block.Pattern.IsFullAppeared)
                    {
                        GotoState(State.WakingUp);
                        HeroModel.HeroAnimationController.SetState(HeroAnimationController.HeroAnimationState.Running);
                        OnWokeUp();
                    }

                    return;
                }
            }

            // Tap while walking: at most one turn per current surface until StepOnSurface clears
            // the guard.
            if (!IsControlDisabled && IsUserTap())
            {
                if (_lastTappedSurface == _currentSurface)
                {
                    return;
                }

                _lastTappedSurface = _currentSurface;
                DoTurn();
            }
        }

        /// <summary>
        /// localDir is in the current block's local space and is snapped to its nearest axis; the
        /// current surface is also marked as tapped.
        /// </summary>
        public void RotateHeroToDirection(Vector3 localDir)
        {
            var worldDir = _currentSurface.Geometry.Block.transform.TransformDirection(localDir);

            Directions.GetBlockDirections(_currentSurface.Geometry.Block.transform, ref _blockDirections);
            var restrictedDirection = GetFitableDirection(worldDir, ref _blockDirections);

            _lastTappedSurface = _currentSurface;
            HeroModel.transform.rotation = Quaternion.LookRotation(_blockDirections[(int)restrictedDirection], _currentSurface.GetWorldNormal());
        }

        /// <summary>
        /// Picks the next target from the current surface and facing, then starts rotation and
        /// movement; _currentSurface must not be null.
        /// </summary>
        public void DoStep()
        {
            if (Log.Verbose())
            {
                Debug.Log("HeroController:DoStep");
                Debug.Log("_curSurface " + _currentSurface.transform.GetDebugName(true, 10));
            }

            Directions.GetBlockDirections(_currentSurface.Geometry.Block.transform, ref _blockDirections);

            //Get hard link from current surface
            var hardLink = _currentSurface.GetComponent<HardLink>();

            if (hardLink)
            {
                // With a HardLink, the target comes from the explicit link in the snapped
                // direction and may be null.
                var blockDirection = GetFitableDirection(HeroModel.transform.forward, ref _blockDirections);

                _targetSurface = hardLink.GetSurface(blockDirection); // might be null

                _targetSurfacePosition = _currentSurface.GetWorldCenter() +
                                       Directions.ObjectDirectionToVector3(_currentSurface.Geometry.Block.transform,
                                           blockDirection);
            }
            else
            {
                // Without a HardLink, the first gathered surface within 0.15 of the point one
                // block axis ahead is taken; null if none.
                var blockDirection = GetFitableDirectionV3(HeroModel.transform.forward, ref _blockDirections);

                var surfaces = GameMath.GetSurfaces(Camera.main, GameMath.SurfaceOptions.FacedToCamera,
                    GameMath.SurfaceOptions.Falling |
                    GameMath.SurfaceOptions.Appearing |
                    GameMath.SurfaceOptions.Small |
                    GameMath.SurfaceOptions.Broken);

                _targetSurfacePosition = _currentSurface.GetWorldCenter() +
                                         blockDirection;

                _targetSurface = GameMath.GetFirstSurfaceWithinRadius(Camera.main,
                    _targetSurfacePosition,
                    surfaces,
                    0.15f);
            }

            if (Log.Verbose())
            {
                if (_targetSurface == null)
                {
                    Debug.Log("target surface is null ");
                }
                else
                {
                    Debug.Log("target surface " + _targetSurface.transform.GetDebugName(true, 10));
                }
            }

            // Time is DistancePerStep / CurrentSpeed; for example, a distance of 1 at speed 2
            // gives 0.5 s for both the move and the rotation.
            var distance = _speedProcessor.DistancePerStep;
            var timeLinear = _speedProcessor.GetTimeLinear(distance);

            StartRotation(_targetSurface, timeLinear);
            StartTransitionMove(_targetSurface, timeLinear);

            HeroModel.HeroAnimationController.ChangeSpeed(_speedProcessor.CurrentSpeed, _speedProcessor.MinSpeed, _speedProcessor.MaxSpeed);

            if (Log.Normal())
            {
                var speed = _speedProcessor.CurrentSpeed * (distance / _speedProcessor.DistancePerStep);

                Debug.Log("<color=magenta>DoStep Dist " + distance + " Speed " + speed + " Time " + (timeLinear / 2) +
                          "</color>");
            }
        }


        private void DoTurn()
        {
            if (Log.Verbose())
            {
                Debug.Log("HeroController:StartRotation, cur surf: " +
                          (_currentSurface != null ? _currentSurface.transform.GetDebugName(true, 2) : "null"));
            }

            if (_currentSurface == null)
            {
                return;
            }

            OnTurn();

            // Rotation is snapped to the surface geometry's axes, while side probes below use the
            // block's axes.
            Directions.GetBlockDirections(_currentSurface.Geometry.transform, ref _blockDirections);

            //Get current hero closest direction
            var curDir  = GetFitableDirection(HeroModel.transform.forward, ref _blockDirections);
            var blockDirection = GetFitableDirection(HeroModel.transform.forward, ref _blockDirections);

            //Define right and left
            var left    = Directions.GetLeftFor(blockDirection);
            var right   = Directions.GetRightFor(blockDirection);

            //Check for tile on the left and on the right
            bool leftNext   = false;
            bool rightNext  = false;
            HardLink hardLink = _currentSurface.GetComponent<HardLink>();
            if (hardLink)
            {
                leftNext = (hardLink.GetSurface(left) != null);
                rightNext = (hardLink.GetSurface(right) != null);
            }
            else
            {
                var surfaces = GameMath.GetSurfaces(Camera.main, GameMath.SurfaceOptions.FacedToCamera,
                    GameMath.SurfaceOptions.Falling |
                    GameMath.SurfaceOptions.Appearing |
                    GameMath.SurfaceOptions.Small |
                    GameMath.SurfaceOptions.Broken);

                Vector3 lp = _currentSurface.GetWorldCenter() + Directions.ObjectDirectionToVector3(_currentSurface.Geometry.Block.transform, left);
                Vector3 rp = _currentSurface.GetWorldCenter() + Directions.ObjectDirectionToVector3(_currentSurface.Geometry.Block.transform, right);

                leftNext    = GameMath.GetFirstSurfaceWithinRadius(Camera.main, lp, surfaces, 0.15f) != null;
                rightNext   = GameMath.GetFirstSurfaceWithinRadius(Camera.main, rp, surfaces, 0.15f) != null;
            }

            // Default turn, used when both sides or neither side has a tile.
            var turningDirection = Directions.GetTurningDirection(curDir);

            //If one tile next to hero
            if ((leftNext == true && rightNext == false) || (leftNext == false && rightNext == true))
            {
                //Turn toward tile
                if (leftNext == true) turningDirection = left;
                if (rightNext == true) turningDirection = right;
            }

            //Do turn
            HeroModel.transform.rotation = Quaternion.LookRotation(
                _blockDirections[(int)turningDirection],
                _currentSurface.GetWorldNormal()
                );

            // When the current move already targets the current surface (past the midpoint), it is
            // finished here so the new step starts attached to it.
            if (_transitionToSurface == _currentSurface)
            {
                OnHeroCameToSurface(_targetSurface);
            }
            
            //Test code for turn ease
            if (_currentState == State.Walking)
            {
                HeroModel.HeroAnimationController.RestartRunning();
                DoStep();
            }
        }

        /// <summary>
        /// A tap is a mouse-button-0 press or the Space key on this frame, unless the pointer is
        /// over UI.
        /// </summary>
        private bool IsUserTap()
        {
            if (IsPointerOverEventSystemObject())
            {
                return false;
            }
            
            return Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the mouse-pointer UI check applies on its own,
        /// apart from the touch check.
        /// </summary>
        private bool IsPointerOverEventSystemObject()
        {
            //To check whether the user touches the UI(buttons, etc.) and not the game elements
            return Input.touchCount > 0
                           && Input.GetTouch(0).phase == TouchPhase.Began
                           && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
                         || UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }

        private void StartTransitionMove(Surface4 targetSurface, float duration)
        {
            if (!IsSnapToCenter)
            {
                _localCenterOffset = -_currentSurface.GetCenterOffset(HeroModel.transform.position);
            }

            _transitionFromSurface = _currentSurface;
            _transitionToSurface = targetSurface;
            // Movement starts from the surface being left, which stays fixed for the whole move.
            _curTransitionTime = 0;
            _curTransitionDuration = duration;
        }

        private void StartFall()
        {
            IsControlDisabled = true;
            GotoState(State.FallingDead);

            //Stop camera follow
            CameraController.Instance.SetTargetFollow(null);

            HeroModel.HeroAnimationController.SetState(HeroAnimationController.HeroAnimationState.FallingDown);
            // Moves the hero down by Conf.BlockFallingHeight over Conf.HeroFallDeadTime, then
            // calls _onFinishDeadFall.
            DOTween.Sequence()
                .Append(
                    HeroModel.transform.DOMove(HeroModel.transform.position +
                                               (fallOnGlobalYAxis ? -Vector3.up : -HeroModel.transform.up) * Conf.BlockFallingHeight
                                               , Conf.HeroFallDeadTime).SetEase(Conf.BlockFallingEase)
                )
                .AppendCallback(_onFinishDeadFall)
                ;

            OnStartFalling();

            GameGUI.Game.SingleMessage.Instance.ShowMessage("You woke up", "please try again", 3f, Color.white, Color.white);
        }

        /// <summary>
        /// Applies the blocks-fall affect, publishes the death and moves audio listening from the
        /// hero to the camera. The hero is destroyed after 0.5 s and the reference is cleared.
        /// </summary>
        private void _onFinishDeadFall()
        {
            Alg.Singleton<AffectManager>.Instance.ApplyAffect(Affect.GetInstance(Affect.AffectType.BlocksFall));

            PublishDead();

            CameraController.Instance.AudioListener.enabled = true;
            HeroModel.GetComponent<AudioListener>().enabled = false;

            GameObject.Destroy(HeroModel.gameObject, 0.5f);
            HeroModel = null;
        }

        private void StartRotation(Surface4 target, float rotationDuration)
        {
            _curRotationDuration = rotationDuration;
            _curRotationTime = 0;

            // Restated with the current surface normal as up, so the rotation blend also settles
            // the hero onto the surface.
            _startRotation = Quaternion.LookRotation(HeroModel.transform.forward, _currentSurface.GetWorldNormal());
        }

        public override void AttachHeroTo(Surface4 surface)
        {
            base.AttachHeroTo(surface);

            _currentSurface = surface;
        }

        /// <summary>
        /// Tests _targetSurface rather than destSurface; the callers shown pass _targetSurface.
        /// Each attach adds one to the session step count.
        /// </summary>
        private void OnHeroCameToSurface(Surface4 destSurface)
        {
            if (_targetSurface == null)
            {
                if (Log.Verbose())
                {
                    Debug.Log("OnHeroCameToSurface: destination surface was null");
                }

                StartFall();
            }
            else
            {
                if (Log.Verbose())
                {
                    Debug.Log("OnHeroCameToSurface: " + destSurface.transform.GetDebugName(true, 3));
                }

                AttachHeroTo(destSurface);

                if (_currentPattern == null)
                {
                    // The first attach only records the pattern, with no success event.
                    _currentPattern = destSurface.Geometry.Block.Pattern;
                } 
                else if (destSurface.Geometry.Block.Pattern != _currentPattern)
                {
                    EventAggregator.Publish(new EventPatternSuccess { pattern = _currentPattern });

                    _currentPattern = destSurface.Geometry.Block.Pattern;
                }

                OnAttachedToSurface();

                GameProcessor.Instance.SessionStat.HeroStepCountMade++;
            }
        }


        /// <summary>
        /// Gets the direction of the Block closest to the given direction
        /// eg. Block direction array ( up, right, down, left ); given direction ( up and right )
        /// the closest direction will be (up)
        /// </summary>
        public Directions.ObjectDirection GetFitableDirection(Vector3 towards, ref Vector3[] directions)
        {
            return (Directions.ObjectDirection)_getClosestVectorIndex(towards, ref directions);
        }

        public Vector3 GetFitableDirectionV3(Vector3 towards, ref Vector3[] directions)
        {
            var index = _getClosestVectorIndex(towards, ref directions);
            return directions[index];
        }

        /// <summary>
        /// Returns the index of the vector with the largest dot product; ties keep the first, and
        /// an empty array gives -1. For example, facing (0.6, 0, 0.8) against right (1, 0, 0) and
        /// forward (0, 0, 1) scores 0.6 and 0.8, so forward wins.
        /// </summary>
        private static int _getClosestVectorIndex(Vector3 srcVector, ref Vector3[] vectors)
        {
            // -10 is below any dot product of unit vectors, so the first entry is taken when
            // vectors are unit length.
            var max = -10f;
            var index = -1;
            for (var i = 0; i < vectors.Length; i++)
            {
                var v = vectors[i];
                var res = Vector3.Dot(srcVector, v);
                if (res > max)
                {
                    max = res;
                    index = i;
                }
            }
            return index;
        }

        private void StepOnSurface(Surface4 surface)
        {
            if (surface != null)
            {
                if (Log.Normal())
                {
                    Debug.Log("<color=cyan>Stepped at " + Time.time + " diff is " + (Time.time - timeOfLastStep) +
                              "</color>");
                }

                // Clears the tap guard so one tap can turn the hero again on the new surface.
                _lastTappedSurface = null;
                timeOfLastStep = Time.time;

                OnSteppedOnTile();
                var triggerStepSurface = surface.GetComponent<TriggerStepSurface>();
                if (triggerStepSurface != null)
                {
                    // Optional per-surface hook, run before the block's own StepOn.
                    triggerStepSurface.OnStep();
                }

                surface.Geometry.Block.StepOn();

                _lastSteppedSurface = surface;
            }
        }

        #endregion API
    }
}
