/*
 * Keeps the base fall timing and destruction but moves the block along minus its transform.up,
 * scaled by Conf.BlockFallingHeight.
 */
using UnityEngine;

public class FallingLocalYDisappearAnimation : FallingDisappearAnimation 
{
    public FallingLocalYDisappearAnimation
        ( float delay
        , float maxDelayVariation
        ) : base(delay, maxDelayVariation) {}

    protected override Vector3 FallDirection() {
        return blockAnim.Block.InitialLocalPosition - blockAnim.Block.transform.up * Conf.BlockFallingHeight;
    }
}
