/*
 * Starts the appear animation of a fixed set of blocks, staggering their start times linearly from
 * a base delay, optionally in reverse order.
 */
using Mechanic.Geometry;

/// <summary>
/// The blocks appear one after another, betweenBlocksDelay apart.
/// </summary>
public class AffectBlocksAppear : Affect
{
    private readonly Block[] _blocks;
    private readonly float _delay;
    private readonly float _duration;
    private readonly float _maxDelayVariation;
    private readonly float _betweenBlocksDelay;
    private readonly bool _invertOrder;

    public AffectBlocksAppear(Block[] blocks, float delay, float duration, float maxDelayVariation, float betweenBlocksDelay, bool invertOrder)
    {
        _blocks = blocks;
        _delay = delay;
        _duration = duration;
        _maxDelayVariation = maxDelayVariation;
        _betweenBlocksDelay = betweenBlocksDelay;
        _invertOrder = invertOrder;
    }

    public override void Apply()
    {
        for (int i = 0; i < _blocks.Length; i++)
        {
            // With invertOrder the last block gets order 0; e.g. 3 blocks, delay 1,
            // betweenBlocksDelay 0.5 start at 2, 1.5 and 1 for blocks 0, 1 and 2.
            int order = _invertOrder ? _blocks.Length - 1 - i : i;
            _blocks[i].InitAppear();
            _blocks[i].StartAppear(_delay + order * _betweenBlocksDelay, _duration, _maxDelayVariation);
        }
    }
}
