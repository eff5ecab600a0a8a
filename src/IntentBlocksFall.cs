using UnityEngine;

/// <summary>
/// Intent configured in the inspector; when applied, it packs the animation type, blocks and timing
/// values into an AffectBlocksFall for the AffectManager singleton.
/// </summary>
public class IntentBlocksFall : IntentBase
{
    public Mechanic.Geometry.Block[]       blocks;
    /// <summary>
    /// Passed through to AffectBlocksFall as the kind of disappear animation to play.
    /// </summary>
    public BaseDisappearAnimation.DisappearType animationType;
    public float                           delay;

    [Tooltip("Will consider the inverse order of the Blocks array to calculate the delay between blocks")]
    public bool invertOrderOfBlocks;

    public float maxDelayVariation = 0.5f;
    public float betweenBlocksDelay = 0.1f;

    public override void Apply()
    {
        base.Apply();

        // A new affect is built on each Apply call, after base.Apply has run.
        var affect = new AffectBlocksFall(animationType,
                                          blocks,
                                          delay,
                                          maxDelayVariation,
                                          betweenBlocksDelay,
                                          invertOrderOfBlocks);
        Alg.Singleton<AffectManager>.Instance.ApplyAffect(affect);
    }
}
