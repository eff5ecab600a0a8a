/*
 * Central component of a level block. Init caches the pattern, group, geometry and starting state,
 * falls back to the pattern's appear type, and creates the BlockAnimation that the appear and fall
 * calls delegate to. StepOn shakes the tile and raises OnStepped. StartAppear fires the block's
 * appearing triggers before the animation. StartFall drops a block once unless it carries
 * BlockStatic, while ForceStartFall skips both checks.
 */
using System;
using Assets.Plugins.Alg;
using DG.Tweening;
using Mechanic.Controller;
using Mechanic.Geometry;
using Events;
using UnityEngine;

namespace Mechanic.Geometry
{
    [SelectionBase]
    public class Block : MonoBehaviour
    {
        public int ProgressionOrder;
        [SerializeField]
        private AppearAnimation.AppearType appearType = AppearAnimation.AppearType.None;
        [SerializeField]
        private bool appearAtStart = true;
        public bool IsActiveOnStart { get; set; }
        public Pattern Pattern { get; set; }
        public Group Group { get; set; }
        public Geometry Geometry { get; set; }
        private bool _isStatic;
        private bool IsFalling;
        public Transform TileModel;
        public BlockAnimation BlockAnimation { get; set; }
        public bool AppearAtStart { get { return appearAtStart; } }
        /// <summary>
        /// Blocks with no BlockAnimation count as appeared.
        /// </summary>
        public bool HasAppeared { get { return (BlockAnimation == null) || BlockAnimation.HasAppeared; } }

        public AppearAnimation.AppearType AppearType { get { return appearType; } }

        public Transform Appearance;

        public event Action OnStepped;
        public Vector3 InitialLocalPosition { get; private set; }

        public void Init()
        {
            IsActiveOnStart = gameObject.activeSelf;
            _isStatic = gameObject.GetComponent<BlockStatic>() != null;
            InitialLocalPosition = transform.localPosition;
            Pattern = gameObject.GetComponentInParentInactive<Pattern>();
            // Requires a parent transform; the Group is read from the direct parent only.
            Group = transform.parent.GetComponent<Group>();
            Geometry = GetComponentInChildren<Geometry>(true);
            // This fallback must happen before BlockAnimation.Init, which picks the appear
            // animation from AppearType.
            if (appearType == AppearAnimation.AppearType.None)
            {
                appearType = Pattern.AppearType;
            }
            BlockAnimation = gameObject.GetComponent<BlockAnimation>();
            // Unity's bool conversion of a component is false when the component is missing, so
            // one is added here.
            if (BlockAnimation == false)
            {
                BlockAnimation = gameObject.AddComponent<BlockAnimation>();
            }
            BlockAnimation.Init();
            Geometry.Init();
        }
        

        public Sequence StartBlockShaking(Transform block, float startDelay, Vector3 normal)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.AppendInterval(startDelay);
            // The tile moves by BlockShakeLen against the normal, and Yoyo with 2 loops brings it
            // back, so a shake lasts 2 × BlockShakeTime after the delay.
            mySequence.Append(
                block.DOLocalMove(block.localPosition - normal * Conf.BlockShakeLen, Conf.BlockShakeTime)
                    .SetLoops(2, LoopType.Yoyo)
                    .SetEase(Conf.BlockShakingEase));
            return mySequence;
        }
        
        public void StepOn()
        {
            if (TileModel != null)
                StartBlockShaking(TileModel, 0, transform.up);
            OnStepped?.Invoke();
        }

        
        public void InitAppear()
        {
            BlockAnimation.InitAppear();
        }

        public void StartAppear(float startDelay, float duration, float maxVariation, Action callback = null)
        {
            var triggers = GetComponents<TriggerBlockStartAppearing>();
            foreach (var t in triggers)
                t.OnStartAppearing();

            BlockAnimation.StartAppearing(startDelay, duration, maxVariation, callback);
        }
        
        public void StartFall(BaseDisappearAnimation animation = null)
        {
            // IsFalling makes repeat calls no-ops, and blocks with BlockStatic never fall through
            // this path.
            if (!IsFalling && !_isStatic)
            {
                ForceStartFall(animation);
            }
        }

        public void ForceStartFall(BaseDisappearAnimation animation = null)
        {
            if (animation == null)
            {
                // The default is a plain fall with no delay and no jitter.
                animation = BaseDisappearAnimation.GetAnim(BaseDisappearAnimation.DisappearType.Falling, 0, 0);
            }
            BlockAnimation.StartDisappear(animation);
            IsFalling = true;
        }
    }
}
