/*
 * Drives a block's entry animation. GetInstance picks a subclass from the block's AppearType. Init
 * lets that subclass move the block into its starting pose, once. StartAppear makes the block
 * active and asks the subclass to play back to the stored pose. Each subclass must invoke
 * finishedAppearing when it is done; that runs the caller's callback and then marks the block as
 * appeared.
 */
using System;
using DG.Tweening;
using Mechanic.Geometry;
using UnityEngine;

public abstract class AppearAnimation
{
    public enum AppearType
    {
        None,
        Falling,
        Spinning,
        Scaling,
        Transparent
    }

    protected bool hasAppeared;
    protected Block block;
    protected Action finishedAppearing;
    /// <summary>
    /// Guards Init so that each subclass's setup runs only once, since that setup captures the
    /// target pose and then displaces the block.
    /// </summary>
    protected bool isInit = false;

    public AppearAnimation(Block block)
    {
        this.block = block;
    }

    public bool HasAppeared
    {
        get { return hasAppeared; }
    }

    public void Init()
    {
        if (!isInit)
        {
            InitializeAnimation();
            isInit = true;
        }
    }
    
    public void StartAppear(float startDelay, float duration, float maxVariation = 0, Action callback = null)
    {
        // Once the animation has finished, further calls do nothing.
        if (hasAppeared) return;

        finishedAppearing = delegate
        {
            if (callback != null)
            {
                callback();
            }
            hasAppeared = true;
        };

        block.gameObject.SetActive(true);
        // The float overload of Random.Range returns a value between 0 and maxVariation inclusive,
        // which jitters the delay; e.g. startDelay 1 with a roll of 0.3 gives 1.3.
        float totalDelay = startDelay + UnityEngine.Random.Range(0, maxVariation);
        PlayAppearAnimation(totalDelay, duration);
    }

    public abstract bool IsPlaying();
    protected abstract void InitializeAnimation();
    protected abstract void PlayAppearAnimation(float startDelay, float duration);

    public static AppearAnimation GetInstance(Block block)
    {
        switch (block.AppearType)
        {
            case AppearType.Falling:
                return new FallingAppearAnimation(block);
            case AppearType.Spinning:
                return new SpinningAppearAnimation(block);
            case AppearType.Scaling:
                return new ScalingAppearAnimation(block);
            case AppearType.Transparent:
                return new TransparentAppearAnimation(block);
            case AppearType.None:
                return new NoAppearAnimation(block);
            default:
                // Unknown types yield null, which BlockAnimation's HasAppeared and IsAppearing
                // treat as not appeared and not playing.
                return null;
        }
    }
}
