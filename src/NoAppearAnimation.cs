/*
 * Finishes at once, ignoring delay and duration, so the callback runs and HasAppeared turns true
 * inside StartAppear.
 */
using Mechanic.Geometry;

public class NoAppearAnimation : AppearAnimation
{
    public NoAppearAnimation(Block block) : base(block) { }

    protected override void InitializeAnimation() { }

    public override bool IsPlaying() { return false; }

    protected override void PlayAppearAnimation(float startDelay, float duration)
    {
        finishedAppearing();
    }
}
