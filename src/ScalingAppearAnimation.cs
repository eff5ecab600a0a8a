/*
 * Grows a block from zero scale to the local scale it had at setup, after the start delay, then
 * signals completion.
 */
using DG.Tweening;
using Mechanic.Geometry;
using UnityEngine;

public class ScalingAppearAnimation : AppearAnimation
{
    private Sequence appearingAnimation;
    private Vector3 originalScale;

    public ScalingAppearAnimation(Block block) : base(block) {}

    protected override void InitializeAnimation()
    {
        // The target scale is captured here, so InitializeAnimation must run before
        // PlayAppearAnimation.
        originalScale = block.transform.localScale;
        block.transform.localScale = Vector3.zero;
    }

    public override bool IsPlaying()
    {
        if (appearingAnimation == null) return false;
        return appearingAnimation.IsPlaying();
    }

    protected override void PlayAppearAnimation(float startDelay, float duration)
    {
        appearingAnimation =
        DOTween.Sequence().AppendInterval(startDelay)
            .Append(block.transform.DOScale(originalScale, duration).SetEase(Conf.BlockAppearingEase))
            .AppendCallback(() => finishedAppearing());
    }
}
