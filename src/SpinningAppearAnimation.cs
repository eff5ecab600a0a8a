/*
 * Turns a block into place. Setup stores its local rotation and offsets it. Playback waits the
 * start delay, eases the rotation back with DOLocalRotateQuaternion, then signals completion
 * through finishedAppearing.
 */
using DG.Tweening;
using Mechanic.Geometry;
using UnityEngine;

public class SpinningAppearAnimation : AppearAnimation
{
    private Sequence appearingAnimation;
    private Quaternion originalRotation;

    public SpinningAppearAnimation(Block block) : base(block) { }

    protected override void InitializeAnimation()
    {
        originalRotation = block.transform.localRotation;
        // Starts half a turn round the vertical axis and spins back to the stored rotation.
        block.transform.localRotation = originalRotation * Quaternion.Euler(0, 180, 0);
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
            .Append(block.transform.DOLocalRotateQuaternion(originalRotation, duration).SetEase(Conf.BlockAppearingEase))
            .AppendCallback(() => finishedAppearing());
    }
}
