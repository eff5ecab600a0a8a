/*
 * Intent configured in the inspector; when applied, it packs its block list and timing values into
 * an AffectBlocksAppear and hands it to the AffectManager singleton.
 */
using UnityEngine;

public class IntentBlocksAppear : IntentBase
{
    public Mechanic.Geometry.Block[] blocks;
    public float                     delay;
    public float                     duration;

    [Tooltip("Will consider the inverse oreder of the Blocks array to calculate the delay between blocks")]
    public bool invertOrderOfBlocks;

    public float maxDelayVariation = 0.3f;
    public float betweenBlocksDelay = 0.1f;

    public override void Apply()
    {
        base.Apply();

        // A new affect is built on every Apply call from the current field values, after
        // base.Apply has run.
        var affect = new AffectBlocksAppear(blocks,
                                            delay,
                                            duration,
                                            maxDelayVariation,
                                            betweenBlocksDelay,
                                            invertOrderOfBlocks);
        Alg.Singleton<AffectManager>.Instance.ApplyAffect(affect);
    }
}
