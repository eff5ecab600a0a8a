/*
 * Breaks a block away. It asks the tile's break animation to destroy the tile after the start
 * delay, and an empty DOTween sequence marks it as playing once that delay has passed.
 */
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

public class BreakingDisappearAnimation : BaseDisappearAnimation
{
    public BreakingDisappearAnimation(float delay, float maxDelayVariation) : base(delay, maxDelayVariation) { }

    protected override void StartBlockDisappear(float startDelay)
    {
        if (blockAnim.TileBreakAnim != null)
        {
            blockAnim.TileBreakAnim.DestroyTile(startDelay);
        }

        DOTween.Sequence()
            .AppendInterval(startDelay)
            .AppendCallback(() => { isPlaying = true; });
    }

    protected virtual Vector3 FallDirection()
    {
        return blockAnim.Block.transform.position + Vector3.down * Conf.BlockFallingHeight;
    }
}
