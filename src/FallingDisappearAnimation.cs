/*
 * Moves a disappearing block downward from its initial local position with a DOTween sequence,
 * then destroys it; subclasses change only the fall target by overriding FallDirection.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// This class implements a falling effect for blocks in scene.
/// </summary>
public class FallingDisappearAnimation : BaseDisappearAnimation 
{
    public FallingDisappearAnimation
        ( float delay
        , float maxDelayVariation
        ) : base(delay, maxDelayVariation) {}

    /// <summary>
    /// Sets the block animation to falling
    /// </summary>
    protected override void StartBlockDisappear(float startDelay) {
        // The sequence waits startDelay, sets isPlaying only after that wait, tweens the local
        // position over Conf.BlockFallingTime with Conf.BlockFallingEase, and calls DestroyBlock
        // once the move completes.
        DG.Tweening.DOTween.Sequence()
                               .AppendInterval(startDelay)
                               .AppendCallback(() => isPlaying = true)
                               .Append(blockAnim.Block.transform
                                              .DOLocalMove(FallDirection(),
                                                           Conf.BlockFallingTime)
                                              .SetEase(Conf.BlockFallingEase))
                               .AppendCallback(DestroyBlock);
    }

    /// <summary>
    /// The target is measured from InitialLocalPosition rather than the current position; e.g.
    /// initial (0,2,0) with height 5 gives (0,-3,0).
    /// </summary>
    protected virtual Vector3 FallDirection() {
        return blockAnim.Block.InitialLocalPosition + Vector3.down * Conf.BlockFallingHeight;
    }
}
