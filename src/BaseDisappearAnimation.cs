/*
 * Base for block removal animations. GetAnim builds one of the disappear types. StartAnimation
 * computes a scaled, jittered delay, shakes the tile if the block has a TileBreakAnim, and hands
 * that delay to the subclass's StartBlockDisappear. Subclasses call DestroyBlock to remove the
 * block and release the hero if it is standing on that block.
 */
using System;
using Alg;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;


public abstract class BaseDisappearAnimation
{
    public enum DisappearType
    {
        Falling,
        FallingLocalY,
        Break
    }

    protected BlockAnimation blockAnim;
    protected bool isPlaying;
    private float maxDelayVariation = 0.5f;
    private float delay;

    protected BaseDisappearAnimation(float delay, float maxDelayVariation)
    {
        this.delay = delay;
        this.maxDelayVariation = maxDelayVariation;
    }

    public bool IsPlaying { get { return isPlaying; } }

    public void StartAnimation(BlockAnimation blockAnim, float timeScale)
    {
        this.blockAnim = blockAnim;
        // The hero time scale multiplies both the base delay and the random jitter; e.g. scale 2,
        // delay 0.5 and a jitter of 0.25 give 1.5.
        float totalDelay = timeScale * (delay + Random.Range(0f, maxDelayVariation));
        if (blockAnim.TileBreakAnim != null)
        {
            blockAnim.TileBreakAnim.ShakeTile(totalDelay);
        }
        StartBlockDisappear(totalDelay);
    }

    protected abstract void StartBlockDisappear(float startDelay);

    protected void DestroyBlock()
    {
        if (blockAnim.Block != null)
        {
            UnityEngine.Object.Destroy(blockAnim.Block.gameObject);

            // Object.Destroy defers the removal until the end of the frame, so the block reference
            // can still be compared here.
            if (Singleton<GameProcessor>.Instance.HeroController.CurrentIntersection.Block == blockAnim.Block)
            {
                Singleton<GameProcessor>.Instance.HeroController.DetachHero();
            }
        }
    }

    public static BaseDisappearAnimation GetAnim(DisappearType type, float delay, float maxDelayVariation)
    {
        switch (type)
        {
            case DisappearType.Falling:
                return new FallingDisappearAnimation(delay, maxDelayVariation);
            case DisappearType.FallingLocalY:
                return new FallingLocalYDisappearAnimation(delay, maxDelayVariation);
            case DisappearType.Break:
                return new BreakingDisappearAnimation(delay, maxDelayVariation);
        }
        return null;
    }
}
