/*
 * Connects a Block to its appear animation, its disappear animation and its tile's break
 * animation. Init must run first: it caches the block, the optional TileBreakAnim on the tile
 * model, the hero controller and an AppearAnimation chosen by the block's type, and it subscribes
 * to the block's step event. Starting an appear or a disappear scales the timings by the hero's
 * current time scale.
 */
using System;
using Alg;
using DG.Tweening;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;

public class BlockAnimation : MonoBehaviour
{
    private AppearAnimation AnimationAppearing;
    private Block block;
    private TileBreakAnim tileBreakAnim;
    private HeroControllerBase heroController;
    private BaseDisappearAnimation disappearAnimation;

    /// <summary>
    /// False when no appear animation exists, such as when the factory returned null for the
    /// block's type.
    /// </summary>
    public bool HasAppeared { get { return (AnimationAppearing != null) ? AnimationAppearing.HasAppeared : false; } }
    public TileBreakAnim TileBreakAnim { get { return tileBreakAnim; } }
    public Block Block { get { return block; } }

    public void Init()
    {
        block = GetComponent<Block>();
        if (block.TileModel != null)
        {
            tileBreakAnim = block.TileModel.GetComponent<TileBreakAnim>();
        }
        block.OnStepped += HandleOnStepped;
        AnimationAppearing = AppearAnimation.GetInstance(block);

        if (Singleton<GameProcessor>.Instance != null)
        {
            heroController = Singleton<GameProcessor>.Instance.HeroController;
        }
    }

    public bool IsAppearing()
    {
        return AnimationAppearing != null && AnimationAppearing.IsPlaying();
    }

    public bool IsFalling()
    {
        return disappearAnimation != null && disappearAnimation.IsPlaying;
    }

    public bool IsBroken()
    {
        return tileBreakAnim != null && tileBreakAnim.IsBroken;
    }

    public void InitAppear()
    {
        AnimationAppearing.Init();
    }

    public void StartDisappear(BaseDisappearAnimation anim)
    {
        float timeScale = heroController.GetSpeedProcessor().GetHeroTimeScale();
        disappearAnimation = anim;
        anim.StartAnimation(this, timeScale);
    }

    public void StartAppearing(float startDelay, float duration, float maxVariation, Action callback)
    {
        float timeScale = heroController.GetSpeedProcessor().GetHeroTimeScale();
        // All three timings are scaled; e.g. a time scale of 0.5 turns a 2 s duration into 1 s and
        // a 0.4 variation into 0.2.
        AnimationAppearing.StartAppear(startDelay * timeScale, duration * timeScale, maxVariation * timeScale, callback);
    }

    private void OnDestroy()
    {
        // Unsubscribes so that the block's event no longer references this destroyed component.
        if (block != null)
        {
            block.OnStepped -= HandleOnStepped;
        }
    }

    private void HandleOnStepped()
    {
        // Skips missing or hidden tiles; a visible tile model must carry an Animator to receive
        // the trigger.
        if (block.TileModel == null || !block.TileModel.gameObject.activeInHierarchy)
        {
            return;
        }
 
        var animator = block.TileModel.GetComponent<Animator>();
        animator.SetTrigger("empty");
    }
}
