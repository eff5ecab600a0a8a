/*
 * Makes blocks fall with staggered start delays. When it is built without a block array, it
 * instead tells every Pattern under the GameProcessor's level generator to touch all its blocks.
 */
using Alg;
using Mechanic.Geometry;

/// <summary>
/// The blocks fall one after another, betweenBlocksDelay apart. Without blocks every pattern of
/// the level falls.
/// </summary>
public class AffectBlocksFall : Affect
{
    private readonly BaseDisappearAnimation.DisappearType _type;
    private readonly Block[] _blocks;
    private readonly float _delay;
    private readonly float _maxDelayVariation;
    private readonly float _betweenBlocksDelay;
    private readonly bool _invertOrder;

    public AffectBlocksFall(BaseDisappearAnimation.DisappearType type, Block[] blocks, float delay, float maxDelayVariation, float betweenBlocksDelay, bool invertOrder)
    {
        _type = type;
        _blocks = blocks;
        _delay = delay;
        _maxDelayVariation = maxDelayVariation;
        _betweenBlocksDelay = betweenBlocksDelay;
        _invertOrder = invertOrder;
    }

    public override void Apply()
    {
        // Only a null array takes the whole-level path; an empty array is not null and makes
        // nothing fall.
        if (_blocks == null)
        {
            foreach (var pattern in Singleton<GameProcessor>.Instance.LevelGen.GetComponentsInChildren<Pattern>())
            {
                pattern.TouchStrongAllBlocks();
            }
            return;
        }

        for (int i = 0; i < _blocks.Length; i++)
        {
            int order = _invertOrder ? _blocks.Length - 1 - i : i;
            // Each block gets its own animation from GetAnim, delayed by the base delay plus order
            // times the spacing; invertOrder makes the last block start first.
            _blocks[i].StartFall(BaseDisappearAnimation.GetAnim(_type, _delay + order * _betweenBlocksDelay, _maxDelayVariation));
        }
    }
}
