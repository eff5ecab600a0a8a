/*
 * Drops a block into place. Setup lifts the block by Conf.BlockAppearingHeight above its current
 * local position and stores Block.InitialLocalPosition as the target. Playback waits the delay,
 * eases the block back down, then signals completion.
 */
using DG.Tweening;
using Mechanic.Geometry;
using UnityEngine;

public class FallingAppearAnimation : AppearAnimation
{
    private Sequence appearingAnimation;
    private Vector3 originalPos;

    public FallingAppearAnimation(Block block) : base(block) { }
    
    protected override void InitializeAnimation()
    {
        // InitialLocalPosition is recorded in Block.Init, which must run first.
        originalPos = block.InitialLocalPosition;
        block.transform.localPosition = block.transform.localPosition + Vector3.up * Conf.BlockAppearingHeight;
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
            .Append(block.transform.DOLocalMove(originalPos, duration).SetEase(Conf.BlockAppearingEase))
            .AppendCallback(() => finishedAppearing());
    }
}
